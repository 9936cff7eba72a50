/*
 * Exports contractors' individual price lists to the shop, currently only for PridarexB2B
 * accounts. Each contractor is sent on its own, its failure is logged and counted, and the
 * counters end in one summary box.
 */
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.CRM;
using System;
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.InsertUpdate.PridarexB2B;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>Contractors sync started from the contractors list: export of their individual price lists.</summary>
    public static class SyncKontrahenci
    {
        public static MessageBoxInformation Export(Kontrahent[] kontrahenci, Session session, ConfigAccount configAccount)
        {
            // Set first because the export and its logging read configAccount.Session.
            configAccount.Session = session;
            return configAccount.Type == EcommerceType.PridarexB2B
                ? exportPridarexB2B(kontrahenci, configAccount)
                : SyncTools.GetNotAvailableMbox(configAccount);
        }

        /// <summary>One request per contractor: its individual prices and group discounts replace those in the shop.</summary>
        private static MessageBoxInformation exportPridarexB2B(Kontrahent[] kontrahenci, ConfigAccount configAccount)
        {
            var counters = SyncTools.NewCounters();

            // A null array is treated as empty, giving a summary with all counts at zero.
            foreach (Kontrahent kontrahent in kontrahenci ?? Array.Empty<Kontrahent>())
            {
                counters[SyncCounters.Total]++;
                try
                {
                    // The request body is built from the contractor's prices and the account's
                    // settings and then cast to the PridarexB2B update type.
                    var body = (UpdatePridarexB2BCustomerProductPrices)UpdatePridarexB2BCustomerProductPrices.GetByKontrahent(kontrahent, configAccount);
                    ApiRequestSenderPridarexB2B.CustomerProductPricesUpdate(configAccount, body);
                    // Counted as updated, since the shop's prices for this contractor are
                    // replaced, not added.
                    counters[SyncCounters.Updated]++;
                }
                catch (Exception ex)
                {
                    counters[SyncCounters.Errors]++;
                    // Logged under the operation name "Export"; the loop then goes on with the
                    // next contractor.
                    ToolsModel.SaveLog($"Błąd eksportu cennika indywidualnego kontrahenta '{kontrahent}'.", null, configAccount.Session, 2, nameof(Export), ex);
                }
            }

            return SyncTools.GetResultMbox(configAccount, "Eksport cenników indywidualnych", counters);
        }
    }
}
