/*
 * Import scope: all items, only active ones, only those missing in telverio, a single one, or the
 * selected ones.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Params
{
    public enum ImportType
    {
        [Caption("Wszystkie")]
        All,
        [Caption("Tylko aktywne")]
        OnlyActive,
        [Caption("Tylko brakujące w telverio")]
        OnlyNotExists,
        [Caption("Jeden")]
        One,
        [Caption("Zaznaczone")]
        Selected
    }
}
