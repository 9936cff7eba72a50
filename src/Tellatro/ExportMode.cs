/*
 * Export scopes: single parts, or the combinations IlosciCeny and TowaryZdjecia.
 */
namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum ExportMode
    {
        Towary,
        Ilosci,
        Ceny,
        Zdjecia,
        IlosciCeny,
        TowaryZdjecia,
    }
}
