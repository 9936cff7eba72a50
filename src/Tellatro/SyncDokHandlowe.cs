/*
 * Entry points for the sales documents sync that pick the platform's method by the account's type.
 * Each one returns a result box, and any type without an implementation gets the not-available
 * error box instead of an exception.
 */
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Params;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Sales documents sync started from the documents list (and the web API): import of orders, invoices
    /// and receipts, export of orders and invoices, order statuses and extra fields. Each platform's part
    /// is in its own file.
    /// </summary>
    public static partial class SyncDokHandlowe
    {
        /// <summary>Imports orders; the last two arguments are not used by the platforms served here.</summary>
        public static MessageBoxInformation ImportOrders(Session session, ConfigAccount configAccount, ImportDocumentType importDocumentType, string documentId, string logsDir, bool isSilent)
        {
            // Set first because the platform methods read configAccount.Session for queries, edit
            // sessions and logs.
            configAccount.Session = session;
            // Only Sellasist accounts import orders; any other type gets the not-available box.
            return configAccount.Type == EcommerceType.Sellasist
                ? importOrdersSellasist(configAccount, importDocumentType, documentId)
                : SyncTools.GetNotAvailableMbox(configAccount);
        }

        /// <summary>
        /// Imports invoices and receipts; only Sellasist accounts are served, other types get the
        /// not-available box.
        /// </summary>
        public static MessageBoxInformation ImportInvoices(Session session, ConfigAccount configAccount, ImportDocumentType importDocumentType, string documentId, string logsDir, bool isSilent)
        {
            configAccount.Session = session;
            return configAccount.Type == EcommerceType.Sellasist
                ? importInvoicesSellasist(configAccount, importDocumentType, documentId)
                : SyncTools.GetNotAvailableMbox(configAccount);
        }

        /// <summary>
        /// Exports the given documents as orders; only Baselinker and Apilo are served.
        /// </summary>
        public static MessageBoxInformation ExportOrders(Session session, ConfigAccount configAccount, bool isOnlySelectedMode, DokumentHandlowy[] dokumenty)
        {
            configAccount.Session = session;
            switch (configAccount.Type)
            {
                case EcommerceType.Baselinker:
                    return exportOrdersBaselinker(configAccount, dokumenty);
                case EcommerceType.Apilo:
                    return exportOrdersApilo(configAccount, dokumenty);
                default:
                    return SyncTools.GetNotAvailableMbox(configAccount);
            }
        }

        /// <summary>
        /// Exports the given documents as invoices; the series id reaches only the Baselinker
        /// export.
        /// </summary>
        public static MessageBoxInformation ExportInvoices(Session session, ConfigAccount configAccount, bool isOnlySelectedMode, DokumentHandlowy[] dokumenty, string baselinkerSerieId = null)
        {
            configAccount.Session = session;
            switch (configAccount.Type)
            {
                case EcommerceType.Baselinker:
                    return exportInvoicesBaselinker(configAccount, dokumenty, baselinkerSerieId);
                case EcommerceType.Apilo:
                    return exportInvoicesApilo(configAccount, dokumenty);
                default:
                    return SyncTools.GetNotAvailableMbox(configAccount);
            }
        }

        /// <summary>
        /// Sets the shop status of the documents' orders; only PridarexB2B accounts are served.
        /// </summary>
        public static MessageBoxInformation ChangeOrdersStatus(Session session, ConfigAccount configAccount, DokumentHandlowy[] dokumenty, string statusId, bool isCheckIloscDostepna)
        {
            configAccount.Session = session;
            return configAccount.Type == EcommerceType.PridarexB2B
                ? changeOrdersStatusPridarexB2B(configAccount, dokumenty, statusId, isCheckIloscDostepna)
                : SyncTools.GetNotAvailableMbox(configAccount);
        }

        /// <summary>
        /// Sends extra fields and admin comments of orders; only Baselinker accounts are served.
        /// </summary>
        public static MessageBoxInformation ExportOrdersExtraFields(ConfigAccount configAccount, DokumentHandlowy[] dokumenty, string extraField1, string extraField2, string adminComments)
        {
            return configAccount.Type == EcommerceType.Baselinker
                ? exportOrdersExtraFieldsBaselinker(configAccount, dokumenty, extraField1, extraField2, adminComments)
                : SyncTools.GetNotAvailableMbox(configAccount);
        }
    }
}
