/*
 * Tests the web API helpers in EcommerceSyncApiTools against a Sellasist account and local
 * documents. They cover importing orders, issuing the invoice for an order directly or through a
 * user code file, listing invoices, and the licence check of the registered API service. konto()
 * stores one account as XML and creates the ZO and FV definitions, and zamowienie() adds an order
 * document with the shop ID that the invoice calls look up.
 */
using System;
using System.Linq;
using System.Reflection;
using Soneta.Business;
using Soneta.Core;
using Soneta.CRM;
using Soneta.Handel;
using Soneta.Types;
using telverio.EcommerceSync.UI.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using Xunit;

namespace EcommerceSync.Tests
{
    /// <summary>Stands in for the user's compiled code file (class "EcommerceSync.Tests.InvoiceCodeFile").</summary>
    public static class InvoiceCodeFile
    {
        /// <summary>
        /// The code-file test reaches this by namespace, class name and method name; it returns a
        /// text built from the order's SHOP ID, so order 500 gives FV-KOD/500.
        /// </summary>
        public static string Wystaw(DokumentHandlowy zamowienie) => "FV-KOD/" + zamowienie.Features.GetString("SHOP ID");
    }

    public class WebApiTests
    {
        private static void konto(TestHost host)
        {
            // SHOP ID serves as both the document and the goods ID feature, and status 1 matches
            // the status the seeded shop orders carry.
            host.SetAccountsXml($@"<Name>Sklep</Name><Type>Sellasist</Type><IsActive>1</IsActive>
                <ApiEntryPoint>{host.Url("sellasist")}</ApiEntryPoint><ApiToken>sellasist-token</ApiToken><ZoCzySync>1</ZoCzySync><ZoSymbol>ZO</ZoSymbol><FvSymbol>FV</FvSymbol>
                <DokHandloweFeatureId>SHOP ID</DokHandloweFeatureId><TowaryFeatureId>SHOP ID</TowaryFeatureId><ConfigOrderStatuses><S><StatusId>1</StatusId></S></ConfigOrderStatuses>");
            host.Definicja("ZO");
            host.Definicja("FV");
        }

        private static DokumentHandlowy zamowienie(TestHost host, string orderId)
        {
            konto(host);
            // Two lines, KUBEK × 2 and TALERZ × 1, each priced at 12.3 below.
            DokumentHandlowy zo = host.AddDokument("ZO", host.AddKontrahent("ABC"), (host.AddTowar("KUBEK"), 2), (host.AddTowar("TALERZ"), 1));
            zo.Features["SHOP ID"] = orderId;
            foreach (PozycjaDokHandlowego p in zo.Pozycje)
                p.Cena = new DoubleCy(12.3);
            return zo;
        }

        [Fact]
        public void ImportOrders_ImportsTheOrderAsked_ElseAllFromTheStartDate()
        {
            using var host = new TestHost();
            konto(host);
            host.AddTowar("KUBEK", fill: t => t.Features["SHOP ID"] = "101");
            string[] ids = Enumerable.Range(0, 2).Select(_ => (string)host.Server.Sellasist.AddOrder(new
            {
                status = new { id = "1" }, bill_address = new { name = "Jan" }, carts = new[] { new { product_id = "101", name = "Kubek", quantity = 1, price = 12.3m } }
            })["id"]).ToArray();

            // Importing by the second order's id adds only that order.
            Assert.Contains("wszystkich: 1, dodanych: 1,", EcommerceSyncApiTools.ImportOrders(host.Session, "Sklep", ids[1]));
            Assert.Equal(new object[] { ids[1] }, host.Handel.DokHandlowe.Select(d => d.Features["SHOP ID"]));
            // Without an id both orders are seen: the first is added and the one already imported
            // is skipped.
            Assert.Contains("wszystkich: 2, dodanych: 1, zaktualizowanych: 0, pominiętych: 1,", EcommerceSyncApiTools.ImportOrders(host.Session, "Sklep", null));
        }

        [Fact]
        public void InvoiceStore_IssuesTheInvoiceRelatedToTheOrder_OnceOnly()
        {
            using var host = new TestHost();
            DokumentHandlowy zo = zamowienie(host, "500");

            string numer = EcommerceSyncApiTools.InvoiceStore(host.Session, "Sklep", "500");

            // The invoice is expected to be the order's only subordinate document, for the same
            // contractor, and the call returns its full number.
            DokumentHandlowy fv = Assert.Single(zo.Podrzedne);
            Assert.Equal(fv.Numer.NumerPelny, numer);
            Assert.Equal(("FV", zo.Kontrahent), (fv.Definicja.Symbol, fv.Kontrahent));
            // A second call returns the same number and adds no second invoice.
            Assert.Equal(numer, EcommerceSyncApiTools.InvoiceStore(host.Session, "Sklep", "500"));
            Assert.Single(zo.Podrzedne);
        }

        [Theory]
        [InlineData("Inny", "500", "Nie znaleziono aktywnego konta e-commerce o nazwie 'Inny'.")]
        [InlineData("Sklep", "501", "Nie znaleziono zamówienia o ID '501' z konta e-commerce 'Sklep'.")]
        [InlineData("Sklep", "", "Nie znaleziono zamówienia o ID '' z konta e-commerce 'Sklep'.")]
        public void InvoiceStore_UnknownAccountOrOrder_AnswersWithTheError(string accountName, string orderId, string error)
        {
            using var host = new TestHost();
            DokumentHandlowy zo = zamowienie(host, "500");
            // A second ZO without a SHOP ID is present, so an empty order ID has a document it
            // must not match.
            host.AddDokument("ZO", zo.Kontrahent, (host.AddTowar("KUBEK"), 1));

            Assert.Equal(error, Assert.ThrowsAny<Exception>(() => EcommerceSyncApiTools.InvoiceStore(host.Session, accountName, orderId)).Message);
        }

        [Theory]
        [InlineData("Wystaw", 0, "FV-KOD/500")]
        [InlineData("Brak", 0, "Nie znaleziono żadnej statycznej metody w klasie 'InvoiceCodeFile' o nazwie 'Brak'")]
        [InlineData("Wystaw", 99, "Nie znaleziono dodatkowego kodu do kompilacji  o ID '99'.")]
        public void InvoiceStoreByCodeFile_ReturnsWhatTheCodeFileMethodReturns_OrItsError(string method, int codeFileId, string expected)
        {
            using var host = new TestHost();
            zamowienie(host, "500");
            // The code file row names the namespace and class of InvoiceCodeFile above; case 99
            // asks for an ID that no row has.
            CodeFile codeFile = CoreModule.GetInstance(host.Session).CodeFiles.AddRow(new CodeFile { Name = "Faktury", Namespace = "EcommerceSync.Tests", Identifier = "InvoiceCodeFile" });

            string result;
            try { result = EcommerceSyncApiTools.InvoiceStoreByCodeFile(host.Session, codeFileId == 0 ? codeFile.ID : codeFileId, method, "Sklep", "500"); }
            catch (Exception ex) { result = ex.Message; }

            Assert.Contains(expected, result);
        }

        [Fact]
        public void InvoiceGetList_FiltersBySymbolsAndDates_WithFeaturesOnRequest()
        {
            using var host = new TestHost();
            Kontrahent abc = host.AddKontrahent("ABC");
            // Two FV, one PAR and one ZO, each with one KUBEK line at 12.3. Each has its symbol as
            // SHOP ID, so the result shows which documents came back.
            foreach (var (symbol, data) in new[] { ("FV", "2024-05-01"), ("FV", "2024-06-01"), ("PAR", "2024-05-31"), ("ZO", "2024-05-10") })
            {
                DokumentHandlowy d = host.AddDokument(symbol, abc, (host.AddTowar("KUBEK"), 1));
                d.Data = Date.Parse(data);
                d.Pozycje.Single().Cena = new DoubleCy(12.3);
                d.Features["SHOP ID"] = symbol;
            }

            // Symbols come as a comma-separated list with spaces, and both ends of the date range
            // are included. The first FV and the PAR on the range's last day are listed, while the
            // later FV and the ZO are not; "true" asks for features.
            var lista = EcommerceSyncApiTools.InvoiceGetList(host.Session, "FV, PAR", "2024-05-01", "2024-05-31", "true").Cast<EcommerceSyncApiDokument>().ToList();

            Assert.Equal(new[] { ("2024-05-01", "FV"), ("2024-05-31", "PAR") }, lista.Select(d => (d.Data, (string)d.Cechy["SHOP ID"])));
            // Each listed document is expected with net 10 and gross 12.3 from its single line.
            Assert.All(lista, d => Assert.Equal(("ABC", 10m, 12.3m), (d.Kontrahent, d.Netto, d.Brutto)));
            // With the flag null, Cechy stays null.
            Assert.Null(EcommerceSyncApiTools.InvoiceGetList(host.Session, "FV", null, null, null).Cast<EcommerceSyncApiDokument>().First().Cechy);
        }

        [Fact]
        public void RegisteredApi_ChecksTheLicenceBeforeAnyWork()
        {
            using var host = new TestHost();
            // The implementation is found through the assembly's ServiceAttribute for
            // IEcommerceSyncApi and built with the session.
            ServiceAttribute registration = typeof(ConfigAccount).Assembly.GetCustomAttributes<ServiceAttribute>().Single(s => s.ServiceType == typeof(IEcommerceSyncApi));
            var api = (IEcommerceSyncApi)Activator.CreateInstance(registration.ImplementationType, host.Session);
            konto(host);
            host.Server.Sellasist.AddOrder(new { status = new { id = "1" }, bill_address = new { name = "Jan" }, carts = new[] { new { name = "Kubek", quantity = 1, price = 12.3m } } });

            // The test database holds no licence, so the call fails with a "Brak licencji" message
            // and imports no document, even though the shop holds an order.
            Assert.StartsWith("Brak licencji", Assert.ThrowsAny<Exception>(() => api.ImportOrders("Sklep", null)).Message);
            Assert.Empty(host.Handel.DokHandlowe);
        }
    }
}
