/*
 * Edits a product's list of OSS VAT rate entries on a form page, keeping the working list in a
 * Context under the type List<StawkaVatOss>. When the view initialises, the list is loaded from
 * the product's XML feature unless the context already holds one. Grid actions add or remove
 * entries in that same list. On commit, the list found in the form's Context is written back to
 * the product's XML feature.
 */
using telverio.EcommerceSync.UI.Models.Tellatro.Config;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Towary;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.PageForms
{
    public class TowarEcommerceStawkiVatOss : ContextBase, ICommittable
    {
        public TowarEcommerceStawkiVatOss(Context cx) : base(cx)
        {
            // Runs the licence check as soon as the form object is built, before the view or
            // commit code runs.
            _licence.LicenceChecker.CheckByAccountTypes(cx, null);
        }

        [Context]
        public Towar Towar { get; set; }

        public bool IsVisible()
        {
            // The page is shown only when the configuration read for this session reports OSS as
            // enabled.
            return Models.Tools.TellatroConfig.GetIsOss(Session);
        }
        
        public object OnCommitted(Context cx)
        {
            return null;
        }

        public object OnCommitting(Context cx)
        {
            // Saves the context's list into the product's XML feature while the transaction is
            // committing.
            StawkaVatOss.SaveToXmlFeature(Towar, StawkiVatOssSectionCx(Context));

            return null;
        }

        #region  ViewInfo

        private ViewInfo cacheViewInfoStawkiVatOss = null;

        public ViewInfo StawkiVatOssViewInfo { get { return CreateViewInfoStawkiVatOss(); } }

        private ViewInfo CreateViewInfoStawkiVatOss()
        {
            // The ViewInfo is built once per form instance, so its event handlers are attached
            // only once.
            if (cacheViewInfoStawkiVatOss == null)
            {
                cacheViewInfoStawkiVatOss = new ViewInfo();
                cacheViewInfoStawkiVatOss.InitContext += new ContextEventHandler(ViewInfoStawkiVatOss_InitContext);
                cacheViewInfoStawkiVatOss.CreateView += new CreateViewEventHandler(ViewInfoStawkiVatOss_CreateView);
                cacheViewInfoStawkiVatOss.Action += new System.EventHandler<ActionEventArgs>(ViewInfoStawkiVatOss_Action);

                cacheViewInfoStawkiVatOss.NewRows = new NewRowAttribute[] {
                new NewRowAttribute("Stawka VAT OSS", typeof(StawkaVatOss)),
                };
            }

            return cacheViewInfoStawkiVatOss;
        }

        private void ViewInfoStawkiVatOss_InitContext(object sender, ContextEventArgs args)
        {
            // Loads from the product only when the context has no list yet, so edits already in
            // the context are kept.
            if (StawkiVatOssSectionCx(args.Context) == null)
            {
                args.Context.Set(createListStawkiVatOss(args.Context.Session));
            }
        }

        private void ViewInfoStawkiVatOss_CreateView(object sender, CreateViewEventArgs args)
        {
            // ToArray hands the grid a copy, so later Add or Remove calls change the list but not
            // this array.
            args.DataSource = StawkiVatOssSectionCx(args.Context).ToArray();
        }

        private void ViewInfoStawkiVatOss_Action(object sender, ActionEventArgs args)
        {
            var listStawkiVatOss = StawkiVatOssSectionCx(args.Context);

            if (args.Action == ActionEventArgs.Actions.Delete)
            {
                listStawkiVatOss.Remove((StawkaVatOss)args.FocusedData);
                args.Context.Set(listStawkiVatOss);
            }
            else if (args.Action == ActionEventArgs.Actions.New)
            {
                // The new entry's source rate code is taken from the product's current VAT rate
                // definition.
                var stawkaVatOss = new StawkaVatOss(args.Context.Session, true)
                {
                    StawkaZrodlowaKod = Towar.DefinicjaStawki.Kod
                };

                listStawkiVatOss.Add(stawkaVatOss);

                // Focuses the newly added row in the grid.
                args.FocusedData = stawkaVatOss;
            }
        }

        #endregion

        #region Cx

        /// <summary>
        /// Returns null when the context holds no list of this type.
        /// </summary>
        public List<StawkaVatOss> StawkiVatOssSectionCx(Context cx)
        {
            if (cx.Contains(typeof(List<StawkaVatOss>)))
            {
                return (List<StawkaVatOss>)cx[typeof(List<StawkaVatOss>)];
            }
            else
            {
                return null;
            }
        }

        #endregion

        
        #region Funkcje pomocnicze

        private List<StawkaVatOss> createListStawkiVatOss(Session session)
        {
            return StawkaVatOss.GetFromXmlFeature(Towar);
        }

        #endregion
    }
}
