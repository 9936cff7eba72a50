/*
 * Product matching key: ID, SKU, EAN, SKU against the product code, ID with EAN as a fallback, or
 * EAN against own codes.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum SposobParowaniaTowarow
    {
        [Caption("Po ID")]
        ID,
        [Caption("Po SKU")]
        Sku,
        [Caption("Po EAN")]
        Ean,
        [Caption("Po SKU > Kod towaru")]
        SkuKod,
        [Caption("Po ID, potem po EAN")]
        IdEan,
        [Caption("Po EAN > Kody własne")]
        EanKodyWlasne,
    }
}
