/*
 * Fiscalisation choice: skip it, only mark documents as fiscalised, or actually fiscalise them.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum SposobFiskalizacji
    {
        [Caption("Nie fiskalizuj")]
        NieFiskalizuj,

        [Caption("Oznacz jako zafiskalizowane")]
        OznaczJakoZafiskalizowane,

        [Caption("Fiskalizuj")]
        Fiskalizuj,
    }
}
