/*
 * Checks that deactivating against a Shoper account switches off every shop product and variant
 * that no local good carries in the configured ID features. The test seeds the shop with two
 * products and two variants, links one of each to a good, runs SyncTowary.Deactivate and reads the
 * shop's stored JSON back.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Soneta.Business.UI;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tellatro.Sync;
using Xunit;

namespace EcommerceSync.Tests
{
    /// <summary>Deactivation of the Shoper products and variants that no good is linked to.</summary>
    public class GoodsShoperTests
    {
        /// <summary>
        /// Configures one active Shoper account, whose two feature names are the ones the goods
        /// below carry the product and variant IDs in.
        /// </summary>
        private static void shoperAccount(TestHost host) => host.SetAccounts(new[] { ("Name", "Shoper"), ("Type", "Shoper"), ("IsActive", "1"),
            ("ApiEntryPoint", host.Url("shoper")), ("ApiClientId", "shoper-user"), ("ApiClientSecret", "shoper-pass"), ("LanguageLocaleId", "pl_PL"),
            ("TowaryFeatureId", "SHOPER ID"), ("WariantyFeatureId", "SHOPER WARIANT ID") });

        [Fact]
        public void Deactivate_DeactivatesUnlinkedProductsAndVariants()
        {
            using TestHost host = new TestHost();
            shoperAccount(host);
            var shop = host.Server.Shoper;
            int linked = (int)shop.AddProduct(new { code = "KUBEK", translations = new { pl_PL = new { name = "Kubek", active = true } } })["product_id"];
            int unlinked = (int)shop.AddProduct(new { code = "STARY", translations = new { pl_PL = new { name = "Stary", active = true } } })["product_id"];
            int linkedVariant = (int)shop.AddStock(new { product_id = linked, code = "KUBEK-XL" })["stock_id"];
            // Both variants hang under the linked product, so the unlinked variant must be
            // deactivated even though its product stays active.
            int unlinkedVariant = (int)shop.AddStock(new { product_id = linked, code = "KUBEK-XXL" })["stock_id"];
            host.AddTowar("KUBEK", fill: t => t.Features["SHOPER ID"] = linked.ToString());
            host.AddTowar("KUBEK/XL", fill: t => t.Features["SHOPER WARIANT ID"] = linkedVariant.ToString());

            MessageBoxInformation mbox = SyncTowary.Deactivate(host.Session, host.LoadAccount("Shoper"), null);

            // Four shop items in all: the two linked ones are skipped and the two unlinked ones
            // count as updated.
            Assert.Contains("wszystkich: 4, dodanych: 0, zaktualizowanych: 2, pominiętych: 2, błędów: 0", mbox.Text);
            bool active(JObject o) => (bool)o.SelectToken("translations.pl_PL.active");
            Assert.Equal((true, false), (active(shop.Products[linked]), active(shop.Products[unlinked])));
            Assert.Equal((true, false), ((bool)shop.Stocks[linkedVariant]["active"], (bool)shop.Stocks[unlinkedVariant]["active"]));
        }
    }
}
