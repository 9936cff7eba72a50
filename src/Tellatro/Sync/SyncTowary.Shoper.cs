/*
 * Deactivates the Shoper products, and then the variants (stocks), that no good is linked to.
 * deactivateShoperIds picks the unlinked ids through SyncTowaryHelpers and sends one update per
 * id. Both passes share one counters dictionary, so the result box adds up products and stocks
 * together.
 */
using Soneta.Business.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.InsertUpdate;
using telverio.EcommerceSync.UI.Models.InsertUpdate.Shoper;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Sync
{
    public static partial class SyncTowary
    {
        /// <summary>
        /// Deactivates the shop's products that no good carries in its id feature, then (when the account keeps
        /// variant ids) the variants (stocks) that no good carries in its variant id feature. Linked ones are
        /// counted as skipped.
        /// </summary>
        private static MessageBoxInformation deactivateShoper(ConfigAccount configAccount)
        {
            var counters = SyncTools.NewCounters();

            List<string> productIds = ApiRequestSenderShoper.ProductGetList(configAccount).Select(p => p.product_id).ToList();
            deactivateShoperIds(configAccount, productIds, false, counters);

            // The variant pass runs only when the account names a variant id feature.
            if (!string.IsNullOrEmpty(configAccount.WariantyFeatureId))
            {
                List<string> stockIds = ApiRequestSenderShoper.ProductStockGetList(configAccount, new { extended = 1 }).Select(s => s.stock_id).ToList();
                deactivateShoperIds(configAccount, stockIds, true, counters);
            }

            return SyncTools.GetResultMbox(configAccount, "Dezaktywacja niepowiązanych produktów", counters);
        }

        private static void deactivateShoperIds(ConfigAccount configAccount, List<string> ids, bool wariantMode, Dictionary<SyncCounters, int> counters)
        {
            List<string> toDeactivate = SyncTowaryHelpers.GetProductToDeactivateIds(configAccount, ids, wariantMode);
            // The counts are added rather than assigned because the method runs twice on the same
            // dictionary, e.g. 50 ids with 8 to deactivate add 50 to Total and 42 to Skipped.
            counters[SyncCounters.Total] += ids.Count;
            counters[SyncCounters.Skipped] += ids.Count - toDeactivate.Count;

            foreach (string id in toDeactivate)
            {
                try
                {
                    if (wariantMode)
                    {
                        IInsertUpdate body = DeactivateShoperProductVariant.GetBody(id, configAccount);
                        // The update is addressed by the body's ecommerce_id.
                        ApiRequestSenderShoper.ProductStockUpdate(configAccount, body, body.ecommerce_id);
                    }
                    else
                    {
                        IInsertUpdate body = DeactivateShoperProduct.GetBody(id, configAccount);
                        ApiRequestSenderShoper.ProductUpdate(configAccount, body, body.ecommerce_id);
                    }
                    counters[SyncCounters.Updated]++;
                }
                catch (Exception ex)
                {
                    // One failed id is counted and logged, and the remaining ids are still
                    // processed.
                    counters[SyncCounters.Errors]++;
                    ToolsModel.SaveLog($"Konto '{configAccount.Name}', produkt '{id}': {ex.Message}", null, configAccount.Session, 2, nameof(deactivateShoperIds), ex);
                }
            }
        }
    }
}
