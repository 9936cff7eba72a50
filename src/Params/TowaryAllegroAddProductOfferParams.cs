/*
 * Options for adding an Allegro offer: its status, either a draft (INACTIVE) or ACTIVE, and
 * whether safety information text is set or none is needed.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Params
{
    public enum TowaryAllegroAddProductOfferParamsStatus
    {
        [Caption ("Szkic")]
        INACTIVE,
        [Caption ("Aktywna")]
        ACTIVE
    }

    public enum TowaryAllegroAddProductOfferParamsSafetyInformationType
    {
        [Caption ("produkt zawiera informacje o bezpieczeństwie – ustaw tekst")]
        TEXT,
        [Caption ("produkt nie wymaga informacji o bezpieczeństwie")]
        NO_SAFETY_INFORMATION
    }
}
