/*
 * Register kinds for series document symbols: Kraj, Ue, PozaUe and Oss.
 */
namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum ConfigSerieDocumentSymbolEwidencjaType
    {
        Kraj,
        Ue,
        PozaUe,
        Oss
    }
}
