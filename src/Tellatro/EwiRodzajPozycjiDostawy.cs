/*
 * Kind of delivery line item: Towar = 0 or Uslugi = 1, both set explicitly.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum EwiRodzajPozycjiDostawy
    {
        [Caption("Towar")]
        Towar = 0,
        [Caption("Usługi")]
        Uslugi = 1,
    }
}
