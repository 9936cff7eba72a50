/*
 * Imports nothing; it sends the stock quantities or the prices of the goods chosen by
 * SyncTowaryHelpers.GetTowaryOrWariantyFromTellatro to PridarexB2B as one mass-update body, then
 * reports the counters through SyncTools.GetResultMbox. Export routes here only for the Ilosci and
 * Ceny modes.
 */
using Soneta.Business.UI;
using Soneta.Towary;
using System;
using System.Collections.Generic;
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.InsertUpdate.PridarexB2B;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Sync
{
    public static partial class SyncTowary
    {
        /// <summary>
        /// Quantities (Ilosci) or prices (Ceny) of the goods that have a shop id, sent in one request; a failed
        /// request counts every good as an error.
        /// </summary>
        private static MessageBoxInformation exportPridarexB2B(ConfigAccount configAccount, ExportMode exportMode, bool withoutExportFeatureCheck)
        {
            Dictionary<SyncCounters, int> counters = SyncTools.NewCounters();
            List<Towar> towary = SyncTowaryHelpers.GetTowaryOrWariantyFromTellatro(configAccount, exportMode, withoutExportFeatureCheck, false, configAccount.TowaryCzySyncExportZmienione);
            // Total is fixed from the list before any request, so both outcomes below report
            // against this one number.
            counters[SyncCounters.Total] = towary.Count;

            // With no goods no request is sent, and the result box shows an empty run.
            if (towary.Count > 0)
            {
                try
                {
                    if (exportMode == ExportMode.Ilosci)
                    {
                        ApiRequestSenderPridarexB2B.ProductsQuantitiesUpdate(configAccount, UpdatePridarexB2BMassiveProductQuantity.GetByTowary(towary, configAccount));
                    }
                    else
                    {
                        ApiRequestSenderPridarexB2B.ProductsPricesUpdate(configAccount, UpdatePridarexB2BMassiveProductPrice.GetByTowary(towary, configAccount));
                    }
                    // The outcome is all or nothing: Updated becomes the whole count only after
                    // the call returns, e.g. 40 goods give Updated 40.
                    counters[SyncCounters.Updated] = towary.Count;
                }
                catch (Exception ex)
                {
                    // A failed mass request marks every good as an error, e.g. 40 goods give
                    // Errors 40, and Updated is left untouched.
                    counters[SyncCounters.Errors] = towary.Count;
                    ToolsModel.SaveLog($"Błąd eksportu ({exportMode}) do konta '{configAccount.Name}': {ex.Message}", null, configAccount.Session, 2, nameof(exportPridarexB2B), ex);
                }
            }

            // The title follows the same split as the request: any mode other than Ilosci is
            // reported as a price export.
            return SyncTools.GetResultMbox(configAccount, exportMode == ExportMode.Ilosci ? "Eksport ilości" : "Eksport cen", counters);
        }
    }
}
