/*
 * Kinds of dictionary data to sync: categories, producers, or a general dictionary.
 */
namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum SyncDictionaryItemsType
    {
        Categories,
        Producers,
        Dictionary
    }
}
