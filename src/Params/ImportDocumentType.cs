/*
 * Document import scope: everything from a chosen date, a single one, or one by order ID.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Params
{
    public enum ImportDocumentType
    {
        [Caption("Od wybranej daty")]
        All,
        [Caption("Jeden")]
        One,
        [Caption("Jeden (ID zamówień)")]
        OneByZo
    }
}
