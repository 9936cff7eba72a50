using Soneta.Business.UI;
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Params;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static partial class SyncDokHandlowe
    {
        // PLACEHOLDER: written in the documents issue.
        private static MessageBoxInformation exportOrdersApilo(ConfigAccount configAccount, DokumentHandlowy[] dokumenty) => SyncTools.GetNotAvailableMbox(configAccount);

        private static MessageBoxInformation exportInvoicesApilo(ConfigAccount configAccount, DokumentHandlowy[] dokumenty) => SyncTools.GetNotAvailableMbox(configAccount);

    }
}
