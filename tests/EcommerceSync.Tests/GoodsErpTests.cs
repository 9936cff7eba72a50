/*
 * Tests goods jobs that stay inside the ERP: setting and clearing sync flags, clearing shop ids,
 * creating a variant good, and editing OSS VAT rates on a good's page. Most tests set up an Apilo
 * account named "Sklep", add goods through TestHost, and call TowaryWorker methods through the
 * worker helper. The variant test runs the SyncTowaryWarianty dialog end to end and reads the
 * result back in a new session.
 */
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Business.UI;
using Soneta.Towary;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tellatro.Config;
using telverio.EcommerceSync.UI.Models.Tellatro.Sync;
using telverio.EcommerceSync.UI.PageForms;
using telverio.EcommerceSync.UI.Workers;
using Xunit;

namespace EcommerceSync.Tests
{
    /// <summary>Goods jobs done in the ERP only: flags, clearing ids, creating a variant, OSS VAT rates.</summary>
    public class GoodsErpTests
    {
        /// <summary>
        /// The base account is an Apilo account named "Sklep" with goods export on and its feature
        /// names set; each test appends its own settings.
        /// </summary>
        private static (string, string)[] account(params (string, string)[] settings) =>
            new[] { ("Name", "Sklep"), ("Type", "Apilo"), ("IsActive", "1"), ("TowaryCzySyncExport", "1"), ("TowaryFeatureSynchrWarKon", "E-SKLEP"),
                ("TowaryFeatureSynchrWarDost", "DO EKSPORTU"), ("TowaryFeatureIsActive", "AKTYWNY"), ("TowaryFeatureId", "SHOP ID") }.Concat(settings).ToArray();

        /// <summary>
        /// The worker as the host has it after its constructor (which runs the licence check): built without the
        /// constructor, given its accounts, the action's read-only context and the selected goods.
        /// </summary>
        private static TowaryWorker worker(TestHost host, ConfigAccount configAccount, params Towar[] towary)
        {
            var worker = TestHost.AfterConstructor<TowaryWorker>(Context.Empty.Clone(host.Login.CreateSession(true, false)), configAccount);
            // The selected goods are set after construction, because the helper skips the
            // constructor.
            worker.Towary = towary;
            return worker;
        }

        [Fact]
        public void Flag_IsSetAndCleared()
        {
            const string feature = "E-SKLEP";
            using TestHost host = new TestHost();
            host.SetAccounts(account());
            Towar towar = host.AddTowar("KUBEK");
            TowaryWorker w = worker(host, host.LoadAccount("Sklep"), towar);

            // The account is loaded again for each call, so nothing carries over between the two
            // calls through a shared instance.
            w.setBoolFeature(host.LoadAccount("Sklep"), feature, true);
            Assert.True(towar.Features.GetBool(feature));
            w.setBoolFeature(host.LoadAccount("Sklep"), feature, false);
            Assert.False(towar.Features.GetBool(feature));
        }

        [Fact]
        public void DoEksportu_SkipsGoodsWithoutESklep()
        {
            using TestHost host = new TestHost();
            host.SetAccounts(account());
            // Only KUBEK has E-SKLEP set.
            Towar sklep = host.AddTowar("KUBEK", fill: t => t.Features["E-SKLEP"] = true);
            Towar bez = host.AddTowar("TALERZ");

            worker(host, host.LoadAccount("Sklep"), sklep, bez).setBoolFeature(host.LoadAccount("Sklep"), "DO EKSPORTU", true);

            Assert.True(sklep.Features.GetBool("DO EKSPORTU"));
            // The good without E-SKLEP is not given the feature at all, not even as false.
            Assert.False(bez.Features.Contains("DO EKSPORTU"));
        }

        [Theory]
        [InlineData(TowaryPhotosMode.Base64)]
        [InlineData(TowaryPhotosMode.Url)]
        public void ClearIdFeatures_ClearsProductVariantAndPhotoIds(TowaryPhotosMode mode)
        {
            using TestHost host = new TestHost();
            // The photo prefix "foto" and the two modes decide which photo ids are cleared:
            // attachment ids in Base64 mode, URL list ids in Url mode.
            host.SetAccounts(account(("WariantyFeatureId", "WARIANT ID"), ("TowaryPhotosMode", mode.ToString()), ("TowaryPhotosFeatureId", "FOTO ID"),
                ("TowaryPhotosBasePrefixName", "foto"), ("TowaryFeaturePhotosUrls", "ZDJECIA")));
            ConfigAccount ca = host.LoadAccount("Sklep");
            Towar towar = host.AddTowar("KUBEK", fill: t => { t.Features["SHOP ID"] = "101"; t.Features["WARIANT ID"] = "202"; });
            Attachment foto = BusinessModule.GetInstance(host.Session).Attachments.AddRow(new Attachment { Parent = towar, Name = "foto1.jpg" });
            // This attachment's name lacks the "foto" prefix, so its id 66 is expected to survive
            // in both modes.
            Attachment umowa = BusinessModule.GetInstance(host.Session).Attachments.AddRow(new Attachment { Parent = towar, Name = "umowa.pdf" });
            foto.Features["FOTO ID"] = "55";
            umowa.Features["FOTO ID"] = "66";
            // The URL list is stored with id 77 in the ZDJECIA feature, so the test can see
            // whether Url mode clears it.
            ZdjeciaTowaruUrl.SaveToXmlFile(towar, ca, new List<ZdjeciaTowaruUrl> { new() { Url = "http://x/1.jpg", EcommerceId = "77" } }, true);

            worker(host, ca, towar).clearIdFeatures(ca);

            Assert.Equal("", towar.Features.GetString("SHOP ID"));
            Assert.Equal("", towar.Features.GetString("WARIANT ID"));
            ZdjeciaTowaruUrl url = Assert.Single(ZdjeciaTowaruUrl.GetFromXmlFile(towar, ca));
            // In Url mode the URL keeps its address and loses id 77; in Base64 mode the entry is
            // left alone.
            Assert.Equal(("http://x/1.jpg", mode == TowaryPhotosMode.Url ? "" : "77"), (url.Url, url.EcommerceId));
            // The photo attachment loses id 55 only in Base64 mode.
            Assert.Equal(mode == TowaryPhotosMode.Base64 ? "" : "55", foto.Features.GetString("FOTO ID"));
            Assert.Equal("66", umowa.Features.GetString("FOTO ID"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CreateTowarWariantowy_CreatesVariantLinkedToMainGood(bool native)
        {
            using TestHost host = new TestHost();
            // The four config keys enable variants, choose the native link (true) or the
            // feature-based link (false), and name the features the second mode uses.
            host.SetConfig("WariantEnable", "1");
            host.SetConfig("WariantTellatroEnable", native ? "1" : "0");
            host.SetConfig("WariantFeatureWariantowy", "WARIANTOWY");
            host.SetConfig("WariantFeatureGlowny", "GLOWNY");
            host.SetConfig("WariantFeatureKod", "KOD WARIANTU");
            host.SetAccounts(account(("TowaryFeatureSku", "SKU")));
            // The main good's KOD WARIANTU "KOSZ" is the prefix for the variant's code.
            Towar glowny = host.AddTowar("KOSZULA", "Koszula", t => t.Features["KOD WARIANTU"] = "KOSZ");

            // The dialog is opened for the main good with the one account; its parameters are
            // filled in and then accepted.
            var qci = (QueryContextInformation)SyncTowaryWarianty.CreateTowarWariantowy(glowny, new List<ConfigAccount> { host.LoadAccount("Sklep") });
            var args = (CreateTowarWariantowyParams)qci.CreateParams();
            args.WariantKod = "XL";
            args.WariantNazwa = "rozmiar XL";
            args.WariantSku = "KOSZ-XL";
            var mbox = (MessageBoxInformation)qci.Accept(args);

            Assert.Equal(MessageBoxInformationType.Information, mbox.Type);
            // A new session reads what the dialog saved, not the objects in the dialog's session.
            TowaryModule tm = TowaryModule.GetInstance(host.Login.CreateSession(true, false));
            // The code is the main good's variant code, a slash and the variant code: "KOSZ" and
            // "XL" give "KOSZ/XL"; the name is "Koszula" plus " rozmiar XL".
            Towar wariant = tm.Towary.WgKodu["KOSZ/XL"];
            Assert.Equal(("Koszula rozmiar XL", "KOSZ-XL"), (wariant.Nazwa, wariant.Features.GetString("SKU")));
            if (native)
            {
                // In native mode the variant is linked to the main good through WariantyTowaru,
                // and the main good is marked Wariantowy.
                Assert.Same(glowny, Assert.Single(tm.WariantyTowaru.WgWariant[wariant]).Towar);
                Assert.True(glowny.Wariantowy);
            }
            else
            {
                // In feature mode the variant gets WARIANTOWY true, GLOWNY false and the main
                // good's variant code, while the main good gets GLOWNY true.
                Assert.Equal((true, false, "KOSZ"), (wariant.Features.GetBool("WARIANTOWY"), wariant.Features.GetBool("GLOWNY"), wariant.Features.GetString("KOD WARIANTU")));
                Assert.True(glowny.Features.GetBool("GLOWNY"));
            }
        }

        [Fact]
        public void StawkiVatOssPage_EditsTheRatesAndSavesThemInTheGoodsFeature()
        {
            using TestHost host = new TestHost();
            // OSS rates are kept as XML in the good's OSS feature.
            host.SetConfig("OssFeature", "OSS");
            Towar towar = host.AddTowar("KUBEK");
            // This session is editable, because the page's changes must be saved.
            Session session = host.Login.CreateSession(false, false);
            Context cx = Context.Empty.Clone(session);
            var page = TestHost.AfterConstructor<TowarEcommerceStawkiVatOss>(cx);
            // The page works on the good as seen in its own session.
            page.Towar = TowaryModule.GetInstance(session).Towary[towar.ID];
            ViewInfo view = page.StawkiVatOssViewInfo;

            Assert.Empty((StawkaVatOss[])view.Open(cx));
            var de = (StawkaVatOss)view.OnAction(cx, ActionEventArgs.Actions.New, null);
            (de.KrajKod, de.StawkaOss) = ("DE", 19m);
            // A second new row is added and then deleted, so only the DE row may be saved.
            var cz = (StawkaVatOss)view.OnAction(cx, ActionEventArgs.Actions.New, de);
            view.OnAction(cx, ActionEventArgs.Actions.Delete, cz);
            // OnCommitting writes the rows into the feature, and session.Save stores them.
            page.OnCommitting(cx);
            session.Save();

            var read = StawkaVatOss.GetFromXmlFeature(towar).Select(s => (s.StawkaZrodlowaKod, s.KrajKod, s.StawkaOss));
            // The saved row's source rate code is the good's own VAT definition code.
            Assert.Equal(new[] { (towar.DefinicjaStawki.Kod, "DE", 19m) }, read);
        }
    }
}
