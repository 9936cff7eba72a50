using Soneta.Business.UI;
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.InsertUpdate.Baselinker;
using telverio.EcommerceSync.UI.Models.Tools;
using System;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static partial class SyncDokHandlowe
    {
        /// <summary>
        /// Adds each order to Baselinker (addOrder); the new order id goes into DokHandloweFeatureId.
        /// </summary>
        private static MessageBoxInformation exportOrdersBaselinker(ConfigAccount configAccount, DokumentHandlowy[] dokumenty)
        {
            return exportDokumenty(configAccount, dokumenty, "Eksport zamówień", configAccount.DokHandloweFeatureId,
                dokument => ApiRequestSenderBaselinker.OrderAdd(configAccount, InsertBaselinkerOrder.GetByDokument(dokument, configAccount)));
        }

        /// <summary>
        /// Issues the invoice of each document's Baselinker order (addInvoice) in the chosen or recognised
        /// series; the invoice id goes into ZoEksportFvFeatureId.
        /// </summary>
        private static MessageBoxInformation exportInvoicesBaselinker(ConfigAccount configAccount, DokumentHandlowy[] dokumenty, string baselinkerSerieId)
        {
            return exportDokumenty(configAccount, dokumenty, "Eksport faktur", configAccount.ZoEksportFvFeatureId,
                dokument => ApiRequestSenderBaselinker.InvoiceAdd(configAccount, InsertBaselinkerInvoice.GetByDokument(dokument, configAccount, baselinkerSerieId)));
        }

        /// <summary>
        /// Sets the given extra fields and admin comments (setOrderFields) on the Baselinker order of each
        /// document; a document without the order id is skipped.
        /// </summary>
        private static MessageBoxInformation exportOrdersExtraFieldsBaselinker(ConfigAccount configAccount, DokumentHandlowy[] dokumenty, string extraField1, string extraField2, string adminComments)
        {
            const string operation = "Eksport pól dodatkowych zamówień";
            Dictionary<SyncCounters, int> counters = SyncTools.NewCounters();
            foreach (DokumentHandlowy dokument in dokumenty ?? new DokumentHandlowy[0])
            {
                counters[SyncCounters.Total]++;
                try
                {
                    string orderId = dokument.Features.GetString(configAccount.DokHandloweFeatureId);
                    if (string.IsNullOrEmpty(orderId))
                    {
                        counters[SyncCounters.Skipped]++;
                        continue;
                    }

                    ApiRequestSenderBaselinker.OrderFieldsSet(configAccount,
                        UpdateBaselinkerOrderExtraFields.GetByCustomExtraFields(dokument, orderId, extraField1, extraField2, adminComments));
                    counters[SyncCounters.Updated]++;
                }
                catch (Exception ex)
                {
                    ToolsModel.SaveLog($"Dokument '{dokument}'", null, dokument.Session, 2, operation, ex);
                    counters[SyncCounters.Errors]++;
                }
            }

            return SyncTools.GetResultMbox(configAccount, operation, counters);
        }
    }
}
