/*
 * Product features a worker can set: SynchrWarKon, SynchrWarDost and IsActive.
 */
namespace telverio.EcommerceSync.UI.Workers
{
    public enum TowaryWorkerSetFeature
    {
        SynchrWarKon,
        SynchrWarDost,
        IsActive,
    }
}
