/*
 * Prepares a new variant of a product taken from the context. The base code comes from a
 * configured feature and the base name from the product. Setting the variant code or name rebuilds
 * the matching preview, and each preview starts as the base value.
 */
using telverio.EcommerceSync.UI.Models.Tools;
using Soneta.Business;
using Soneta.Towary;

namespace telverio.EcommerceSync.UI.Models.Params
{
    public class CreateTowarWariantowyParams : ContextBase
    {
        public CreateTowarWariantowyParams(Context cx) : base(cx)
        {
            // The context must hold a Towar, because the next lines read its session, features and
            // name.
            towar = (Towar)cx[typeof(Towar)];

            string wariantFeatureSymbol = TellatroConfig.GetWariantFeatureKod(towar.Session);
            // The base variant code is read from the feature whose code TellatroConfig configures for
            // the session.
            ProduktGlownyWariantKod = this.towar.Features.GetString(wariantFeatureSymbol);
            PodgladKod = ProduktGlownyWariantKod;

            ProduktGlownyNazwa = towar.Nazwa;
            PodgladNazwa = ProduktGlownyNazwa;
        }

        private Towar towar { get; set; }
        public string ProduktGlownyWariantKod { get; set; }
        public string ProduktGlownyNazwa { get; set; }

        private string _wariantKod { get; set; }
        public string WariantKod
        {
            get => _wariantKod;
            set {
                _wariantKod = value;
                // Base code "ABC" and variant "RED" give "ABC/RED"; an empty or null variant still
                // leaves "ABC/" in the preview.
                PodgladKod = ProduktGlownyWariantKod + "/" + _wariantKod;
                OnChanged();
            }
        }

        private string _wariantNazwa;
        public string WariantNazwa
        {
            get => _wariantNazwa;
            set
            {
                _wariantNazwa = value;
                // Built from the product's own Nazwa, a space and the variant name, so "Mug" and
                // "red" give "Mug red".
                PodgladNazwa = towar.Nazwa + " " + _wariantNazwa;
                OnChanged();
            }
        }

        private string _wariantSku;
        public string WariantSku
        {
            get => _wariantSku;
            set
            {
                _wariantSku = value;
                OnChanged();
            }
        }

        public string PodgladKod { get; set; }
        public string PodgladNazwa { get; set; }
    }
}
