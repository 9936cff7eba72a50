/*
 * Price basis for products: gross (Brutto) or net (Netto).
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum TowaryRodzajCeny
    {
        [Caption("Brutto")]
        Brutto,

        [Caption("Netto")]
        Netto
    }
}
