/*
 * VAT rule for a delivery line: keep its rate, take the highest rate among the items, or take the
 * item rate only when the rates are equal; values are fixed at 0 to 2.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum PozycjaDostawyObnizStawkeVat
    {
        [Caption("Nie obniżaj")]
        NieObnizaj = 0,
        [Caption("Wybierz najwyższą z pozycji")]
        WybierzNajwyzszaZPozycji = 1,
        [Caption("Wybierz z pozycji gdy równe stawki")]
        WybierzZPozycjiGdyRowneStawki = 2,
    }
}
