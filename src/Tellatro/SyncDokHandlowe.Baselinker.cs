using Soneta.Business.UI;
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Params;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static partial class SyncDokHandlowe
    {
        // PLACEHOLDER: written in the documents issue.
        private static MessageBoxInformation exportOrdersBaselinker(ConfigAccount configAccount, DokumentHandlowy[] dokumenty) => SyncTools.GetNotAvailableMbox(configAccount);

        private static MessageBoxInformation exportInvoicesBaselinker(ConfigAccount configAccount, DokumentHandlowy[] dokumenty, string baselinkerSerieId) => SyncTools.GetNotAvailableMbox(configAccount);

        private static MessageBoxInformation exportOrdersExtraFieldsBaselinker(ConfigAccount configAccount, DokumentHandlowy[] dokumenty, string extraField1, string extraField2, string adminComments) => SyncTools.GetNotAvailableMbox(configAccount);

    }
}
