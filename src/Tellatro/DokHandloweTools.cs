using Soneta.Handel;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static class DokHandloweTools
    {
        /// <summary>
        /// The shop status the order is exported with: the one in the document's export status feature,
        /// else the account's default export status, which is then stored in that feature.
        /// </summary>
        public static string GetAndUpdateDefaultOrderStatusId(ConfigAccount configAccount, DokumentHandlowy dokument)
        {
            if (string.IsNullOrEmpty(configAccount.ZoFeatureExportStatus))
            {
                return configAccount.DefaultExportStatusId;
            }
            string statusId = dokument.Features.GetString(configAccount.ZoFeatureExportStatus);
            if (string.IsNullOrEmpty(statusId) && !string.IsNullOrEmpty(configAccount.DefaultExportStatusId))
            {
                statusId = configAccount.DefaultExportStatusId;
                SyncTools.SaveInEditSession(configAccount.Session, s => HandelModule.GetInstance(s).DokHandlowe[dokument.ID].Features[configAccount.ZoFeatureExportStatus] = statusId);
            }
            return statusId;
        }

        /// <summary>The e-mail of the order: the document's e-mail feature, else the contractor's e-mail.</summary>
        public static string GetDokumentEmail(DokumentHandlowy dokument, ConfigAccount configAccount)
        {
            string email = string.IsNullOrEmpty(configAccount.ZoFeatureEmail) ? null : dokument.Features.GetString(configAccount.ZoFeatureEmail);
            return string.IsNullOrEmpty(email) ? dokument.Kontrahent?.EMAIL : email;
        }
    }
}
