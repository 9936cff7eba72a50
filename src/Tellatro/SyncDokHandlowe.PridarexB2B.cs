using Soneta.Business.UI;
using Soneta.Handel;
using Soneta.Towary;
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static partial class SyncDokHandlowe
    {
        /// <summary>
        /// Gives each document's shop order (DokHandloweFeatureId) the status statusId, one order per
        /// request. A document without the shop id is skipped, and with isCheckIloscDostepna so is an
        /// order whose goods are not available in the ordered quantity.
        /// </summary>
        private static MessageBoxInformation changeOrdersStatusPridarexB2B(ConfigAccount configAccount, DokumentHandlowy[] dokumenty, string statusId, bool isCheckIloscDostepna)
        {
            const string operation = "Zmiana statusu zamówień";
            Dictionary<SyncCounters, int> counters = SyncTools.NewCounters();
            foreach (DokumentHandlowy dokument in dokumenty ?? new DokumentHandlowy[0])
            {
                counters[SyncCounters.Total]++;
                try
                {
                    string orderId = dokument.Features.GetString(configAccount.DokHandloweFeatureId);
                    if (string.IsNullOrEmpty(orderId) || (isCheckIloscDostepna && !isIloscDostepna(configAccount, dokument)))
                    {
                        counters[SyncCounters.Skipped]++;
                        continue;
                    }

                    ApiRequestSenderPridarexB2B.OrderStatusSet(configAccount, new[] { orderId }, statusId);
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

        /// <summary>
        /// True when every good of the order (services left aside) has an available quantity, kept in
        /// the feature TowaryFeatureIloscDostepna, of at least its quantity ordered on all lines.
        /// </summary>
        private static bool isIloscDostepna(ConfigAccount configAccount, DokumentHandlowy dokument)
        {
            return dokument.Pozycje
                .Where(p => p.Towar.Typ != TypTowaru.Usługa)
                .GroupBy(p => p.Towar)
                .All(g => g.Key.Features.GetDouble(configAccount.TowaryFeatureIloscDostepna) >= g.Sum(p => p.Ilosc.Value));
        }
    }
}
