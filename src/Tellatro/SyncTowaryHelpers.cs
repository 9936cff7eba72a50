/*
 * Selects and pairs goods (Towar) in the Soneta/tellatro database with e-commerce shop products,
 * and runs small follow-up writes after an export. GetTowaryOrWariantyFromTellatro builds one
 * RowCondition step by step from account settings and feature names, then reads matching goods
 * through the WgKodu index. FindOrCreateTowar pairs an incoming shop product by the configured
 * pairing mode, falls back to the shop ID feature, and in insert mode adds a new good; it relies
 * on GetTowarByFeatureId, GetExistingTowaryOrWariantyIds and the SKU prefix/suffix stripping
 * helper. The post-export methods open their own sessions and reload the good by ID, so they never
 * write through the caller's Towar object. The remaining helpers fetch shop-specific attributes,
 * units or dictionary entries only when the account type matches. All members are static and keep
 * no state between calls.
 */
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tellatro.Config;
using telverio.EcommerceSync.UI.Models.Exceptions;
using telverio.EcommerceSync.UI.Models.InsertUpdate.Apilo;
using telverio.EcommerceSync.UI.Models.InsertUpdate.Baselinker;
using telverio.EcommerceSync.UI.Models.InsertUpdate.PrestaShop;
using telverio.EcommerceSync.UI.Models.Responses.Apilo;
using telverio.EcommerceSync.UI.Models.Responses.Baselinker;
using telverio.EcommerceSync.UI.Models.Responses.PridarexB2B;
using telverio.EcommerceSync.UI.Models.Responses.Magento;
using telverio.EcommerceSync.UI.Models.Responses.WooCommerce;
using telverio.EcommerceSync.UI.Models.Tools;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Core;
using Soneta.Handel;
using Soneta.Towary;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public class SyncTowaryHelpers
    {
        #region GetTowaryOrWariantyFromTellatro

        /// <summary>
        /// Get Towary or Warianty from Tellatro
        /// 
        /// exportMode: ExportMode.Ilosci, ExportMode.Ceny, ExportMode.Zdjecia, ExportMode.IlosciCeny - exportować tylko towary z ustawionym ID w Features.
        /// Jeżeli onlyChanged - eksportujemy tylko towary występujące na dokumentach z konfigurowanej liczby dni wstecz (opcjonalnie tylko dla wskazanych definicji dokumentów).
        /// </summary>
        /// <param name="configAccount"></param>
        /// <param name="exportMode"></param>
        /// <param name="withoutExportFeatureCheck">pomija warunek na cechę configAccount.TowaryFeatureSynchrWarDost. 
        /// Warunek jest pomijany również dla ExportMode.Towary, ExportMode.TowaryZdjecia przy eksporcie tylko zmienionych (onlyChanged).</param>
        /// <param name="isWariant"></param>
        /// <param name="onlyChanged">tylko towary występujące na dokumentach z ostatnich dni</param>
        /// <returns></returns>
        public static List<Towar> GetTowaryOrWariantyFromTellatro(ConfigAccount configAccount, ExportMode exportMode, bool withoutExportFeatureCheck = false, bool isWariant = false, bool onlyChanged = false)
        {
            HandelModule hm = HandelModule.GetInstance(configAccount.Session);
            // Base filter: unblocked goods whose TowaryFeatureSynchrWarKon feature is true. Every
            // later condition is ANDed onto rc.
            RowCondition rc = new FieldCondition.Equal("Blokada", false) & new FieldCondition.Equal("Features." + configAccount.TowaryFeatureSynchrWarKon, true);
            if (exportMode is
                ExportMode.Ilosci or
                ExportMode.Ceny or
                ExportMode.Zdjecia or
                ExportMode.IlosciCeny)
            {
                // Stock, price, photo and stock+price exports keep only goods whose shop ID
                // feature is filled, so they only reach goods already linked to a shop product.
                rc &= new FieldCondition.Null("Features." + configAccount.TowaryFeatureId, false);
            }
            // The pattern `is Towary or TowaryZdjecia` binds before `&& onlyChanged`. The
            // TowaryFeatureSynchrWarDost filter is skipped when withoutExportFeatureCheck is set,
            // or when the mode is Towary/TowaryZdjecia with onlyChanged. Example: Ceny,
            // onlyChanged false, flag false gives a required feature. Towary with onlyChanged true
            // gives no such filter.
            if (!(exportMode is ExportMode.Towary or ExportMode.TowaryZdjecia && onlyChanged) && !withoutExportFeatureCheck)
            {
                rc &= new FieldCondition.Equal("Features." + configAccount.TowaryFeatureSynchrWarDost, true);
            }

            if (onlyChanged)
            {
                // For example, TowarySyncExportZmienioneDniWstecz = 7 gives today minus 7 days,
                // and documents dated on or after that day count.
                Date daysBorder = Date.Today.AddDays(configAccount.TowarySyncExportZmienioneDniWstecz * -1);
                RowCondition dokRC = new FieldCondition.GreaterEqual("Dokument.Data", daysBorder);
                // With no symbol list configured, document positions of every definition qualify.
                if (!string.IsNullOrEmpty(configAccount.TowarySyncExportZmienioneSymbole))
                {
                    // The list is split on ',' and each symbol trimmed, so "FV, PA" gives "FV" and "PA".
                    string[] symbole = configAccount.TowarySyncExportZmienioneSymbole.Split(',', StringSplitOptions.TrimEntries);
                    dokRC &= new FieldCondition.In("Dokument.Definicja.Symbol", symbole);
                }
                // IDs of goods on matching document positions. A good on several positions appears
                // several times in this array.
                string[] towaryIds = hm.PozycjeDokHan.WgTowar[dokRC].Select(p => p.Towar.ID.ToString()).ToArray();
                rc &= new FieldCondition.In("ID", towaryIds);
            }

            // Stays Empty when variant support is off, so the final query then uses only rc.
            RowCondition rcWariant = RowCondition.Empty;
            bool isEnabledWariant = TellatroConfig.GetWariantEnable(configAccount.Session);
            if (isEnabledWariant)
            {
                bool isEnabledWariantTellatroFeature = TellatroConfig.GetWariantTellatroEnable(configAccount.Session);
                if (isEnabledWariantTellatroFeature)
                {
                    // IDs of every good used as a variant in any WariantyTowaru link, each listed
                    // once.
                    string[] allWariantyIds = hm.Towary.WariantyTowaru.WgWariant.Select(wt => wt.Wariant.ID.ToString()).Distinct().ToArray();
                    if (isWariant)
                    {
                        // Variant export: only goods that are some good's variant.
                        rcWariant = new FieldCondition.In("ID", allWariantyIds);
                    }
                    else
                    {
                        // Product export: goods flagged Wariantowy (masters), or goods never used
                        // as a variant.
                        rcWariant = new FieldCondition.Equal("Wariantowy", true) | new RowCondition.Not(new FieldCondition.In("ID", allWariantyIds));
                    }
                }
                else
                {
                    // Without the tellatro variant setting, variants are told apart by two
                    // configured boolean features instead of WariantyTowaru links.
                    string featureWariantowyName = TellatroConfig.GetWariantFeatureWariantowy(configAccount.Session);
                    string featureGlownyName = TellatroConfig.GetWariantFeatureGlowny(configAccount.Session);
                    if (isWariant)
                    {
                        // A variant is marked Wariantowy but not Glowny.
                        rcWariant = new FieldCondition.Equal("Features." + featureWariantowyName, true) & new FieldCondition.Equal("Features." + featureGlownyName, false);
                    }
                    else
                    {
                        // This is the negation of the variant condition above: not Wariantowy, or
                        // marked Glowny.
                        rcWariant = new FieldCondition.Equal("Features." + featureWariantowyName, false) | new FieldCondition.Equal("Features." + featureGlownyName, true);
                    }
                }
            }

            // Results come in WgKodu index order, i.e. by good code.
            return hm.Towary.Towary.WgKodu[rc & rcWariant].ToList();
        }

        #endregion GetTowaryOrWariantyFromTellatro

        #region GetProductToDeactivateIds

        /// <summary>
        /// Returns the given shop IDs that no good (or variant when wariantMode) carries in its ID
        /// feature, i.e. shop products with no counterpart in tellatro. Duplicates in productIds are
        /// kept in the result.
        /// </summary>
        public static List<string> GetProductToDeactivateIds(ConfigAccount configAccount, List<string> productIds, bool wariantMode)
        {
            // Shop IDs are looked up in the goods table for both modes; only the feature name
            // differs.
            string featureName = wariantMode ? configAccount.WariantyFeatureId : configAccount.TowaryFeatureId;
            HandelModule hm = HandelModule.GetInstance(configAccount.Session);
            // Collects the ID feature values of goods carrying any of the given shop IDs.
            string[] tellatroIds = hm.Towary.Towary.WgNazwy[new FieldCondition.In("Features." + featureName, productIds.ToArray())]
                .Select(t => t.Features.GetString(featureName)).Distinct().ToArray();
            List<string> productIdsToDeactivate = new();
            // Keeps the order of productIds. Each ID not found among tellatroIds is kept.
            foreach (string productId in productIds)
            {
                if (!tellatroIds.Contains(productId))
                {
                    productIdsToDeactivate.Add(productId);
                }
            }

            return productIdsToDeactivate;
        }

        #endregion GetProductToDeactivateIds

        #region FindOrCreateTowar by ecommerceid

        /// <summary>
        /// Pairs a shop product with a good according to TowaryImportSposobParowania. A missing
        /// value required by the mode throws ExceptionWithoutStack. Without a match it tries the ID
        /// feature again. storeMode is set to true when no existing good was found. In insert mode
        /// a new good is then added; otherwise null is returned.
        /// </summary>
        public static Towar FindOrCreateTowar(ConfigAccount configAccount, Session session, bool isImportInsertMode, bool isWariant, string featureIdName, string featureIdValue, string productSku, string productEan, out bool storeMode)
        {
            HandelModule hm = HandelModule.GetInstance(session);
            // The shop SKU has the configured prefix and suffix stripped before comparing, so it
            // matches the SKU feature as stored in tellatro.
            var productSkuWithout = GetKodWithoutPrefiksAndSufiks(configAccount, productSku);

            Towar towar = null;
            // Each branch checks its own key first, so the error message names the missing value
            // (ID, SKU or EAN).
            if (configAccount.TowaryImportSposobParowania == SposobParowaniaTowarow.ID)
            {
                if (!featureIdValue.IsNullOrEmptyOrZero())
                {
                    towar = GetTowarByFeatureId(configAccount, hm, featureIdName, featureIdValue, isWariant);
                }
                else
                {
                    throw new ExceptionWithoutStack($"Produkt w e-commerce nie ma wprowadzonego ID. ID: '{featureIdValue}', SKU: '{productSkuWithout}', EAN: '{productEan}'.");
                }
            }
            else if (configAccount.TowaryImportSposobParowania == SposobParowaniaTowarow.Sku)
            {
                if (!string.IsNullOrEmpty(productSkuWithout))
                {
                    // Scans all goods by code and compares the SKU feature with the stripped shop
                    // SKU. If several goods share a SKU, the one with the lowest code wins.
                    towar = hm.Towary.Towary.WgKodu.Where(t =>
                            !string.IsNullOrEmpty(t.Features.GetString(configAccount.TowaryFeatureSku))
                            && t.Features.GetString(configAccount.TowaryFeatureSku) == productSkuWithout)
                        .FirstOrDefault();
                }
                else
                {
                    throw new ExceptionWithoutStack($"Produkt w e-commerce o ID '{featureIdValue}' nie ma wprowadzonego SKU.");
                }
            }
            else if (configAccount.TowaryImportSposobParowania == SposobParowaniaTowarow.Ean)
            {
                if (!string.IsNullOrEmpty(productEan))
                {
                    // First good found under that EAN in the EAN index.
                    towar = hm.Towary.Towary.WgEAN[productEan].FirstOrDefault();
                }
                else
                {
                    throw new ExceptionWithoutStack($"Produkt w e-commerce o ID '{featureIdValue}' nie ma wprowadzonego EAN.");
                }
            }
            else if (configAccount.TowaryImportSposobParowania == SposobParowaniaTowarow.SkuKod)
            {
                if (!string.IsNullOrEmpty(productSkuWithout))
                {
                    // In this mode the stripped SKU is matched against the tellatro good code itself,
                    // not the SKU feature.
                    towar = hm.Towary.Towary.WgKodu[productSkuWithout];
                }
                else
                {
                    throw new ExceptionWithoutStack($"Produkt w e-commerce o ID '{featureIdValue}' nie ma wprowadzonego SKU.");
                }
            }
            else if (configAccount.TowaryImportSposobParowania == SposobParowaniaTowarow.IdEan)
            {
                // IdEan throws only when both ID and EAN are missing. The ID is tried first, and
                // the EAN is used only when the ID gave no match.
                if (featureIdValue.IsNullOrEmptyOrZero() && string.IsNullOrEmpty(productEan))
                {
                    throw new ExceptionWithoutStack($"Produkt w e-commerce nie ma wprowadzonego ani ID ani EAN. ID: '{featureIdValue}', SKU: '{productSkuWithout}', EAN: '{productEan}'.");
                }

                if (!featureIdValue.IsNullOrEmptyOrZero())
                {
                    towar = GetTowarByFeatureId(configAccount, hm, featureIdName, featureIdValue, isWariant);
                }
                if (towar == null && !string.IsNullOrEmpty(productEan))
                {
                    towar = hm.Towary.Towary.WgEAN[productEan].FirstOrDefault();
                }
            }
            else if (configAccount.TowaryImportSposobParowania == SposobParowaniaTowarow.EanKodyWlasne)
            {
                if (string.IsNullOrEmpty(productEan))
                {
                    throw new ExceptionWithoutStack($"Produkt w e-commerce o ID '{featureIdValue}' nie ma wprowadzonego EAN.");
                }

                CoreModule cm = CoreModule.GetInstance(hm.Session);
                // Searches the barcode table for a code equal to the EAN and restricted to goods'
                // barcodes. This also covers extra (own) codes, not just the main EAN.
                RowCondition rc = new FieldCondition.Equal("Kod", productEan) & new FieldCondition.Equal("PodTypKodu", PodTypKodu.Towary);
                var kodTowar = cm.KodyKreskowe.WgKodu[rc].FirstOrDefault();
                if (kodTowar != null)
                {
                    // The PodTypKodu.Towary filter makes the barcode's owner record a Towar.
                    towar = (Towar)kodTowar.Zapis;
                }
            }

            // sprawdzic czy istnieje po ecommerceId
            if (towar == null && !string.IsNullOrEmpty(featureIdValue))
            {
                // This fallback runs for every pairing mode. It first checks that some good
                // carries this ID in the feature chosen by isWariant, then loads it through
                // featureIdName. SKU and EAN modes can thus still find a good already linked by
                // ID.
                string existingFeatureIdValue = GetExistingTowaryOrWariantyIds(configAccount, new string[] { featureIdValue }, isWariant).FirstOrDefault();
                if (!string.IsNullOrEmpty(existingFeatureIdValue))
                {
                    towar = GetTowarByFeatureId(configAccount, hm, featureIdName, featureIdValue, isWariant);
                }
            }

            // True whenever nothing was found, even if the method then returns null because it is
            // not in insert mode.
            storeMode = towar == null;

            if (towar == null && isImportInsertMode)
            {
                // The new row is added to the given session's Towary table with configured feature
                // defaults. Nothing is committed or saved here.
                Towar newTowar = new Towar();
                hm.Towary.Towary.AddRow(newTowar);
                ConfigFeatureDefaultValue.SetFeatures(newTowar, configAccount);
                return newTowar;
            }
            else
                return towar;
        }

        /// <summary>
        /// Linear scan over all goods by code. It returns the first good whose featureIdName value
        /// equals featureIdValue. For non-variant lookups, goods with
        /// TowaryFeatureIsImportedAsVariant set to true are skipped, unless that feature name is
        /// not configured.
        /// </summary>
        public static Towar GetTowarByFeatureId(ConfigAccount configAccount, HandelModule hm, string featureIdName, string featureIdValue, bool isWariant)
        { 
            return hm.Towary.Towary.WgKodu
                .Where(t =>
                    !string.IsNullOrEmpty(t.Features.GetString(featureIdName))
                    && t.Features.GetString(featureIdName) == featureIdValue
                     && (isWariant || string.IsNullOrEmpty(configAccount.TowaryFeatureIsImportedAsVariant) || t.Features.GetBool(configAccount.TowaryFeatureIsImportedAsVariant) == false)
                ).FirstOrDefault();
        }

        #endregion FindOrCreateTowar

        #region UpdatesAfterExport

        /// <summary>
        /// Runs only for PrestaShop accounts that export quantity or location.
        /// </summary>
        public static void UpdatePrestaProductStockAvailable(ConfigAccount configAccount, Towar towar, bool isWariant = false)
        {
            if (configAccount.Type == EcommerceType.PrestaShop
                && (configAccount.TowaryCzySyncExportIlosc || configAccount.TowaryCzySyncExportLokalizacja))
            {
                // Works in a fresh session and reloads the good by ID, so it reads the stored
                // state rather than the caller's in-memory object.
                using (Session s = towar.Session.Login.CreateSession(true, false))
                {
                    HandelModule hm = HandelModule.GetInstance(s);
                    Towar sTowar = hm.Towary.Towary[towar.ID];
                    InsertUpdatePrestaShopStockAvailable? updatePrestaShopStockAvailable = InsertUpdatePrestaShopStockAvailable.GetByTowar(configAccount, sTowar, isWariant);
                    // The stock record is sent only when an XML body was built for it.
                    if (!string.IsNullOrEmpty(updatePrestaShopStockAvailable?.fullXml))
                    {
                        ApiRequestSenderPrestaShop.StockAvailableStoreOrUpdate(configAccount, updatePrestaShopStockAvailable, updatePrestaShopStockAvailable.ecommerce_id);
                    }
                }
            }
        }

        public static void UpdateApiloProductAttributes(ConfigAccount configAccount, Towar towar, List<ResponseApiloWarehouseAttributeGetListAttribute> allAttributes)
        {
            // Runs only for Apilo with extra-field export on and at least one feature mapping.
            if (configAccount.Type == EcommerceType.Apilo
                && configAccount.TowaryCzySyncExportExtraFields
                && configAccount.ConfigExtraFieldFeatureSyncs != null && configAccount.ConfigExtraFieldFeatureSyncs.Count > 0)
            {
                using (Session s = towar.Session.Login.CreateSession(true, false))
                {
                    HandelModule hm = HandelModule.GetInstance(s);
                    Towar sTowar = hm.Towary.Towary[towar.ID];
                    // The body comes from the good's features, matched against the shop attribute
                    // list passed in by the caller.
                    UpdateApiloWarehouseProductAttributes? productAttributes = UpdateApiloWarehouseProductAttributes.GetBodyByTowarFeature(configAccount, sTowar, allAttributes);
                    ApiRequestSenderApilo.ProductAttributesUpdate(configAccount, productAttributes);
                }
            }
        }

        public static void ChangeSynchrWarDostFeature(ConfigAccount configAccount, Towar towar, bool warDostValue)
        {
            // A separate service session writes the feature. The caller's Towar instance is not
            // modified, and the change becomes visible through the database.
            using (Session serviceSession = configAccount.Session.Login.CreateSession(false, false, "EcommerceSync"))
            {
                HandelModule sHm = HandelModule.GetInstance(serviceSession);
                // Commit closes the transaction, and Save after it persists the session. Without
                // Save the committed change would stay only in the service session.
                using (ITransaction t = serviceSession.Logout(true))
                {
                    Towar sTowar = sHm.Towary.Towary[towar.ID];
                    sTowar.Features[configAccount.TowaryFeatureSynchrWarDost] = warDostValue;
                    t.Commit();
                }

                serviceSession.Save();
            }
        }

        #endregion UpdatesAfterExport

        #region Additional

        /// <summary>
        /// Zwraca listę Ecommerce Id dla produktów które już istnieją w Telverio
        /// </summary>
        /// <param name="configAccount"></param>
        /// <param name="productsOrVariantsIds">ID produktów/wariantów do sprawdzenia</param>
        /// <param name="isWariant"></param>
        /// <returns></returns>
        public static List<string> GetExistingTowaryOrWariantyIds(ConfigAccount configAccount, string[] productsOrVariantsIds, bool isWariant = false)
        {
            HandelModule hm = HandelModule.GetInstance(configAccount.Session);
            string featureName = isWariant ? configAccount.WariantyFeatureId : configAccount.TowaryFeatureId;
            // Returns each found ID once, in good-code order. IDs matching no good are omitted, so
            // an empty list means none exist.
            return hm.Towary.Towary.WgKodu[new FieldCondition.In("Features." + featureName, productsOrVariantsIds)].Select(t => t.Features.GetString(featureName)).Distinct().ToList();
        }

        /// <summary>
        /// Zwraca symbol produktu z dodaniem prefiksu i sufiksu jeśli jest to konfigurowane.
        /// </summary>
        /// <param name="configAccount"></param>
        /// <param name="towar"></param>
        /// <param name="isSyncSku"></param>
        /// <returns></returns>
        public static string GetKodWithPrefiksAndSufiks(ConfigAccount configAccount, Towar towar, bool isSyncSku)
        {
            // Stays null when SKU sync is off, so the method then returns null.
            string? sku = null;

            if (isSyncSku)
            {
                sku = towar.Features.GetString(configAccount.TowaryFeatureSku);
                //jezeli jest ustawiony prefiks to go doklejam
                if (!string.IsNullOrEmpty(configAccount.TowarKodPrefiks))
                {
                    // Example: prefix "PL-", suffix "-X" and SKU feature "123" give "PL-123-X".
                    sku = configAccount.TowarKodPrefiks + sku;
                }
                //jezeli jest ustawiony sufiks to go doklejam
                if (!string.IsNullOrEmpty(configAccount.TowarKodSufiks))
                {
                    sku = sku + configAccount.TowarKodSufiks;
                }
            }

            return sku;
        }

        /// <summary>
        /// Reverses GetKodWithPrefiksAndSufiks. Example: "PL-123-X" with prefix "PL-" and suffix
        /// "-X" gives "123". A null or empty SKU is returned unchanged.
        /// </summary>
        public static string GetKodWithoutPrefiksAndSufiks(ConfigAccount configAccount, string sku)
        {
            if (string.IsNullOrEmpty(sku))
            {
                return sku;
            }

            string? prefiks = configAccount.TowarKodPrefiks;
            // The prefix is removed only when the SKU starts with it. Prefix and suffix are
            // checked independently, so "123-X" still becomes "123".
            if (!string.IsNullOrEmpty(prefiks) && sku.StartsWith(prefiks))
            {
                // usuwanie prefiksu
                sku = sku.Remove(0, prefiks.Length);
            }

            string? sufiks = configAccount.TowarKodSufiks;
            if (!string.IsNullOrEmpty(sufiks) && sku.EndsWith(sufiks))
            {
                // usuwanie sufiksu
                int sufiksIndex = sku.Length - sufiks.Length;
                sku = sku.Remove(sufiksIndex, sufiks.Length);
            }

            return sku;
        }

        /// <summary>
        /// For WooCommerce this makes one call per attribute and merges all terms into one list.
        /// Other shop types get null, not an empty list.
        /// </summary>
        public static List<ResponseWooCommerceProductAttributeTermGetList>? GetWooCommerceProductAttributeTerms(ConfigAccount configAccount)
        {
            if (configAccount.Type == EcommerceType.WooCommerce)
            {
                List<ResponseWooCommerceProductAttributeGetList> productAttributes = ResponseWooCommerceProductAttributeGetList.GetAllProductAttributes(configAccount);

                List<ResponseWooCommerceProductAttributeTermGetList> terms = new();
                foreach (var productAttribute in productAttributes)
                {
                    terms.AddRange(ResponseWooCommerceProductAttributeTermGetList.GetAllProductAttributeTerms(configAccount, productAttribute.id));
                }

                return terms;
            }
            return null;
        }

        /// <summary>
        /// Non-Magento accounts get an empty list, so callers can iterate without a null check.
        /// </summary>
        public static List<ResponseMagentoProductAttributeGetList> GetMagentoProductAttributes(ConfigAccount configAccount)
        {
            if (configAccount.Type == EcommerceType.Magento)
            {
                return ResponseMagentoProductAttributeGetList.GetAllProductAttributes(configAccount);
            }
            return new List<ResponseMagentoProductAttributeGetList>();
        }

        public static List<ResponsePridarexB2BUnitGetList> GetPridarexB2BUnits(ConfigAccount configAccount)
        {
            // PridarexB2B only; other types get an empty list.
            if (configAccount.Type == EcommerceType.PridarexB2B)
            {
                return ApiRequestSenderPridarexB2B.UnitGetList(configAccount);
            }
            return new List<ResponsePridarexB2BUnitGetList>();
        }

        /// <summary>
        /// Maps Magento attribute_id to a readable value for each custom attribute of a product. It
        /// returns an empty dictionary when no extra-field mappings are configured.
        /// </summary>
        public static Dictionary<string, string> GetMagentoExtraFields(ConfigAccount configAccount, List<ResponseMagentoProductGetListProductCustomAttribute> productCustomAttributes, List<ResponseMagentoProductAttributeGetList> productAttributes)
        {
            Dictionary<string, string> fields = new();
            if (configAccount.ConfigExtraFieldFeatureSyncs != null && configAccount.ConfigExtraFieldFeatureSyncs.Count > 0)
            {
                foreach (var attribute in productCustomAttributes)
                {
                    // Custom attributes missing from the attribute list are skipped and never
                    // added.
                    ResponseMagentoProductAttributeGetList? pa = productAttributes.Where(pa => pa.attribute_code == attribute.attribute_code).FirstOrDefault();
                    string attributeValue = attribute.value.ToString().Trim();
                    if (pa != null)
                    {
                        if (pa.frontend_input == "select")
                        {
                            // For select, the stored option value is replaced by its label. If no
                            // option matches, or the label is empty, the raw value is kept.
                            ResponseMagentoProductAttributeGetListOption? paOption = pa.options.Where(o => o.value.Trim() == attributeValue).FirstOrDefault();
                            if (!string.IsNullOrEmpty(paOption?.label))
                            {
                                attributeValue = paOption.label;
                            }
                        }
                        if (pa.frontend_input == "multiselect")
                        {
                            // Example: "12,15" with options 12 = "Red" and 15 = "Blue" gives
                            // "Red|Blue". Labels follow the options' order, not the value order.
                            string[] attributeValues = attributeValue.Split(',');
                            string[] paLabels = pa.options.Where(o => attributeValues.Contains(o.value.Trim())).Select(o => o.label).ToArray();
                            attributeValue = string.Join("|", paLabels);
                        }
                        // Dictionary.Add throws if two custom attributes resolve to the same
                        // attribute_id.
                        fields.Add(pa.attribute_id, attributeValue);
                    }
                }
            }
            return fields;
        }

        public static List<DictionaryItem> GetDictionaryItemFromTellatro(Session session, ConfigAccount configAccount, SyncDictionaryItemsType type, List<string> ecommerce_ids)
        {
            // IDs rejected by IsNullOrEmptyOrZero are dropped. If none remain, an empty list is
            // returned without querying.
            string[] products = ecommerce_ids.Where(id => !id.IsNullOrEmptyOrZero()).ToArray();
            if (products.Length == 0)
            {
                return new List<DictionaryItem>();
            }

            BusinessModule businessModule = BusinessModule.GetInstance(session);
            string featureName = string.Empty;
            string dictName = string.Empty;
            // The sync type picks both the feature holding the shop ID and the dictionary name.
            switch (type)
            {
                case SyncDictionaryItemsType.Categories:
                    featureName = configAccount.TowaryCategoryDictItemFeatureId;
                    dictName = configAccount.TowaryFeatureCategoryDictName;
                    break;
                case SyncDictionaryItemsType.Producers:
                    featureName = configAccount.TowaryProducerDictItemFeatureId;
                    dictName = configAccount.TowaryFeatureProducerDictName;
                    break;
            }
            // Matches dictionary entries in category "F." + dictName whose feature holds one of
            // the shop IDs.
            RowCondition rcDictCategory = new FieldCondition.Equal("Category", "F." + dictName) & new FieldCondition.In("Features." + featureName, products);
            return businessModule.Dictionary.WgParent[rcDictCategory].ToList();
        }

        #endregion Additional
    }
}
