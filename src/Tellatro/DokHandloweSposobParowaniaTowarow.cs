/*
 * Selectable product-matching modes (by ID, SKU code or EAN) with display captions and fixed
 * numeric values.
 */
using Soneta.Handel;
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum DokHandloweSposobParowaniaTowarow
    {
        [Caption("Po ID")] ID = 0,
        [Caption("Po kodzie (SKU)")] Sku = 1,
        [Caption("Po EAN")] Ean = 2
    }
}
