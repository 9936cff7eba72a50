/*
 * Which price goes on a line: the price, the price after discount, or the value.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum RodzajCenyNaPozycji
    {
        [Caption("Cena")]
        Cena,
        [Caption("Cena po rabacie")]
        CenaPoRabacie,
        [Caption("Wartość")]
        Wartosc,
    }
}
