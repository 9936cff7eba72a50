using Soneta.Business;
using Soneta.Handel;
using System.Linq;
using telverio.EcommerceSync.UI.Models.Tools;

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

        /// <summary>
        /// The account's document of one of the symbols whose shop id feature is id; an empty id names none. A
        /// document tagged with another account is not the account's, an untagged one is.
        /// </summary>
        public static DokumentHandlowy FindByEcommerceId(Session session, ConfigAccount configAccount, string[] symbole, string id)
        {
            string featureType = TellatroConfig.GetDokFeatureAccountType(session);
            string featureName = TellatroConfig.GetDokFeatureAccountName(session);
            RowCondition rc = new FieldCondition.In("Definicja.Symbol", symbole) & new FieldCondition.Equal("Features." + configAccount.DokHandloweFeatureId, id);
            return HandelModule.GetInstance(session).DokHandlowe.WgDaty[rc]
                .FirstOrDefault(d => !string.IsNullOrEmpty(id) && isFromAccount(d, featureType, configAccount.Type.ToString()) && isFromAccount(d, featureName, configAccount.Name));
        }

        private static bool isFromAccount(DokumentHandlowy dokument, string featureName, string value)
        {
            return string.IsNullOrEmpty(featureName) || string.IsNullOrEmpty(dokument.Features.GetString(featureName)) || dokument.Features.GetString(featureName) == value;
        }

        /// <summary>The e-mail of the order: the document's e-mail feature, else the contractor's e-mail.</summary>
        public static string GetDokumentEmail(DokumentHandlowy dokument, ConfigAccount configAccount)
        {
            string email = string.IsNullOrEmpty(configAccount.ZoFeatureEmail) ? null : dokument.Features.GetString(configAccount.ZoFeatureEmail);
            return string.IsNullOrEmpty(email) ? dokument.Kontrahent?.EMAIL : email;
        }
    }
}
