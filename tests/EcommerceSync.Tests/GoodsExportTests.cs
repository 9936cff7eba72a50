/*
 * Tests SyncTowary.Export for goods, categories and attributes, quantities, prices and photos
 * against the fake Apilo and Pridarex B2B servers. Each test writes account XML built from the
 * shared Features fragment, adds goods through Good, seeds the fake server and runs Export in a
 * read-only session. Assertions read the server's stored products and the summary counts, and they
 * also check which ids were written back into features. Tests also cover which goods are chosen,
 * an error on one good, and a mode that the type does not support.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Business.UI;
using Soneta.Towary;
using Soneta.Types;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tellatro.Sync;
using Xunit;

namespace EcommerceSync.Tests
{
    /// <summary>SyncTowary.Export (goods, quantities, prices, photos) to Apilo and Pridarex B2B.</summary>
    public class GoodsExportTests
    {
        /// <summary>
        /// These feature names are shared by every account here; the shop flag is the lower-case
        /// "e-SKLEP" that Good sets.
        /// </summary>
        private const string Features = "<TowaryFeatureId>ID</TowaryFeatureId><TowaryFeatureSynchrWarKon>e-SKLEP</TowaryFeatureSynchrWarKon>" +
            "<TowaryFeatureSynchrWarDost>DO EKSPORTU</TowaryFeatureSynchrWarDost><TowaryFeatureSku>SKU</TowaryFeatureSku>" +
            "<TowaryFeatureIsActive>AKTYWNY</TowaryFeatureIsActive><WariantyFeatureProductName>NAZWA</WariantyFeatureProductName>";

        /// <summary>
        /// Builds an Apilo account's inner XML with a fixed token; extra holds per-test settings
        /// and is added last.
        /// </summary>
        private static string Apilo(TestHost host, string name = "A", string extra = "") => $"<Name>{name}</Name><Type>Apilo</Type>" +
            $"<ApiEntryPoint>{host.Url("apilo")}</ApiEntryPoint><ApiAccessTokenOAuth2>{{\"accessToken\":\"apilo-token\"}}</ApiAccessTokenOAuth2>" + Features + extra;

        /// <summary>
        /// Each good has its code as SKU, 5 in ILOSC, the given shop id in ID, and both export
        /// flags on unless turned off.
        /// </summary>
        private static Towar Good(TestHost host, string kod, string id = null, bool eSklep = true, bool doEksportu = true) => host.AddTowar(kod, null, t =>
        {
            t.Features["e-SKLEP"] = eSklep;
            t.Features["DO EKSPORTU"] = doEksportu;
            t.Features["SKU"] = kod;
            t.Features["ILOSC"] = 5d;
            t.Features["ID"] = id;
        });

        /// <summary>As the worker's "all accounts" path: the account bound to a read-only session.</summary>
        private static MessageBoxInformation Export(TestHost host, string account, ExportMode mode, bool all = false)
        {
            using Session session = host.Login.CreateSession(true, false);
            // all is passed through as given, which widens the choice of goods as the selection
            // theory shows.
            return SyncTowary.Export(session, host.LoadAccount(account), mode, all, null);
        }

        [Fact]
        public void GoodsGoToApiloWithCategoriesAndAttributesAndNewIdsWrittenBack()
        {
            using var host = new TestHost();
            host.SetAccountsXml(Apilo(host, extra: "<TowaryCzySyncExportNazwa>1</TowaryCzySyncExportNazwa><TowaryCzySyncExportCategory>1</TowaryCzySyncExportCategory>" +
                "<TowaryFeatureCategory>KATEGORIA</TowaryFeatureCategory><TowaryCategoryDictItemFeatureId>ID</TowaryCategoryDictItemFeatureId><TowaryCzySyncExportExtraFields>1</TowaryCzySyncExportExtraFields>" +
                "<ConfigExtraFieldFeatureSyncs><Item><ExtraFieldId>1</ExtraFieldId><FeatureExport>KOLOR</FeatureExport></Item></ConfigExtraFieldFeatureSyncs>"));
            // The attribute value "Czerwony" has id 3, and the good's KOLOR feature is expected to
            // map to that id.
            host.Server.Apilo.AddAttribute(new { name = "Kolor", type = "1", attributeFeatures = new[] { new { id = 3, value = "Czerwony" } } });
            // Product 40 already exists with SKU B, so good B is updated, not created.
            host.Server.Apilo.AddProduct(new { id = 40, sku = "B", name = "stara" });
            var dictionary = BusinessModule.GetInstance(host.Session).Dictionary;
            DictionaryItem parent = dictionary.AddRow(new DictionaryItem { Category = "F.KATEGORIA", Value = "Elektronika" });
            // Telefony is a child of Elektronika in the category dictionary that backs the
            // KATEGORIA feature.
            DictionaryItem child = dictionary.AddRow(new DictionaryItem { Category = "F.KATEGORIA", Value = "Telefony", Parent = parent });
            Towar a = Good(host, "A");
            a.Features["KATEGORIA"] = "Telefony";
            a.Features["KOLOR"] = "Czerwony";
            Good(host, "B", "40");

            var box = Export(host, "A", ExportMode.Towary);

            // The total of 4 fits the two categories and A being added and B being updated.
            Assert.Contains("wszystkich: 4, dodanych: 3, zaktualizowanych: 1, pominiętych: 0, błędów: 0", box.Text);
            var apilo = host.Server.Apilo;
            string parentId = parent.Features.GetString("ID"), childId = child.Features.GetString("ID");
            // Both categories get their new ids in their ID feature, and the child is created
            // under the parent's id.
            Assert.Equal(parentId, (string)apilo.Categories[int.Parse(childId)]["parentId"]);
            // A's new shop id is written back into its ID feature.
            JObject created = apilo.Products[int.Parse(a.Features.GetString("ID"))];
            Assert.Equal("A", (string)created["sku"]);
            Assert.Equal(childId, (string)created["categories"].Single());
            Assert.Equal(3, (int)created["attributes"][0]["values"][0]["id"]);
            // The exported name replaces "stara" on product 40.
            Assert.Equal("B", (string)apilo.Products[40]["name"]);
        }

        [Fact]
        public void QuantitiesAndPricesGoToPridarexB2BForGoodsWithShopId()
        {
            using var host = new TestHost();
            // The B2B fragment is shared by two accounts; only PM also sets the all-warehouses
            // flag.
            string b2b = $"<Type>PridarexB2B</Type><ApiEntryPoint>{host.Url("pridarex")}</ApiEntryPoint><ApiClientId>b2b-client</ApiClientId>" +
                "<ApiClientSecret>b2b-secret</ApiClientSecret><TowaryFeatureIloscExport>ILOSC</TowaryFeatureIloscExport><TowaryDefinicjaCeny>Detal</TowaryDefinicjaCeny>" + Features;
            host.SetAccountsXml("<Name>P</Name>" + b2b, "<Name>PM</Name><TowaryCzyExportWszystkieMagazyny>1</TowaryCzyExportWszystkieMagazyny>" + b2b);
            Towar a = Good(host, "A", "P1");
            // B has no shop id, so quantity and price exports leave it out.
            Good(host, "B");
            a.Ceny[host.DefinicjaCeny("Detal")].Brutto = new DoubleCy(12.3);
            // Stock of 4 in warehouse MAG is what the all-warehouses account sends per warehouse.
            host.Magazyn("MAG").Stany[a.ID] = 4;
            var b2bServer = host.Server.PridarexB2B;

            // Only A counts, because only A has a shop id; its quantity 5 comes from the ILOSC
            // feature.
            Assert.Contains("wszystkich: 1, dodanych: 0, zaktualizowanych: 1", Export(host, "P", ExportMode.Ilosci).Text);
            Assert.Equal(5m, b2bServer.ProductQuantities.Single(q => q.Key == "P1").Value);
            // Without the all-warehouses flag nothing is sent per warehouse.
            Assert.Empty(b2bServer.ProductWarehouseQuantities);
            Export(host, "P", ExportMode.Ceny);
            Assert.Equal(12.3m, b2bServer.ProductPrices.Single(p => p.Key == "P1").Value);
            Export(host, "PM", ExportMode.Ilosci);
            // PM sends A's stock per warehouse, 4 in MAG, keyed by shop id P1.
            Assert.Equal(4m, b2bServer.ProductWarehouseQuantities["P1"]["MAG"]);
        }

        [Fact]
        public void QuantitiesAndPricesGoToApiloInOneRequest()
        {
            using var host = new TestHost();
            // A quantity-only account has no price definition, a price-only account no quantity feature.
            host.SetAccountsXml(Apilo(host, "AQ", "<TowaryFeatureIloscExport>ILOSC</TowaryFeatureIloscExport>"), Apilo(host, "AC", "<TowaryDefinicjaCeny>Detal</TowaryDefinicjaCeny>"));
            // Product 7 starts with quantity 0 and price 1, so both updates are visible.
            host.Server.Apilo.AddProduct(new { id = 7, sku = "A", name = "A", quantity = 0, priceWithTax = 1 });
            Towar a = Good(host, "A", "7");
            a.Ceny[host.DefinicjaCeny("Detal")].Brutto = new DoubleCy(9.99);

            Assert.Contains("wszystkich: 1, dodanych: 0, zaktualizowanych: 1, pominiętych: 0, błędów: 0", Export(host, "AQ", ExportMode.Ilosci).Text);
            Assert.Contains("zaktualizowanych: 1, pominiętych: 0, błędów: 0", Export(host, "AC", ExportMode.Ceny).Text);
            JObject product = host.Server.Apilo.Products[7];
            // The quantity comes from the first account and the price from the second.
            Assert.Equal(5, (double)product["quantity"]);
            Assert.Equal(9.99m, (decimal)product["priceWithTax"]);
        }

        [Fact]
        public void PhotosGoToApiloAsUrls()
        {
            using var host = new TestHost();
            host.SetAccountsXml(Apilo(host, extra: "<TowaryFeaturePhotosUrls>ZDJECIA</TowaryFeaturePhotosUrls>"));
            host.Server.Apilo.AddProduct(new { id = 7, sku = "A", name = "A", quantity = 5 });
            // The photo URLs are stored as XML in the ZDJECIA feature named by
            // TowaryFeaturePhotosUrls.
            Good(host, "A", "7").Features["ZDJECIA"] = "<Zdjecia><Zdjecie><Url>http://img/1.jpg</Url></Zdjecie><Zdjecie><Url>http://img/2.png</Url></Zdjecie></Zdjecia>";

            Assert.Contains("zaktualizowanych: 1, pominiętych: 0, błędów: 0", Export(host, "A", ExportMode.Zdjecia).Text);
            // The URLs are sent in their stored order under the keys ref1 and ref2.
            Assert.Equal(new JObject { ["ref1"] = "http://img/1.jpg", ["ref2"] = "http://img/2.png" }, host.Server.Apilo.Products[7]["images"]);
            Assert.Equal(5, (int)host.Server.Apilo.Products[7]["quantity"]);
        }

        [Fact]
        public void PhotosGoToApiloAsUploadsOncePerAttachment()
        {
            using var host = new TestHost();
            // In Base64 mode, attachments are uploaded and their media ids are kept in ID_ZDJECIA.
            host.SetAccountsXml(Apilo(host, extra: "<TowaryPhotosMode>Base64</TowaryPhotosMode><TowaryPhotosFeatureId>ID_ZDJECIA</TowaryPhotosFeatureId>"));
            host.Server.Apilo.AddProduct(new { id = 7, sku = "A", name = "A" });
            Towar a = Good(host, "A", "7");
            var attachments = BusinessModule.GetInstance(host.Session).Attachments;
            // This attachment already has media id "1", so it is skipped.
            attachments.AddRow(new Attachment { Parent = a, Name = "1.jpg", Data = new byte[] { 1 } }).Features["ID_ZDJECIA"] = "1";
            Attachment nowe = attachments.AddRow(new Attachment { Parent = a, Name = "2.png", Data = new byte[] { 2, 3 } });

            // Of the two attachments, one is skipped and one is uploaded.
            Assert.Contains("wszystkich: 2, dodanych: 1, zaktualizowanych: 0, pominiętych: 1, błędów: 0", Export(host, "A", ExportMode.Zdjecia).Text);
            var file = Assert.Single(host.Server.Apilo.Media.Values);
            Assert.Equal(new byte[] { 2, 3 }, file.Data);
            // The content type matches the ".png" name of the uploaded attachment.
            Assert.Equal("image/png", file.ContentType);
            JToken media = Assert.Single(host.Server.Apilo.Products[7]["media"]);
            // The new media id is written back into the uploaded attachment's ID_ZDJECIA feature.
            Assert.Equal((string)media["id"], nowe.Features.GetString("ID_ZDJECIA"));
        }

        [Theory]
        [InlineData(ExportMode.Towary, false, "A,D")]
        [InlineData(ExportMode.Towary, true, "A,B,D")]
        [InlineData(ExportMode.Ilosci, false, "A")]
        public void ExportTakesShopGoodsMarkedForExportOrAllAndOnlyThoseWithShopIdForQuantities(ExportMode mode, bool all, string expected)
        {
            using var host = new TestHost();
            host.SetAccountsXml(Apilo(host, extra: "<TowaryFeatureIloscExport>ILOSC</TowaryFeatureIloscExport><TowaryCzySyncExportIlosc>1</TowaryCzySyncExportIlosc>"));
            Good(host, "A", "1");
            Good(host, "B", "2", doEksportu: false);
            Good(host, "C", "3", eSklep: false);
            Good(host, "D");
            // The server seeds products with quantity 0, so a quantity of 5 shows which goods were
            // exported.
            foreach (var (id, sku) in new[] { (1, "A"), (2, "B"), (3, "C") })
                host.Server.Apilo.AddProduct(new { id, sku, name = sku, quantity = 0 });

            Export(host, "A", mode, all);

            var exported = host.Server.Apilo.Products.Values.Where(p => (double?)p["quantity"] == 5).Select(p => (string)p["sku"]).OrderBy(s => s);
            Assert.Equal(expected, string.Join(",", exported));
        }

        [Fact]
        public void OnlyChangedGoodsAreThoseOnDocumentsOfTheListedSymbols()
        {
            using var host = new TestHost();
            host.SetAccountsXml(Apilo(host, extra: "<TowaryFeatureIloscExport>ILOSC</TowaryFeatureIloscExport><TowaryCzySyncExportZmienione>1</TowaryCzySyncExportZmienione>" +
                "<TowarySyncExportZmienioneSymbole>FV, PA</TowarySyncExportZmienioneSymbole>"));
            foreach (var (id, sku) in new[] { (1, "A"), (2, "B") })
                host.Server.Apilo.AddProduct(new { id, sku, name = sku, quantity = 0 });
            host.AddDokument("PA", host.AddKontrahent("K1"), (Good(host, "A", "1"), 1));
            // A is on a PA document and B on a ZO document, so only A is exported.
            host.AddDokument("ZO", host.AddKontrahent("K2"), (Good(host, "B", "2"), 1));

            Export(host, "A", ExportMode.Ilosci);

            Assert.Equal("A", (string)host.Server.Apilo.Products.Values.Single(p => (double?)p["quantity"] == 5)["sku"]);
        }

        [Fact]
        public void ShopErrorForOneGoodIsCountedAndTheOthersGoOn()
        {
            using var host = new TestHost();
            host.SetAccountsXml(Apilo(host));
            // B's shop id 999 is unknown to the server, so its update fails, while A and C are
            // still added.
            Towar a = Good(host, "A"), missing = Good(host, "B", "999"), c = Good(host, "C");

            var box = Export(host, "A", ExportMode.Towary);

            // One error turns the summary into a warning.
            Assert.Equal(MessageBoxInformationType.Warning, box.Type);
            Assert.Contains("wszystkich: 3, dodanych: 2, zaktualizowanych: 0, pominiętych: 0, błędów: 1", box.Text);
            Assert.Equal(2, host.Server.Apilo.Products.Count);
            Assert.All(new[] { a, c }, t => Assert.True(host.Server.Apilo.Products.ContainsKey(int.Parse(t.Features.GetString("ID")))));
            // The failed good keeps its shop id unchanged.
            Assert.Equal("999", missing.Features.GetString("ID"));
        }

        [Fact]
        public void GoodsExportToPridarexB2BAnswersNotAvailable()
        {
            using var host = new TestHost();
            // This account has only a name and type, because the export is expected to refuse this
            // type before any setting is read.
            host.SetAccountsXml("<Name>X</Name><Type>PridarexB2B</Type>");

            var box = Export(host, "X", ExportMode.Towary);

            Assert.Equal(MessageBoxInformationType.Error, box.Type);
            Assert.Contains("nie jest dostępna dla typu 'PridarexB2B'", box.Text);
        }
    }
}
