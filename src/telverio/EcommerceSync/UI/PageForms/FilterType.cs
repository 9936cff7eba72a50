/*
 * Page filter for records: all of them, those missing in e-commerce, those missing in telverio,
 * paired ones, or those with duplicated IDs.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.PageForms
{
    public enum FilterType
    {
        [Caption("Wszystkie")]
        Wszystkie,
        [Caption("Brak w e-commerce")]
        BrakEcommerce,
        [Caption("Brak w telverio")]
        BrakTellatro,
        [Caption("Poparowane")]
        Poparowane,
        [Caption("Powielone ID")]
        PowieloneId,
    }
}
