using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Exceptions;
using telverio.EcommerceSync.UI.Models.Tools;
using System;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// The loop shared by the document exports of all platforms.
    /// </summary>
    public static partial class SyncDokHandlowe
    {
        /// <summary>
        /// Sends each document with send, which returns the shop's id for it; the id is stored in the
        /// document's feature featureName. A document whose feature already holds an id is not sent again,
        /// and one that the body refuses (ExceptionWithoutStack) is skipped; any other error is logged and
        /// counted, and the loop goes on.
        /// </summary>
        private static MessageBoxInformation exportDokumenty(ConfigAccount configAccount, DokumentHandlowy[] dokumenty, string operation, string featureName, Func<DokumentHandlowy, string> send)
        {
            Dictionary<SyncCounters, int> counters = SyncTools.NewCounters();
            foreach (DokumentHandlowy dokument in dokumenty ?? new DokumentHandlowy[0])
            {
                counters[SyncCounters.Total]++;
                try
                {
                    if (!string.IsNullOrEmpty(dokument.Features.GetString(featureName)))
                    {
                        counters[SyncCounters.Skipped]++;
                        continue;
                    }

                    string ecommerceId = send(dokument);
                    SyncTools.SaveInEditSession(configAccount.Session, s => HandelModule.GetInstance(s).DokHandlowe[dokument.ID].Features[featureName] = ecommerceId);
                    counters[SyncCounters.Added]++;
                }
                catch (ExceptionWithoutStack ex)
                {
                    ToolsModel.SaveLog(ex.Message, null, dokument.Session, 2, operation, null);
                    counters[SyncCounters.Skipped]++;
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
