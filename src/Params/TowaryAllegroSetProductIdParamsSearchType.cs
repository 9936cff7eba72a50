using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Params
{
    /// <summary>
    /// Rodzaj wyszukiwania produktu Allegro 
    /// </summary>
    public enum TowaryAllegroSetProductIdParamsSearchType
    {
        [Caption("Kod produktu GTIN")]
        Gtin,
        [Caption("Nazwa")]
        Nazwa
    }
}
