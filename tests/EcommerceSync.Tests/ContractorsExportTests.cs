/*
 * Tests the export of contractors' prices to the B2B shop that the test host serves. Each test
 * sets up a B2B account, adds goods, contractors and prices to the host's session, and tells the
 * shop which customer ids it already knows. It then runs SyncKontrahenci.Export in a new session
 * and checks two things: the summary counts in the returned message and the price lists the shop
 * stored per customer id. The first test covers which goods and ids get sent. The second covers a
 * shop error for one contractor, which is counted without stopping the next contractor.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.CRM;
using Soneta.Towary;
using Soneta.Types;
using telverio.EcommerceSync.UI.Models.Tellatro;
using Xunit;

namespace EcommerceSync.Tests
{
    public class ContractorsExportTests
    {
        /// <summary>
        /// The account is loaded back by name after being set. "E-SKLEP" names the good feature
        /// that marks goods for sync, and "B2B ID" is the feature holding the shop ids of both
        /// goods and contractors.
        /// </summary>
        private static ConfigAccount b2bAccount(TestHost host)
        {
            host.SetAccounts(new[] { ("Name", "B2B"), ("Type", "PridarexB2B"), ("IsActive", "1"), ("ApiEntryPoint", host.Url("pridarex")),
                ("ApiClientId", "b2b-client"), ("ApiClientSecret", "b2b-secret"), ("TowaryFeatureSynchrWarKon", "E-SKLEP"),
                ("TowaryFeatureId", "B2B ID"), ("KontrahenciFeatureId", "B2B ID") });
            return host.LoadAccount("B2B");
        }

        /// <summary>
        /// The defaults give a good that should be sent, so a test overrides only the one setting
        /// that should exclude a good.
        /// </summary>
        private static Towar towar(TestHost host, string kod, bool eSklep = true, string shopId = null, bool blokada = false) =>
            host.AddTowar(kod, fill: t => { t.Features["E-SKLEP"] = eSklep; t.Features["B2B ID"] = shopId; t.Blokada = blokada; });

        /// <summary>
        /// A null net price adds a discount-only row: Zdefiniowana false and net 0. For example,
        /// cena(host, bezId, kubek, null, 0.05m) is expected to reach the shop as customer_price
        /// null and discount_percent 0.05.
        /// </summary>
        private static void cena(TestHost host, Kontrahent k, Towar t, double? netto, decimal rabat = 0m) =>
            host.Handel.Towary.CenyIndywidualne.AddRow(new CenaIndywidualna { Kontrahent = k, Towar = t, Zdefiniowana = netto != null, Netto = new DoubleCy(netto ?? 0), Rabat = new Percent(rabat) });

        [Fact]
        public void Export_SendsIndividualPricesAndGroupDiscounts_UnderShopIdOrExternalId()
        {
            using var host = new TestHost();
            ConfigAccount account = b2bAccount(host);
            Towar kubek = towar(host, "KUBEK", shopId: "101");
            // zIdem is sent under its own "B2B ID" of "15", while bezId has none and is expected
            // under "external-" plus its ID.
            Kontrahent zIdem = host.AddKontrahent("ABC", fill: k => k.Features["B2B ID"] = "15");
            Kontrahent bezId = host.AddKontrahent("XYZ");
            cena(host, zIdem, kubek, 12.5);
            // These goods are blocked, not marked for sync, or lack a shop id, so their prices
            // must not appear in zIdem's products_prices.
            foreach (Towar pominiety in new[] { towar(host, "ZABLOKOWANY", shopId: "102", blokada: true), towar(host, "NIE E-SKLEP", eSklep: false, shopId: "103"), towar(host, "BEZ ID") })
                cena(host, zIdem, pominiety, 9);
            cena(host, bezId, kubek, null, 0.05m);
            // The group discount is expected in product_groups_prices under the dictionary item's
            // Value as its name.
            DictionaryItem grupa = BusinessModule.GetInstance(host.Session).Dictionary.AddRow(new DictionaryItem { Category = "F.GRUPA", Value = "Naczynia" });
            host.Handel.Towary.CenyGrupowe.AddRow(new CenaGrupowa { Kontrahent = zIdem, GrupaTowarowa = grupa, Rabat = new Percent(0.1m) });

            // Both customer ids are already known to the shop, so both count as updated and none
            // as added.
            host.Server.PridarexB2B.Customers.UnionWith(new[] { "15", $"external-{bezId.ID}" });

            using Session session = host.Login.CreateSession(false, false);
            var mbox = SyncKontrahenci.Export(new[] { zIdem, bezId }, session, account);

            Assert.Contains("wszystkich: 2, dodanych: 0, zaktualizowanych: 2, pominiętych: 0, błędów: 0", mbox.Text);
            var stored = host.Server.PridarexB2B.CustomerProductPrices;
            Assert.Equal(new[] { "15", $"external-{bezId.ID}" }, stored.Keys.OrderBy(k => k));
            // A defined price with a zero discount is expected to be sent with discount_percent
            // null.
            Assert.True(JToken.DeepEquals(JArray.Parse("[{\"id\":\"101\",\"customer_price\":12.5,\"discount_percent\":null}]"), stored["15"]["products_prices"]));
            Assert.True(JToken.DeepEquals(JArray.Parse("[{\"name\":\"Naczynia\",\"discount_percent\":0.1}]"), stored["15"]["product_groups_prices"]));
            Assert.True(JToken.DeepEquals(JArray.Parse("[{\"id\":\"101\",\"customer_price\":null,\"discount_percent\":0.05}]"), stored[$"external-{bezId.ID}"]["products_prices"]));
        }

        [Fact]
        public void Export_ShopErrorForOneContractor_IsCountedAndTheNextIsSent()
        {
            using var host = new TestHost();
            ConfigAccount account = b2bAccount(host);
            // The shop knows only "16", so sending "15" fails. It counts as one error, yet DOBRY
            // is still updated and is the only customer stored.
            Kontrahent nieznany = host.AddKontrahent("ZLY", fill: k => k.Features["B2B ID"] = "15");
            Kontrahent dobry = host.AddKontrahent("DOBRY", fill: k => k.Features["B2B ID"] = "16");
            host.Server.PridarexB2B.Customers.Add("16");

            using Session session = host.Login.CreateSession(false, false);
            var mbox = SyncKontrahenci.Export(new[] { nieznany, dobry }, session, account);

            Assert.Contains("wszystkich: 2, dodanych: 0, zaktualizowanych: 1, pominiętych: 0, błędów: 1", mbox.Text);
            Assert.Equal(new[] { "16" }, host.Server.PridarexB2B.CustomerProductPrices.Keys);
        }
    }
}
