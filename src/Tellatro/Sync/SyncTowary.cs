using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Towary;
using telverio.EcommerceSync.UI.Models.Params;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Sync
{
    /// <summary>
    /// Goods sync started from the goods list: export of goods, quantities, prices and photos, import, and
    /// deactivation of shop products. Each platform's part is in its own file. Errors go to the log directory of
    /// the add-on's settings (ToolsModel.SaveLog), the one that the workers pass as logsDir.
    /// </summary>
    public static partial class SyncTowary
    {
        public static MessageBoxInformation Export(Session session, ConfigAccount configAccount, ExportMode exportMode, bool withoutExportFeatureCheck, string logsDir)
        {
            configAccount.Session = session;
            switch (configAccount.Type)
            {
                case EcommerceType.Apilo:
                    return exportApilo(configAccount, exportMode, withoutExportFeatureCheck);
                case EcommerceType.PridarexB2B when exportMode is ExportMode.Ilosci or ExportMode.Ceny:
                    return exportPridarexB2B(configAccount, exportMode, withoutExportFeatureCheck);
                default:
                    return SyncTools.GetNotAvailableMbox(configAccount);
            }
        }

        /// <summary>Imports goods; for ImportType.Selected only the products of the selected goods (towary).</summary>
        public static MessageBoxInformation Import(Session session, ConfigAccount configAccount, ImportType importType, string productId, bool insertMode, string logsDir, Towar[] towary = null)
        {
            configAccount.Session = session;
            return configAccount.Type == EcommerceType.Sellasist
                ? importSellasist(configAccount, importType, productId, insertMode, towary)
                : SyncTools.GetNotAvailableMbox(configAccount);
        }

        public static MessageBoxInformation Deactivate(Session session, ConfigAccount configAccount, string logsDir)
        {
            configAccount.Session = session;
            return configAccount.Type == EcommerceType.Shoper
                ? deactivateShoper(configAccount)
                : SyncTools.GetNotAvailableMbox(configAccount);
        }
    }
}
