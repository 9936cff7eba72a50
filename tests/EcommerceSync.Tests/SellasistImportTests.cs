/*
 * Exercises the Sellasist import against the local shop server: orders, invoices and receipts
 * through SyncDokHandlowe, and goods through SyncTowary. Each test builds a fresh TestHost,
 * configures one Sellasist account with account() and seeds shop data and local goods or
 * contractors. It then runs an import in its own read-only session and checks the summary text
 * built by counts() and the rows in the host's session. Theories walk the account's pairing modes
 * for goods and contractors, the import types and insert mode.
 */
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.CRM;
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tellatro.Sync;
using Soneta.Towary;
using Xunit;

namespace EcommerceSync.Tests
{
    /// <summary>Import of orders, invoices, receipts and goods from Sellasist through the Sync methods the workers call.</summary>
    public class SellasistImportTests
    {
        /// <summary>
        /// Builds the shared settings and lets extra pairs override or add keys by name. It then
        /// creates what those settings refer to: the ZO, FV and PAR definitions, warehouse MAG and
        /// the DOSTAWA good used for the delivery line.
        /// </summary>
        private static ConfigAccount account(TestHost host, params (string Name, string Value)[] extra)
        {
            // These global settings name the document features that the import fills with the
            // account's type and name, as the first test checks.
            host.SetConfig("DokFeatureAccountType", "KontoTyp");
            host.SetConfig("DokFeatureAccountName", "KontoNazwa");
            var settings = new Dictionary<string, string>
            {
                ["Name"] = "Sellasist", ["Type"] = "Sellasist", ["IsActive"] = "1", ["ApiEntryPoint"] = host.Url("sellasist"), ["ApiToken"] = host.Server.Sellasist.Token,
                ["ZoCzySync"] = "1", ["ZoSymbol"] = "ZO", ["ZoMagazyn"] = "MAG", ["FvCzySync"] = "1", ["ParCzySync"] = "1", ["FvSymbol"] = "FV", ["ParSymbol"] = "PAR",
                ["DokHandloweFeatureId"] = "SklepId", ["DokHandloweDostawaKod"] = "DOSTAWA", ["TowaryFeatureId"] = "ProduktId", ["TowaryFeatureSku"] = "SKU",
                ["KontrahenciFeatureId"] = "KlientId", ["KontrahenciFeatureExternalId"] = "KlientExt", ["TowaryDefinicjaCeny"] = "Detaliczna",
            };
            foreach (var (name, value) in extra)
                settings[name] = value;
            host.SetAccounts(settings.Select(s => (s.Key, s.Value)).ToArray());
            foreach (string symbol in new[] { "ZO", "FV", "PAR" })
                host.Definicja(symbol);
            host.Magazyn("MAG");
            host.AddTowar("DOSTAWA");
            ConfigAccount ca = host.LoadAccount("Sellasist");
            // Status "1" is added after loading because order() and the other seeded shop orders
            // carry status id "1".
            ca.ConfigOrderStatuses.Add(new ConfigOrderStatus(null) { StatusId = "1" });
            return ca;
        }

        /// <summary>
        /// A shop order with one cart line and a shipment. Passing a NIP adds a company name and
        /// tax number to the bill address, and symbol and ean feed the goods pairing theory.
        /// </summary>
        private static object order(string productId = "101", string nip = null, string symbol = "S-1", string ean = "590") => new
        {
            status = new { id = "1" },
            email = "jan@example.com",
            bill_address = new { name = "Jan", surname = "Kowalski", company_name = nip == null ? null : "Firma", company_nip = nip, street = "Polna" },
            carts = new[] { new { product_id = productId, name = "Kubek", quantity = 2, price = 12.30m, tax_rate = 8, symbol, ean } },
            shipment = new { name = "Kurier", total = 15m },
        };

        /// <summary>
        /// Runs the order import as a worker does, in a read-only session disposed afterwards; type
        /// One with an id asks for that single order.
        /// </summary>
        private static MessageBoxInformation importOrders(TestHost host, ConfigAccount ca, ImportDocumentType type = ImportDocumentType.All, string id = null)
        {
            using Session session = host.Login.CreateSession(true, false);
            return SyncDokHandlowe.ImportOrders(session, ca, type, id, null, false);
        }

        /// <summary>
        /// Expected summary fragment in the order total, added, updated, skipped, errors, so
        /// counts(1, 1, 0, 0, 0) means one order seen and added.
        /// </summary>
        private static string counts(params int[] n) => $"wszystkich: {n[0]}, dodanych: {n[1]}, zaktualizowanych: {n[2]}, pominiętych: {n[3]}, błędów: {n[4]}";

        private static DokumentHandlowy dokument(TestHost host, string symbol) => host.Handel.DokHandlowe.Single(d => d.Definicja.Symbol == symbol);

        [Fact]
        public void ImportOrdersAddsOrderWithLinesDeliveryAndContractorOnceOnly()
        {
            using var host = new TestHost();
            ConfigAccount ca = account(host);
            host.AddTowar("KUBEK", fill: t => t.Features["ProduktId"] = "101");
            string id = (string)host.Server.Sellasist.AddOrder(order())["id"];

            Assert.Contains(counts(1, 1, 0, 0, 0), importOrders(host, ca).Text);

            DokumentHandlowy zo = dokument(host, "ZO");
            Assert.Equal("MAG", zo.Magazyn.Symbol);
            Assert.Equal(new object[] { id, "Sellasist", "Sellasist" }, new[] { "SklepId", "KontoTyp", "KontoNazwa" }.Select(f => zo.Features[f]));
            // The contractor's name joins the bill address name and surname, and its KlientId
            // feature is expected to hold the order's e-mail.
            Assert.Equal(("Jan Kowalski", "jan@example.com", "Polna", "jan@example.com"), (zo.Kontrahent.Nazwa, zo.Kontrahent.EMAIL, zo.Kontrahent.Adres.Ulica, zo.Kontrahent.Features["KlientId"]));
            var pozycje = zo.Pozycje.ToList();
            Assert.Equal(new[] { "KUBEK", "DOSTAWA" }, pozycje.Select(p => p.Towar.Kod));
            // Worked numbers: 2 × 12.30 = 24.60 gross at 8%, and 24.60 / 1.08 = 22.777…, which
            // rounds to 22.78 net.
            Assert.Equal((2d, 12.3d, 0.08m, 24.60m, 22.78m), (pozycje[0].Ilosc.Value, pozycje[0].Cena.Value, pozycje[0].DefinicjaStawki.Stawka.Procent.Value, pozycje[0].Suma.Brutto, pozycje[0].Suma.Netto));
            // The DOSTAWA line carries the shipment's 15, so 24.60 + 15 = 39.60.
            Assert.Equal(39.60m, zo.Suma.Brutto);

            // The same order again is skipped.
            Assert.Contains(counts(1, 0, 0, 1, 0), importOrders(host, ca).Text);
            Assert.Single(host.Handel.DokHandlowe);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ImportInvoicesAddsInvoiceForBuyerWithNipAndReceiptOtherwise(bool parCzySync)
        {
            using var host = new TestHost();
            ConfigAccount ca = account(host, ("ParCzySync", parCzySync ? "1" : "0"));
            host.AddTowar("KUBEK", fill: t => t.Features["ProduktId"] = "101");
            var line = new { product_id = "101", quantity = 1, price_gross = 12.30m, vat = 23 };
            // The buyer with a NIP becomes an FV. The buyer without one becomes a PAR only when
            // receipts are synced and is skipped otherwise.
            host.Server.Sellasist.AddInvoice(new { buyer = new { name = "Firma", nip = "526-025-02-74" }, lines = new[] { line } });
            host.Server.Sellasist.AddInvoice(new { buyer = new { name = "Anna" }, lines = new[] { line, line } });

            MessageBoxInformation result;
            using (Session session = host.Login.CreateSession(true, false))
                result = SyncDokHandlowe.ImportInvoices(session, ca, ImportDocumentType.All, null, null, false);

            Assert.Contains(parCzySync ? counts(2, 2, 0, 0, 0) : counts(2, 1, 0, 1, 0), result.Text);
            DokumentHandlowy fv = dokument(host, "FV");
            // The NIP is stored without hyphens, and a 12.30 gross line at 23% gives 12.30 / 1.23
            // = 10 net.
            Assert.Equal(("Firma", "5260250274", "KUBEK", 10m), (fv.Kontrahent.Nazwa, fv.Kontrahent.NIP, fv.Pozycje.Single().Towar.Kod, fv.Suma.Netto));
            // Two positions are expected, one for each line of the second invoice.
            Assert.Equal(parCzySync ? 2 : 0, host.Handel.DokHandlowe.Where(d => d.Definicja.Symbol == "PAR").SelectMany(d => d.Pozycje).Count());
        }

        /// <summary>
        /// Sku finds the good whose SKU feature is S-1, SkuKod the good coded S-1 and Ean the good
        /// with EAN 590. IdEan with the unknown product id 999 still lands on the EAN match, and ID
        /// with 999 falls to the BRAK good.
        /// </summary>
        [Theory]
        [InlineData("Sku", "101", "KUBEK-SKU")]
        [InlineData("SkuKod", "101", "S-1")]
        [InlineData("Ean", "101", "KUBEK-EAN")]
        [InlineData("IdEan", "999", "KUBEK-EAN")]
        [InlineData("ID", "999", "BRAK")]
        public void ImportOrdersPairsLinesByTheAccountsGoodsPairingMode(string mode, string productId, string kod)
        {
            using var host = new TestHost();
            // Each good below matches the order line by a different key, so each mode picks a
            // different one; the prefix PL- is cut from the shop symbol, so PL-S-1 becomes S-1.
            ConfigAccount ca = account(host, ("DokHandloweSposobParowaniaTowarow", mode), ("DokHandloweBrakTowaruKod", "BRAK"), ("TowarKodPrefiks", "PL-"));
            host.AddTowar("KUBEK", fill: t => t.Features["ProduktId"] = "101");
            host.AddTowar("KUBEK-SKU", fill: t => t.Features["SKU"] = "S-1");
            host.AddTowar("S-1");
            host.AddTowar("KUBEK-EAN", fill: t => t.EAN = "590");
            host.AddTowar("BRAK");
            host.Server.Sellasist.AddOrder(order(productId, symbol: "PL-S-1"));

            importOrders(host, ca);

            PozycjaDokHandlowego pozycja = dokument(host, "ZO").Pozycje.First();
            Assert.Equal(kod, pozycja.Towar.Kod);
            // Only a line that fell to the missing-good code keeps the shop's line name as its
            // description.
            Assert.Equal(kod == "BRAK" ? "Kubek" : null, pozycja.Opis);
        }

        [Theory]
        [InlineData("NIP", "526-025-02-74", "K-NIP")]
        [InlineData("ID", null, "K-ID")]
        [InlineData("ExternalId", null, "K-EXT")]
        [InlineData("NIP", "7740001454", "7740001454")]
        public void ImportOrdersFindsContractorByPairingModeOrAddsIt(string mode, string nip, string kod)
        {
            using var host = new TestHost();
            // Each of the three seeded contractors matches the order by one mode only: ID and
            // ExternalId on the order's e-mail, and NIP on the digits of the hyphenated number.
            ConfigAccount ca = account(host, ("KontrahenciImportSposobParowania", mode));
            host.AddTowar("KUBEK", fill: t => t.Features["ProduktId"] = "101");
            host.AddKontrahent("K-NIP", fill: k => k.NIP = "5260250274");
            host.AddKontrahent("K-ID", fill: k => k.Features["KlientId"] = "jan@example.com");
            host.AddKontrahent("K-EXT", fill: k => k.Features["KlientExt"] = "jan@example.com");
            host.Server.Sellasist.AddOrder(order(nip: nip));

            importOrders(host, ca);

            Kontrahent kontrahent = dokument(host, "ZO").Kontrahent;
            Assert.Equal(kod, kontrahent.Kod);
            // A matched contractor leaves only the three seeded ones, while an unmatched NIP adds
            // a fourth whose code is that NIP.
            Assert.Equal(kod.StartsWith("K-") ? 3 : 4, CRMModule.GetInstance(host.Session).Kontrahenci.Count);
        }

        [Fact]
        public void ImportOrdersCountsAFailingOrderAndGoesOnAndReportsShopErrors()
        {
            using var host = new TestHost();
            ConfigAccount ca = account(host);
            host.AddTowar("KUBEK", fill: t => t.Features["ProduktId"] = "101");
            // Product 999 pairs with no good, so the first order fails and the second is still
            // added; no document or contractor is left from the failed one.
            host.Server.Sellasist.AddOrder(order("999"));
            host.Server.Sellasist.AddOrder(order());

            Assert.Contains(counts(2, 1, 0, 0, 1), importOrders(host, ca).Text);
            Assert.Single(host.Handel.DokHandlowe);
            Assert.Single(CRMModule.GetInstance(host.Session).Kontrahenci);

            // Asking for one unknown order id gives an Error box carrying the shop's error text,
            // here not_found and its message.
            MessageBoxInformation error = importOrders(host, ca, ImportDocumentType.One, "77");
            Assert.Equal(MessageBoxInformationType.Error, error.Type);
            Assert.Contains("not_found Order '77' not found.", error.Text);
        }

        /// <summary>
        /// Switches on all eight field import flags and names the features that quantity, weight,
        /// description and location are written to, plus the code prefix PL-.
        /// </summary>
        private static readonly (string, string)[] importFlags = new[] { "Nazwa", "Ean", "Cena", "Ilosc", "Weight", "Description", "Lokalizacja", "Sku" }.Select(f => ("TowaryCzySyncImport" + f, "1"))
            .Concat(new[] { ("TowaryFeatureIloscImport", "Ilosc"), ("TowaryFeatureWeight", "Waga"), ("TowaryFeatureDescription", "Opis"), ("TowaryFeatureWarehouseLocation", "Lokalizacja"), ("TowarKodPrefiks", "PL-") }).ToArray();

        private static MessageBoxInformation importGoods(TestHost host, ConfigAccount ca, ImportType type = ImportType.All, bool insertMode = true)
        {
            using Session session = host.Login.CreateSession(true, false);
            // All local goods are passed as the selection, but only ImportType.Selected is
            // expected to limit the import to them, as the import-type theory shows.
            return SyncTowary.Import(session, ca, type, null, insertMode, null, host.Handel.Towary.Towary.ToArray());
        }

        /// <summary>
        /// Finds a good by the shop product id in its ProduktId feature, which the import sets on
        /// both added and paired goods.
        /// </summary>
        private static Towar towar(TestHost host, string id) => host.Handel.Towary.Towary.Single(t => (string)t.Features["ProduktId"] == id);

        [Fact]
        public void ImportGoodsAddsNewAndUpdatesPairedGoodsWithTheFlaggedFields()
        {
            using var host = new TestHost();
            ConfigAccount ca = account(host, importFlags);
            host.DefinicjaCeny("Detaliczna");
            host.AddTowar("STARY", fill: t => t.Features["ProduktId"] = "2");
            host.Server.Sellasist.AddProduct(new { id = "1", title = "Kubek", symbol = "PL-K1", ean = "590", price = 12.5m, quantity = 7, weight = 0.3, location = "A-1", status = "1", description = new[] { new { datacell_id = "13", content = "Opis kubka" } } });
            host.Server.Sellasist.AddProduct(new { id = "2", title = "Talerz", symbol = "T1", price = 20m, status = "1" });

            // Product 1 is new and is added; product 2 pairs with STARY through ProduktId 2 and is
            // updated.
            Assert.Contains(counts(2, 1, 1, 0, 0), importGoods(host, ca).Text);

            Towar kubek = towar(host, "1"), talerz = towar(host, "2");
            // PL-K1 loses its prefix and becomes code K1, which is also stored as SKU; the
            // description comes from the content of the product's description cell.
            Assert.Equal(("K1", "Kubek", "590", 12.5d), (kubek.Kod, kubek.Nazwa, kubek.EAN, kubek.Ceny[host.DefinicjaCeny("Detaliczna")].Brutto.Value));
            Assert.Equal(new object[] { 7d, 0.3d, "Opis kubka", "A-1", "K1" }, new[] { "Ilosc", "Waga", "Opis", "Lokalizacja", "SKU" }.Select(f => kubek.Features[f]));
            // The paired good keeps its local code STARY while its name and price follow the shop.
            Assert.Equal(("STARY", "Talerz", 20d), (talerz.Kod, talerz.Nazwa, talerz.Ceny[host.DefinicjaCeny("Detaliczna")].Brutto.Value));
        }

        /// <summary>
        /// Shop products: 1 is active and linked to A, 2 is inactive, and 3 is active and new.
        /// OnlyActive sees 1 and 3, adding 3 and updating 1. OnlyNotExists sees 2 and 3 and adds
        /// both. All without insert mode sees three, updates 1 and skips the two new ones. Selected
        /// sees only product 1 of good A.
        /// </summary>
        [Theory]
        [InlineData(ImportType.OnlyActive, true, 2, 1, 1, 0)]
        [InlineData(ImportType.OnlyNotExists, true, 2, 2, 0, 0)]
        [InlineData(ImportType.All, false, 3, 0, 1, 2)]
        [InlineData(ImportType.Selected, true, 1, 0, 1, 0)]
        public void ImportGoodsTakesActiveOrMissingProductsAndAddsOnlyInInsertMode(ImportType type, bool insertMode, int total, int added, int updated, int skipped)
        {
            using var host = new TestHost();
            ConfigAccount ca = account(host);
            host.AddTowar("A", fill: t => t.Features["ProduktId"] = "1");
            host.Server.Sellasist.AddProduct(new { id = "1", title = "A", status = "1" });
            host.Server.Sellasist.AddProduct(new { id = "2", title = "B", status = "0" });
            host.Server.Sellasist.AddProduct(new { id = "3", title = "C", status = "1" });

            Assert.Contains(counts(total, added, updated, skipped, 0), importGoods(host, ca, type, insertMode).Text);
        }

        [Theory]
        [InlineData("Sku", "BY-SKU")]
        [InlineData("SkuKod", "K1")]
        [InlineData("Ean", "BY-EAN")]
        public void ImportGoodsPairsByTheAccountsImportPairingMode(string mode, string kod)
        {
            using var host = new TestHost();
            // Each mode matches a different local good, either to the shop symbol PL-K1 after the
            // prefix is cut or to EAN 590.
            ConfigAccount ca = account(host, ("TowaryImportSposobParowania", mode), ("TowarKodPrefiks", "PL-"));
            host.AddTowar("BY-SKU", fill: t => t.Features["SKU"] = "K1");
            host.AddTowar("K1");
            host.AddTowar("BY-EAN", fill: t => t.EAN = "590");
            host.Server.Sellasist.AddProduct(new { id = "1", title = "Kubek", symbol = "PL-K1", ean = "590" });

            Assert.Contains("zaktualizowanych: 1", importGoods(host, ca).Text);
            // The paired good gets product id 1 in ProduktId, so towar() finds the good the mode
            // picked.
            Assert.Equal(kod, towar(host, "1").Kod);
        }

        [Fact]
        public void ImportGoodsCountsAProductWithoutThePairingKeyAndGoesOn()
        {
            using var host = new TestHost();
            // In Ean mode a product without an EAN cannot be paired; it counts as one error and
            // the next product is still added.
            ConfigAccount ca = account(host, ("TowaryImportSposobParowania", "Ean"));
            host.Server.Sellasist.AddProduct(new { id = "1", title = "Bez EAN" });
            host.Server.Sellasist.AddProduct(new { id = "2", title = "Z EAN", ean = "590" });

            Assert.Contains(counts(2, 1, 0, 0, 1), importGoods(host, ca).Text);
            Assert.Equal("Z EAN", towar(host, "2").Nazwa);
        }
    }
}
