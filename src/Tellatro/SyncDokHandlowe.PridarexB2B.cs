using Soneta.Business.UI;
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Params;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static partial class SyncDokHandlowe
    {
        // PLACEHOLDER: written in the documents issue.
        private static MessageBoxInformation changeOrdersStatusPridarexB2B(ConfigAccount configAccount, DokumentHandlowy[] dokumenty, string statusId, bool isCheckIloscDostepna) => SyncTools.GetNotAvailableMbox(configAccount);

    }
}
