using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Params
{
    /// <summary>
    /// Rodzaj wyszukiwania produktu Allegro 
    /// </summary>
    public enum TowaryAllegroSetProductIdParamsSearchType
    {
        /// <summary>
        /// Whether to look up the Allegro product by GTIN or by name.
        /// </summary>
        [Caption("Kod produktu GTIN")]
        Gtin,
        [Caption("Nazwa")]
        Nazwa
    }
}
