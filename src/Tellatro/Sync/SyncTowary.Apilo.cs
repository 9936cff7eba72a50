/*
 * Exports goods data to the Apilo shop in one of five modes: goods (optionally preceded by their
 * categories), photos by URL or uploaded as base64, or quantities and prices in one bulk call.
 * Each mode gets its goods from SyncTowaryHelpers, keeps tallies in one counters dictionary and
 * turns them into the result message box. A failing item is counted and logged through
 * logApiloError, and the loop goes on with the next one. New shop ids are written back in separate
 * edit sessions, each saved on its own, so ids already stored survive a later failure.
 */
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Business.UI;
using Soneta.Handel;
using Soneta.Towary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.InsertUpdate;
using telverio.EcommerceSync.UI.Models.InsertUpdate.Apilo;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Responses.Apilo;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Sync
{
    public static partial class SyncTowary
    {
        /// <summary>
        /// Apilo: goods (with their categories and attributes), quantities and/or prices, or photos. The shop ids
        /// that the shop gives are written back in an editable session saved on its own.
        /// </summary>
        private static MessageBoxInformation exportApilo(ConfigAccount configAccount, ExportMode exportMode, bool withoutExportFeatureCheck)
        {
            // Any other mode ends here with the not-available message, before any goods are read.
            if (exportMode is not (ExportMode.Towary or ExportMode.Ilosci or ExportMode.Ceny or ExportMode.IlosciCeny or ExportMode.Zdjecia))
            {
                return SyncTools.GetNotAvailableMbox(configAccount);
            }

            Dictionary<SyncCounters, int> counters = SyncTools.NewCounters();
            List<Towar> towary = SyncTowaryHelpers.GetTowaryOrWariantyFromTellatro(configAccount, exportMode, withoutExportFeatureCheck, false, configAccount.TowaryCzySyncExportZmienione);

            switch (exportMode)
            {
                case ExportMode.Towary:
                    // Categories run before the goods, so every category id created here is
                    // already saved when the first good is sent.
                    if (configAccount.TowaryCzySyncExportCategory)
                    {
                        exportApiloCategories(configAccount, towary, counters);
                    }
                    exportApiloTowary(configAccount, towary, counters);
                    return SyncTools.GetResultMbox(configAccount, "Eksport towarów", counters);
                case ExportMode.Zdjecia:
                    if (configAccount.TowaryPhotosMode == TowaryPhotosMode.Url)
                    {
                        exportApiloZdjeciaUrl(configAccount, towary, counters);
                    }
                    else
                    {
                        exportApiloZdjeciaBase64(configAccount, towary, counters);
                    }
                    return SyncTools.GetResultMbox(configAccount, "Eksport zdjęć", counters);
                default:
                    // Quantities and prices go in a single call. Goods that GetByTowar leaves out
                    // of the body count as skipped: 10 goods giving 7 entries make Total 10 and
                    // Skipped 3.
                    List<UpdateApiloMassiveWarehouseProductQuantityPrice> body = UpdateApiloMassiveWarehouseProductQuantityPrice.GetByTowary(towary, configAccount, false, exportMode);
                    counters[SyncCounters.Total] = towary.Count;
                    counters[SyncCounters.Skipped] = towary.Count - body.Count;
                    try
                    {
                        // Updated is the count the sender returns, not the body size.
                        counters[SyncCounters.Updated] = ApiRequestSenderApilo.ProductsQuantitiesPricesUpdate(configAccount, body);
                    }
                    catch (Exception ex)
                    {
                        // One failed bulk call marks every entry of the body as an error; Updated
                        // is not set in this case.
                        counters[SyncCounters.Errors] = body.Count;
                        logApiloError(configAccount, $"Błąd eksportu ({exportMode})", ex);
                    }
                    // Ilosci and Ceny get their own titles; IlosciCeny, the only other mode that
                    // reaches this branch, gets the combined one.
                    return SyncTools.GetResultMbox(configAccount, exportMode == ExportMode.Ilosci ? "Eksport ilości" : exportMode == ExportMode.Ceny ? "Eksport cen" : "Eksport ilości i cen", counters);
            }
        }

        /// <summary>
        /// Creates in the shop the goods' category dictionary items (and their parents, parents first) that have
        /// no shop id yet, and stores each new id in the item's feature.
        /// </summary>
        private static void exportApiloCategories(ConfigAccount configAccount, List<Towar> towary, Dictionary<SyncCounters, int> counters)
        {
            // Filled in parents-first order with no duplicates, so a category shared by several
            // goods is sent at most once.
            List<DictionaryItem> items = new List<DictionaryItem>();
            foreach (DictionaryItem item in towary.SelectMany(t => TowaryTools.GetDictItems(t, configAccount, SyncDictionaryItemsType.Categories)))
            {
                addWithParents(items, item);
            }

            // Each item is committed and saved before the next one, so an error on one category
            // leaves the ids already created stored.
            using (Session session = configAccount.Session.Login.CreateSession(false, false, "EcommerceSync"))
            {
                foreach (DictionaryItem item in items)
                {
                    try
                    {
                        // Read in the editable session, so a parent created just before gives its new id.
                        DictionaryItem sItem = BusinessModule.GetInstance(session).Dictionary[item.ID];
                        IInsertUpdate body = InsertApiloWarehouseCategory.GetByDictionaryItem(sItem, configAccount);
                        // A category that already has a shop id is passed over without being
                        // counted in Total.
                        if (!string.IsNullOrEmpty(body.ecommerce_id))
                        {
                            continue;
                        }

                        counters[SyncCounters.Total]++;
                        string id = ApiRequestSenderApilo.CategoryStore(configAccount, body);
                        using (ITransaction t = session.Logout(true))
                        {
                            sItem.Features[configAccount.TowaryCategoryDictItemFeatureId] = id;
                            t.Commit();
                        }
                        session.Save();
                        counters[SyncCounters.Added]++;
                    }
                    catch (Exception ex)
                    {
                        counters[SyncCounters.Errors]++;
                        logApiloError(configAccount, $"Błąd eksportu kategorii '{item}'", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Recursion adds the ancestors before the item, Contains stops repeats, and a null parent
        /// ends the chain. For A &gt; B &gt; C met as C and then B: C adds A, B, C in that order,
        /// and B then adds nothing.
        /// </summary>
        private static void addWithParents(List<DictionaryItem> items, DictionaryItem item)
        {
            if (item != null && !items.Contains(item))
            {
                addWithParents(items, item.Parent);
                items.Add(item);
            }
        }

        /// <summary>Creates (no shop id) or updates each good, then sets its attributes.</summary>
        private static void exportApiloTowary(ConfigAccount configAccount, List<Towar> towary, Dictionary<SyncCounters, int> counters)
        {
            // The attribute list is read once for the whole export; null when extra fields are
            // off, which skips the attribute step for every good.
            List<ResponseApiloWarehouseAttributeGetListAttribute> attributes = configAccount.TowaryCzySyncExportExtraFields
                ? ApiRequestSenderApilo.AttributeGetList(configAccount)
                : null;

            foreach (Towar towar in towary)
            {
                counters[SyncCounters.Total]++;
                try
                {
                    IInsertUpdate body = InsertUpdateApiloWarehouseProduct.GetByTowar(towar, configAccount);
                    string id = ApiRequestSenderApilo.ProductStoreOrUpdate(configAccount, body);
                    // A body without a shop id means the call created the product, so only then is
                    // the returned id stored in the good's feature; updated goods keep theirs.
                    bool added = body.ecommerce_id == null;
                    if (added)
                    {
                        SyncTools.SaveInEditSession(configAccount.Session, s => HandelModule.GetInstance(s).Towary.Towary[towar.ID].Features[configAccount.TowaryFeatureId] = id);
                    }

                    if (attributes != null)
                    {
                        SyncTowaryHelpers.UpdateApiloProductAttributes(configAccount, towar, attributes);
                    }
                    // Counted only after the attributes succeed; an attribute failure counts the
                    // good as an error even though the product was already sent.
                    counters[added ? SyncCounters.Added : SyncCounters.Updated]++;
                }
                catch (Exception ex)
                {
                    counters[SyncCounters.Errors]++;
                    logApiloError(configAccount, $"Błąd eksportu towaru '{towar}'", ex);
                }
            }
        }

        /// <summary>URL mode: each good's photo URLs replace its images in the shop.</summary>
        private static void exportApiloZdjeciaUrl(ConfigAccount configAccount, List<Towar> towary, Dictionary<SyncCounters, int> counters)
        {
            foreach (Towar towar in towary)
            {
                counters[SyncCounters.Total]++;
                try
                {
                    ApiRequestSenderApilo.ProductImagesUpdate(configAccount, InsertUpdateApiloWarehouseProductImages.GetByTowar(towar, configAccount));
                    // Counted per good, while the base64 mode counts per photo.
                    counters[SyncCounters.Updated]++;
                }
                catch (Exception ex)
                {
                    counters[SyncCounters.Errors]++;
                    logApiloError(configAccount, $"Błąd eksportu zdjęć towaru '{towar}'", ex);
                }
            }
        }

        /// <summary>
        /// Base64 mode: each photo without a shop id is uploaded and attached to its product; the id is stored on
        /// the photo (attachment feature, or the entry of the good's URL list), so it is not sent again.
        /// </summary>
        private static void exportApiloZdjeciaBase64(ConfigAccount configAccount, List<Towar> towary, Dictionary<SyncCounters, int> counters)
        {
            using HttpClient httpClient = new HttpClient();
            foreach (Towar towar in towary)
            {
                foreach (InsertApiloMedia media in InsertApiloMedia.GetByTowar(towar, configAccount))
                {
                    // Total counts photos here; a photo with a shop id is skipped and not uploaded
                    // again.
                    counters[SyncCounters.Total]++;
                    if (!string.IsNullOrEmpty(media.ecommerce_id))
                    {
                        counters[SyncCounters.Skipped]++;
                        continue;
                    }

                    try
                    {
                        // The photo is downloaded from its URL only when the media has no bytes
                        // yet; the call blocks until the download ends.
                        media.bytes_array ??= httpClient.GetByteArrayAsync(media.url).Result;
                        string ext = Path.GetExtension(media.url ?? "").TrimStart('.').ToLowerInvariant();
                        // The MIME type comes from the URL extension: "a.JPG" gives "image/jpeg",
                        // "b.png" gives "image/png", and no extension falls back to "image/jpeg".
                        string uuid = ApiRequestSenderApilo.MediaStore(configAccount, media, "image/" + (ext is "" or "jpg" ? "jpeg" : ext));
                        // Two steps: the upload returns a uuid, and attaching that uuid to the
                        // product returns the id that is stored.
                        string id = ApiRequestSenderApilo.ProductMediaStore(configAccount, media, uuid);
                        SyncTools.SaveInEditSession(configAccount.Session, s => savePhotoId(s, configAccount, towar, media, id));
                        counters[SyncCounters.Added]++;
                    }
                    catch (Exception ex)
                    {
                        counters[SyncCounters.Errors]++;
                        logApiloError(configAccount, $"Błąd eksportu zdjęcia '{media.url}' towaru '{towar}'", ex);
                    }
                }
            }
        }

        private static void savePhotoId(Session session, ConfigAccount configAccount, Towar towar, InsertApiloMedia media, string id)
        {
            // In attachment mode the id goes on the attachment's feature; with no feature
            // configured, nothing is stored.
            if (configAccount.TowaryPhotosBase64Mode == TowaryPhotosBase64Mode.Attachments)
            {
                if (!string.IsNullOrEmpty(configAccount.TowaryPhotosFeatureId))
                {
                    BusinessModule.GetInstance(session).Attachments[media.tellatro_id].Features[configAccount.TowaryPhotosFeatureId] = id;
                }
                return;
            }

            // Otherwise the good is read again in the edit session, every list entry with the same
            // URL gets the id, and the list is saved back.
            Towar sTowar = HandelModule.GetInstance(session).Towary.Towary[towar.ID];
            List<ZdjeciaTowaruUrl> zdjecia = ZdjeciaTowaruUrl.GetFromXmlFile(sTowar, configAccount);
            zdjecia.Where(z => z.Url == media.url).ToList().ForEach(z => z.EcommerceId = id);
            ZdjeciaTowaruUrl.SaveToXmlFile(sTowar, configAccount, zdjecia, true);
        }


        private static void logApiloError(ConfigAccount configAccount, string message, Exception ex)
        {
            // Every error of this export is logged under exportApilo's name, with the account name
            // in the text and the exception passed along.
            ToolsModel.SaveLog($"{message} (konto '{configAccount.Name}'): {ex.Message}", null, configAccount.Session, 2, nameof(exportApilo), ex);
        }
    }
}
