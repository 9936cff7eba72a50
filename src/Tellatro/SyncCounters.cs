/*
 * Counter slots for a sync run: total, added, updated, skipped and errors.
 */
namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum SyncCounters
    {
        Total,
        Added,
        Updated,
        Skipped,
        Errors,
    }
}
