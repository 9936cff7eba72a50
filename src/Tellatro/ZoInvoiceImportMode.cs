/*
 * Invoice filter for import: all, only with FV, or only without FV, pinned to 0, 1 and 2.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum ZoInvoiceImportMode
    {
        [Caption("Wszystkie")]
        Wszystkie = 0,
        [Caption("Tylko z FV")]
        TylkoFv = 1,
        [Caption("Tylko bez FV")]
        TylkoBezFv = 2
    }
}
