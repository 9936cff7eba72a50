/*
 * Brings Sellasist products into the goods list: a product list is fetched, narrowed by the import
 * type, and then each product is matched to a good or added in its own edit session. Because each
 * product is saved separately, one failing product is counted and logged while the rest carry on.
 * updateTowarSellasist decides which fields are written, and setFeatureSellasist skips any feature
 * the account leaves unnamed. The Added, Updated, Skipped and Errors counts go into the result
 * box.
 */
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Towary;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Responses.Sellasist;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Sync
{
    public static partial class SyncTowary
    {
        /// <summary>
        /// Sellasist products (all, the active ones, those no good carries yet, one, or those of the selected
        /// goods) are paired with goods or added (insertMode); the fields whose import flag is on are written,
        /// the shop id always.
        /// </summary>
        private static MessageBoxInformation importSellasist(ConfigAccount configAccount, ImportType importType, string productId, bool insertMode, Towar[] towary)
        {
            List<ResponseSellasistProductGet> products;
            try
            {
                // For Selected, the shop ids come from the selected goods' id feature, with empty
                // or zero ids dropped and duplicates removed, so each product is fetched once with
                // ImportType.One. A null towary array gives an empty list. Every other type passes
                // importType and productId straight to GetAllProducts.
                products = importType == ImportType.Selected
                    ? (towary ?? new Towar[0]).Select(t => t.Features.GetString(configAccount.TowaryFeatureId)).Where(id => !id.IsNullOrEmptyOrZero()).Distinct()
                        .SelectMany(id => ResponseSellasistProductGet.GetAllProducts(configAccount, ImportType.One, id)).ToList()
                    : ResponseSellasistProductGet.GetAllProducts(configAccount, importType, productId);
            }
            catch (Exception ex)
            {
                // A failure while fetching stops the whole import with an error box, before any
                // product is touched.
                ToolsModel.SaveLog($"Konto '{configAccount.Name}': {ex.Message}", null, configAccount.Session, 2, "SyncTowary.Sellasist", ex);
                return ToolsModel.GetMbox("Błąd", $"Konto '{configAccount.Name}': {ex.Message}", MessageBoxInformationType.Error);
            }

            if (importType == ImportType.OnlyActive)
            {
                // The active filter is applied to the already fetched list.
                products = products.Where(p => p.status_is_active).ToList();
            }
            else if (importType == ImportType.OnlyNotExists)
            {
                // The existing ids are looked up in one call for all fetched products, e.g.
                // fetched 10, 11 and 12 with 11 already on a good leaves 10 and 12.
                List<string> existingIds = SyncTowaryHelpers.GetExistingTowaryOrWariantyIds(configAccount, products.Select(p => p.id).ToArray());
                products = products.Where(p => !existingIds.Contains(p.id)).ToList();
            }

            var counters = SyncTools.NewCounters();
            foreach (var product in products)
            {
                counters[SyncCounters.Total]++;
                try
                {
                    // FindOrCreateTowar sets storeMode inside the session lambda, and it is read
                    // after the save to choose the counter.
                    bool storeMode = false;
                    bool found = SyncTools.SaveInEditSession(configAccount.Session, session =>
                    {
                        // A null good means nothing is written for this product, and it is counted
                        // as Skipped.
                        Towar towar = SyncTowaryHelpers.FindOrCreateTowar(configAccount, session, insertMode, false, configAccount.TowaryFeatureId, product.id, product.symbol, product.ean, out storeMode);
                        if (towar != null)
                        {
                            updateTowarSellasist(configAccount, session, towar, product, storeMode);
                        }
                        return towar != null;
                    });
                    // No good counts as Skipped, a newly created good (storeMode) counts as Added,
                    // and otherwise the product counts as Updated.
                    counters[!found ? SyncCounters.Skipped : storeMode ? SyncCounters.Added : SyncCounters.Updated]++;
                }
                catch (Exception ex)
                {
                    // The error is counted and logged, and the loop moves on to the next product.
                    counters[SyncCounters.Errors]++;
                    ToolsModel.SaveLog($"Konto '{configAccount.Name}', produkt '{product.id}': {ex.Message}", null, configAccount.Session, 2, "SyncTowary.Sellasist", ex);
                }
            }
            return SyncTools.GetResultMbox(configAccount, "Import towarów", counters);
        }

        /// <summary>
        /// A new good gets its code (the SKU without the account's prefix and suffix, else the shop id) and
        /// name; the price goes into the account's price definition as the account's kind of price (net or
        /// gross), the quantity, weight, description, location and SKU into the goods features the account names.
        /// </summary>
        private static void updateTowarSellasist(ConfigAccount configAccount, Session session, Towar towar, ResponseSellasistProductGet product, bool storeMode)
        {
            // The stripped SKU is computed once and serves both the new good's code and the SKU
            // feature.
            string sku = SyncTowaryHelpers.GetKodWithoutPrefiksAndSufiks(configAccount, product.symbol);
            if (storeMode)
            {
                // An empty stripped SKU, e.g. from an empty symbol, makes the shop id the code.
                towar.Kod = string.IsNullOrEmpty(sku) ? product.id : sku;
            }
            // A new good always gets the title as its name, whatever the name flag says.
            if (storeMode || configAccount.TowaryCzySyncImportNazwa)
            {
                towar.Nazwa = product.title;
            }
            if (configAccount.TowaryCzySyncImportEan)
            {
                towar.EAN = product.ean;
            }
            if (configAccount.TowaryCzySyncImportCena && product.price != null)
            {
                // A missing price definition throws, so importSellasist counts this product as an
                // error.
                DefinicjaCeny definicja = TowaryModule.GetInstance(session).DefinicjeCen[configAccount.TowaryDefinicjaCeny] ?? throw new Exception($"Nie znaleziono definicji ceny '{configAccount.TowaryDefinicjaCeny}'.");
                if (configAccount.TowaryRodzajCeny == TowaryRodzajCeny.Brutto)
                {
                    // Only one side of the price is set, chosen by the account's kind of price,
                    // and the nullable price is converted to double for DoubleCy.
                    towar.Ceny[definicja].Brutto = new DoubleCy((double)product.price.Value);
                }
                else
                {
                    towar.Ceny[definicja].Netto = new DoubleCy((double)product.price.Value);
                }
            }
            if (configAccount.TowaryCzySyncImportIlosc)
            {
                // A missing quantity is written as 0 rather than skipped; the same applies to
                // weight below.
                setFeatureSellasist(towar, configAccount.TowaryFeatureIloscImport, product.quantity ?? 0);
            }
            if (configAccount.TowaryCzySyncImportWeight)
            {
                setFeatureSellasist(towar, configAccount.TowaryFeatureWeight, product.weight ?? 0);
            }
            if (configAccount.TowaryCzySyncImportDescription)
            {
                // The description and location are passed as they arrive, so null values are
                // written too.
                setFeatureSellasist(towar, configAccount.TowaryFeatureDescription, product.description_string);
            }
            if (configAccount.TowaryCzySyncImportLokalizacja)
            {
                setFeatureSellasist(towar, configAccount.TowaryFeatureWarehouseLocation, product.location);
            }
            if (configAccount.TowaryCzySyncImportSku)
            {
                setFeatureSellasist(towar, configAccount.TowaryFeatureSku, sku);
            }
            // The shop id feature is written on every call regardless of the flags, which is the
            // feature that FindOrCreateTowar and the Selected path read.
            setFeatureSellasist(towar, configAccount.TowaryFeatureId, product.id);
        }

        /// <summary>Writes a goods feature that the account names; a feature the account leaves unnamed is not kept.</summary>
        private static void setFeatureSellasist(Towar towar, string featureName, object value)
        {
            // An unnamed feature leaves the good unchanged instead of failing on the feature
            // lookup.
            if (!string.IsNullOrEmpty(featureName))
            {
                towar.Features[featureName] = value;
            }
        }
    }
}
