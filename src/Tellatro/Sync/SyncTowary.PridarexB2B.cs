using Soneta.Business.UI;
using telverio.EcommerceSync.UI.Models.Params;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Sync
{
    public static partial class SyncTowary
    {
        // PLACEHOLDER: written in the goods issue.
        private static MessageBoxInformation exportPridarexB2B(ConfigAccount configAccount, ExportMode exportMode, bool withoutExportFeatureCheck, string logsDir)
        {
            return SyncTools.GetNotAvailableMbox(configAccount);
        }
    }
}
