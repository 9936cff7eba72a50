using Soneta.Business.UI;
using telverio.EcommerceSync.UI.Models.Params;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Sync
{
    public static partial class SyncTowary
    {
        // PLACEHOLDER: written in the goods issue.
        private static MessageBoxInformation deactivateShoper(ConfigAccount configAccount, string logsDir)
        {
            return SyncTools.GetNotAvailableMbox(configAccount);
        }
    }
}
