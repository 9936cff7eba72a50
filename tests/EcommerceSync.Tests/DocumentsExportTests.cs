/*
 * Tests that sales-document exports, invoice exports, extra-field updates and status changes reach
 * fake shop servers run by TestHost, and that the ERP document gets the returned ids. Each test
 * builds one account from a fixed list of settings covering every shop type, adds orders with the
 * order helper, calls SyncDokHandlowe or the DokHandloweWorker dialog, and then checks what the
 * fake server stored and the summary text. xUnit makes a new class instance for each test, so
 * every test gets its own host, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Handel;
using Soneta.Types;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Workers;
using Xunit;

namespace EcommerceSync.Tests
{
    /// <summary>Sales document exports (orders, invoices, status changes, extra fields) through the SyncDokHandlowe calls that DokHandloweWorker makes.</summary>
    public class DocumentsExportTests : IDisposable
    {
        /// <summary>
        /// One host per test instance; it supplies the session, the fake Baselinker, Apilo and
        /// Pridarex B2B servers, and the settings store used by the helpers below.
        /// </summary>
        private readonly TestHost host = new TestHost();

        public void Dispose() => host.Dispose();

        /// <summary>
        /// Builds and loads an account of the given type. The defaults hold credentials and feature
        /// names for all three fake servers, so one list works whatever the type, and the caller's
        /// settings are appended after them.
        /// </summary>
        private ConfigAccount account(string type, params (string, string)[] settings)
        {
            var all = new List<(string, string)>
            {
                ("Name", type), ("Type", type), ("IsActive", "1"), ("ApiEntryPoint", host.Url(type == "PridarexB2B" ? "pridarex" : type.ToLower())),
                ("ApiToken", host.Server.Baselinker.Token), ("ApiAccessTokenOAuth2", $"{{\"accessToken\":\"{host.Server.Apilo.Token}\"}}"),
                ("ApiClientId", host.Server.PridarexB2B.ClientId), ("ApiClientSecret", host.Server.PridarexB2B.ClientSecret),
                ("DokHandloweFeatureId", "SHOP ID"), ("ZoEksportFvFeatureId", "SHOP FV ID"), ("DefaultExportStatusId", "1"),
                ("ZoFeatureDeliveryMethod", "DOSTAWA"), ("ZoFeaturePaymentMethod", "PLATNOSC"), ("ZoFeaturePaymentIsCod", "POBRANIE"),
                ("TowaryFeatureIloscDostepna", "DOSTEPNE"), ("TowaryFeatureId", "TOWAR ID"), ("TowaryFeatureSku", "SKU"), ("PozycjeDokHanFeatureId", "POZYCJA ID"),
                ("ZoFeatureDeliveryPointId", "PUNKT"), ("ZoFeatureDeliveryPointInfo", "PUNKT INFO"),
            };
            host.SetAccounts(all.Concat(settings).ToArray());
            // Name is set to the type, so the account is loaded again by that same string.
            return host.LoadAccount(type);
        }

        /// <summary>A document (an order by default) of two pieces of T1 at 12.30 gross, with the given shop id.</summary>
        private DokumentHandlowy order(string shopId = null, string symbol = "ZO")
        {
            // The customer code includes the current document count, so a second order in the same
            // test gets a different customer (K0, then K1). Good T1 is reused if it already
            // exists.
            DokumentHandlowy dokument = host.AddDokument(symbol, host.AddKontrahent("K" + host.Handel.DokHandlowe.Count), (host.Handel.Towary.Towary.WgKodu["T1"] ?? host.AddTowar("T1", "Towar 1"), 2));
            // A price of 12.30 on 2 pieces gives the 24.60 total that the Apilo test expects.
            dokument.Pozycje.Single().Cena = new DoubleCy(12.30);
            // DOSTAWA is the feature named by ZoFeatureDeliveryMethod; the Apilo test expects
            // "Kurier" back as carrierAccount.
            dokument.Features["DOSTAWA"] = "Kurier";
            // A non-null shop id marks the document as already in the shop, which the skip test
            // relies on.
            if (shopId != null) dokument.Features["SHOP ID"] = shopId;
            return dokument;
        }

        [Fact]
        public void ExportOrders_Baselinker_AddsOrderAndStoresItsId()
        {
            ConfigAccount ca = account("Baselinker");
            DokumentHandlowy dokument = order();

            var result = SyncDokHandlowe.ExportOrders(host.Session, ca, true, new[] { dokument });

            JObject sent = host.Server.Baselinker.Orders.Values.Single();
            // The order id the server assigned must be the one written into the document's SHOP ID
            // feature.
            Assert.Equal((string)sent["order_id"], dokument.Features.GetString("SHOP ID"));
            Assert.Equal("Towar 1", (string)sent["products"][0]["name"]);
            Assert.Equal(2, (double)sent["products"][0]["quantity"]);
            // The summary text counts outcomes, and this one added order must appear in the
            // "dodanych" count.
            Assert.Contains("dodanych: 1", result.Text);
        }

        [Fact]
        public void ExportOrders_DocumentAlreadySent_IsNotSentAgain()
        {
            // Order "555" already carries a shop id, so nothing may reach the server and it counts
            // as skipped.
            var result = SyncDokHandlowe.ExportOrders(host.Session, account("Baselinker"), true, new[] { order("555") });

            Assert.Empty(host.Server.Baselinker.Orders);
            Assert.Contains("pominiętych: 1", result.Text);
        }

        [Fact]
        public void ExportOrders_ShopErrorForOneDocument_IsCountedAndTheNextIsSent()
        {
            // The fake server knows only status 1, so the document with status 99 is expected to
            // be refused.
            host.Server.Baselinker.AddOrderStatus(1, "Nowe");
            // ZoFeatureExportStatus names the STATUS feature as the source of the status sent with
            // each order.
            ConfigAccount ca = account("Baselinker", ("ZoFeatureExportStatus", "STATUS"));
            DokumentHandlowy wrong = order(), right = order();
            wrong.Features["STATUS"] = "99";

            var result = SyncDokHandlowe.ExportOrders(host.Session, ca, true, new[] { wrong, right });

            // The refused document keeps an empty shop id, and the refusal does not stop the next
            // document from being exported.
            Assert.Equal("", wrong.Features.GetString("SHOP ID"));
            Assert.NotEqual("", right.Features.GetString("SHOP ID"));
            Assert.Contains("dodanych: 1, zaktualizowanych: 0, pominiętych: 0, błędów: 1", result.Text);
        }

        [Fact]
        public void ExportInvoices_Baselinker_AddsInvoiceInTheDialogsSeries()
        {
            // Two series exist, and only the first has the third RECEIPT argument; the test
            // expects the dialog's default to be series 7, the one without it.
            host.Server.Baselinker.AddSeries(3, "Paragony", "RECEIPT");
            host.Server.Baselinker.AddSeries(7, "Faktury");
            // The order must exist on the server first, because its id becomes the document's shop
            // id that the invoice is attached to.
            int orderId = (int)host.Server.Baselinker.AddOrder(new { order_status_id = 1 })["order_id"];
            ConfigAccount ca = account("Baselinker");
            DokumentHandlowy dokument = order(orderId.ToString());
            // The dialog gets the list of accounts through its context, and its chosen
            // BaselinkerSerie id is passed to the export.
            var dialog = new ChooseConfigAccountExportInvoicesParams(Context.Empty.Clone(host.Session).Set(new List<ConfigAccount> { ca }));

            SyncDokHandlowe.ExportInvoices(host.Session, ca, true, new[] { dokument }, dialog.BaselinkerSerie.id);

            JObject invoice = host.Server.Baselinker.Invoices.Values.Single();
            Assert.Equal((string)invoice["invoice_id"], dokument.Features.GetString("SHOP FV ID"));
            Assert.Equal(7, (int)invoice["series_id"]);
        }

        [Fact]
        public void ExportOrders_Apilo_CreatesOrderAndStoresItsId()
        {
            ConfigAccount ca = account("Apilo");
            // This order source maps documents with symbol ZO to source "3", which is expected as
            // the order's platformId.
            ca.ConfigOrderSources.Add(new ConfigOrderSource(host.Session) { SymbolDokumentu = "ZO", SourceId = "3" });
            DokumentHandlowy dokument = order();
            // The recipient differs from the customer, so the test can check that the customer
            // goes to addressCustomer and the recipient to addressDelivery.
            dokument.Odbiorca = host.AddKontrahent("ODBIORCA");

            SyncDokHandlowe.ExportOrders(host.Session, ca, true, new[] { dokument });

            JObject sent = host.Server.Apilo.Orders[dokument.Features.GetString("SHOP ID")];
            Assert.Equal(("3", "Kurier", 24.60m), ((string)sent["platformId"], (string)sent["carrierAccount"], (decimal)sent["originalAmountTotalWithTax"]));
            Assert.Equal((dokument.Kontrahent.Nazwa, "ODBIORCA"), ((string)sent["addressCustomer"]["name"], (string)sent["addressDelivery"]["name"]));
            Assert.Equal("Towar 1", (string)sent["orderItems"][0]["originalName"]);
        }

        [Fact]
        public void ExportInvoices_Apilo_AttachesThePrintedPdfToTheOrder()
        {
            // The order is seeded with an empty documents array, so exactly one entry must exist
            // after the export.
            host.Server.Apilo.Orders["AL0000001"] = new JObject { ["id"] = "AL0000001", ["documents"] = new JArray() };
            ConfigAccount ca = account("Apilo");
            // This template maps the FV symbol to the Sprzedaz.repx print, which is rendered and
            // uploaded.
            ca.ConfigExportFvTemplates.Add(new ConfigExportFvTemplate(host.Session) { SymbolDokumentu = "FV", AspxPath = "Sprzedaz.repx" });
            DokumentHandlowy faktura = order("AL0000001", "FV");

            SyncDokHandlowe.ExportInvoices(host.Session, ca, true, new[] { faktura });

            JObject document = (JObject)host.Server.Apilo.Orders["AL0000001"]["documents"].Single();
            Assert.Equal((string)document["id"], faktura.Features.GetString("SHOP FV ID"));
            Assert.Equal(faktura.Numer.NumerPelny, (string)document["number"]);
            // The stored media must start with the "%PDF" signature, which shows that a printed
            // PDF was uploaded and not some other data.
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(host.Server.Apilo.Media[(string)document["media"]].Data));
        }

        [Fact]
        public void ExportOrdersExtraFields_Baselinker_SetsTheGivenFields()
        {
            // extra_field_2 is preset to "stare" so the test can show that a null argument leaves
            // the field as it was.
            int orderId = (int)host.Server.Baselinker.AddOrder(new { order_status_id = 1, extra_field_2 = "stare" })["order_id"];

            // By position, the three values go to extra_field_1, extra_field_2 and admin_comments,
            // and the null one is not sent.
            SyncDokHandlowe.ExportOrdersExtraFields(account("Baselinker"), new[] { order(orderId.ToString()) }, "pole 1", null, "uwaga");

            JObject sent = host.Server.Baselinker.Orders[orderId];
            Assert.Equal(("pole 1", "stare", "uwaga"), ((string)sent["extra_field_1"], (string)sent["extra_field_2"], (string)sent["admin_comments"]));
        }

        [Fact]
        public void ChangeOrdersStatus_PridarexB2B_SetsTheStatusChosenFromTheDialogsList()
        {
            host.Server.PridarexB2B.AddOrderStatus("5", "Wysłane");
            // Order 101 starts in status 1, so a change to 5 is visible.
            host.Server.PridarexB2B.AddOrder("101", "1");
            ConfigAccount ca = account("PridarexB2B");

            // The status is picked by name from the list the account offers, as the dialog would,
            // which gives id "5".
            string statusId = ConfigOrderStatus.GetStatusesListByType(ca).Single(s => s.name == "Wysłane").id;
            // The last argument turns off the availability check that the theory at the end of
            // this file turns on.
            SyncDokHandlowe.ChangeOrdersStatus(host.Session, ca, new[] { order("101") }, statusId, false);

            Assert.Equal("5", (string)host.Server.PridarexB2B.Orders["101"]["status_id"]);
        }

        [Fact]
        public void ChangeOrdersStatusDialog_NoDocumentsOrNoSingleAccountOrStatusCleared_AnswersWithoutThrowing()
        {
            host.Server.PridarexB2B.AddOrderStatus("5", "Wysłane");
            // The worker is built the way the host has it after its constructor; ZoCzySync enables
            // document sync on this account.
            var worker = TestHost.AfterConstructor<DokHandloweWorker>(Context.Empty.Clone(host.Session), account("PridarexB2B", ("ZoCzySync", "1")));
            var qci = (QueryContextInformation)worker.ChangeOrdersStatus();
            var dialog = (ChooseConfigAccountChangeOrdersStatusParams)qci.CreateParams();
            dialog.SetStatus = dialog.GetListSetStatus().Single(s => s.name == "Wysłane");

            // The context holds no documents, so accepting must report a count of 0 and not throw.
            Assert.Contains("wszystkich: 0", ((MessageBoxInformation)qci.Accept(dialog)).Text);
            // Choosing "Wszystkie" as the account must clear the chosen status, because no single
            // account's list applies any more.
            dialog.AccountName = "Wszystkie";
            Assert.Null(dialog.SetStatus);
            // Clearing the status must also give a null status id, without throwing.
            dialog.SetStatus = null;
            Assert.Null(dialog.SetStatusId);
        }

        [Theory]
        [InlineData(2, "5")]
        [InlineData(1, "1")]
        public void ChangeOrdersStatus_CheckingAvailability_LeavesOutOrdersOfGoodsNotAvailable(int dostepne, string expectedStatus)
        {
            // Order 101 of good T1 in quantity 2: with 2 available the status moves to 5; with 1
            // available the order is left out and stays in status 1.
            host.Server.PridarexB2B.AddOrderStatus("5", "Wysłane");
            host.Server.PridarexB2B.AddOrder("101", "1");
            DokumentHandlowy dokument = order("101");
            dokument.Pozycje.Single().Towar.Features["DOSTEPNE"] = dostepne;

            // true turns on the availability check, which reads the DOSTEPNE feature named by
            // TowaryFeatureIloscDostepna.
            SyncDokHandlowe.ChangeOrdersStatus(host.Session, account("PridarexB2B"), new[] { dokument }, "5", true);

            Assert.Equal(expectedStatus, (string)host.Server.PridarexB2B.Orders["101"]["status_id"]);
        }
    }
}
