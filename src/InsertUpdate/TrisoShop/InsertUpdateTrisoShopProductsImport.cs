/*
 * Builds the JSON request body for a bulk product import from a list of stock items. GetByTowary
 * turns each non-service item into a product record, reading values from configured feature names
 * and account settings. Each record keeps the account settings, whether the product is new, and
 * the export mode. Newtonsoft.Json's ShouldSerialize methods check these when the body is
 * serialized, so which fields are sent is decided at serialization time, not when the values are
 * filled in.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using Newtonsoft.Json;
using Soneta.Towary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.TrisoShop;

//https://trisoshop.com/api/index.php?url=products/import
//https://trisoshop.com/pl/api/docs/#tag/Towary/operation/importPodstawy

public class InsertUpdateTrisoShopProductsImport
{
    /// <summary>
    /// Serialized as the top-level array, with one entry for each item that was converted without
    /// error.
    /// </summary>
    public List<InsertUpdateTrisoShopProductsImportProduct> products { get; set; }

    /// <summary>
    /// A failure while building one item is logged and that item is left out, so the returned list
    /// can be shorter than the input.
    /// </summary>
    public static InsertUpdateTrisoShopProductsImport GetByTowary(List<Towar> towary, ConfigAccount configAccount, ExportMode exportMode, string logsPath)
    {
        List<InsertUpdateTrisoShopProductsImportProduct> _products = new();

        // Fetched once for the whole batch and reused for every price lookup in the loop.
        var handelModule = Soneta.Handel.HandelModule.GetInstance(configAccount.Session);

        // Items of type Usługa are skipped entirely and never reach the export.
        foreach (var _towar in towary.Where(t => t.Typ != Soneta.Towary.TypTowaru.Usługa))
        {
            try
            {
                var towarFId = _towar.Features.GetString(configAccount.TowaryFeatureId);
                // An empty, null or zero remote id marks the item as not yet exported. That flag
                // becomes the record's insert mode, which forces the name into the body.
                var isNew = towarFId.IsNullOrEmptyOrZero();

                // New items get a null id, and existing ids are trimmed so stray whitespace in the
                // feature value is not sent.
                towarFId = isNew ? null : towarFId.Trim();

                var nazwaProduktuWariantu = _towar.Features.GetString(configAccount.WariantyFeatureProductName);

                // A non-empty variant product-name feature overrides the item's own name.
                string nazwaProduktu = string.IsNullOrEmpty(nazwaProduktuWariantu) ? _towar.Nazwa : nazwaProduktuWariantu;

                double? stock = null;
                // Stock is read only when a feature name is configured; otherwise it stays null,
                // and weight below follows the same rule.
                if (!string.IsNullOrEmpty(configAccount.TowaryFeatureIloscExport))
                    stock = _towar.Features.GetDouble(configAccount.TowaryFeatureIloscExport);

                decimal? cenaTowaru = null;
                if (configAccount.TowaryCzySyncExportCena)
                {
                    // The price is looked up only when price sync is on, using the configured
                    // price definition and the net or gross kind.
                    cenaTowaru = TowaryTools.GetCenaTowaruByNazwaDefinicjiAndRodzajCeny(handelModule, _towar, configAccount.TowaryDefinicjaCeny, configAccount.TowaryRodzajCeny);
                }
                
                double? waga = null;
                if (!string.IsNullOrEmpty(configAccount.TowaryFeatureWeight))
                    waga = _towar.Features.GetDouble(configAccount.TowaryFeatureWeight);

                // price_kind is "1" for net prices and "2" otherwise. vat_value scales the cast
                // VAT rate by 100, so a rate that casts to 0.23 becomes 23. hidden is 0 when no
                // active-flag feature is configured and otherwise the inverse of that flag: true
                // gives 0, false gives 1. producer_id is the first id from the producer lookup, or
                // null when the lookup returns none.
                _products.Add(new InsertUpdateTrisoShopProductsImportProduct(configAccount, isNew, exportMode)
                {
                    id = towarFId,
                    symbol = SyncTowaryHelpers.GetKodWithPrefiksAndSufiks(configAccount, _towar, configAccount.TowaryCzySyncExportSku),
                    ean = _towar.EAN,
                    name = nazwaProduktu,
                    desc_long = !string.IsNullOrEmpty(configAccount.TowaryFeatureDescription) ? _towar.Features.GetString(configAccount.TowaryFeatureDescription) : null,
                    store = stock,
                    price = cenaTowaru,
                    price_kind = configAccount.TowaryRodzajCeny == TowaryRodzajCeny.Netto ? "1" : "2",
                    vat_value = (double)_towar.ProcentVAT * 100,
                    weight = waga,
                    location = !string.IsNullOrEmpty(configAccount.TowaryFeatureWarehouseLocation) ? _towar.Features.GetString(configAccount.TowaryFeatureWarehouseLocation) : null,
                    categories_ids = configAccount.TowaryCzySyncExportCategory ? TowaryTools.GetDictItemEcommerceId(_towar, configAccount, SyncDictionaryItemsType.Categories, true) : null,
                    producer_id = configAccount.TowaryCzySyncExportProducer ? TowaryTools.GetDictItemEcommerceId(_towar, configAccount, SyncDictionaryItemsType.Producers, true).FirstOrDefault() : null,
                    unit = _towar.Jednostka.Kod,
                    hidden = !string.IsNullOrEmpty(configAccount.TowaryFeatureIsActive) ? (_towar.Features.GetBool(configAccount.TowaryFeatureIsActive) ? 0 : 1) : 0,
                    gallery = configAccount.TowaryCzySyncExportZdjecia && exportMode == ExportMode.TowaryZdjecia ? TowaryTools.GetImagesUrlsOrBase64(_towar, configAccount).ToArray() : null
                });
            }
            catch (Exception e)
            {
                // The log entry names the item by its text form, and the loop then moves on to the
                // next item.
                ToolsModel.SaveLog($"Błąd towaru przy dodawaniu do kolekcji: '{_towar}'", logsPath, configAccount.Session, 2, System.Reflection.MethodBase.GetCurrentMethod().Name, e);
            }
        }

        return new()
        {
            products = _products
        };
    }
}

/// <summary>
/// One product entry of the import body. Its private fields are not written to JSON and serve only
/// the ShouldSerialize checks.
/// </summary>
public class InsertUpdateTrisoShopProductsImportProduct
{
    private ConfigAccount configAccount;
    private bool insertMode;
    private ExportMode exportMode;

    public InsertUpdateTrisoShopProductsImportProduct(ConfigAccount _configAccount, bool _insertMode, ExportMode _exportMode)
    {
        configAccount = _configAccount;
        insertMode = _insertMode;
        exportMode = _exportMode;
    }

    /// <summary>
    /// id has no ShouldSerialize method, so whether it is written does not depend on the account
    /// settings.
    /// </summary>
    public string id { get; set; }
    public string? name { get; set; }
    /// <summary>
    /// Newtonsoft.Json calls this before writing name: a new product always gets its name, and an
    /// existing one only when name sync is enabled.
    /// </summary>
    public bool ShouldSerializename()
    {
        return configAccount.TowaryCzySyncExportNazwa || insertMode;
    }
    public string? symbol { get; set; }
    public bool ShouldSerializesymbol()
    {
        return configAccount.TowaryCzySyncExportSku;
    }
    public string? ean { get; set; }
    public bool ShouldSerializeean()
    {
        return configAccount.TowaryCzySyncExportEan;
    }
    public List<string> categories_ids { get; set; }
    public bool ShouldSerializecategories_ids()
    {
        return configAccount.TowaryCzySyncExportCategory;
    }
    public string? producer_id { get; set; }
    public bool ShouldSerializeproducer_id()
    {
        return configAccount.TowaryCzySyncExportProducer;
    }
    public decimal? price { get; set; }
    public bool ShouldSerializeprice()
    {
        return configAccount.TowaryCzySyncExportCena;
    }
    public string price_kind { get; set; }
    /// <summary>
    /// Uses the same flag as price, so the price kind is never sent without the price.
    /// </summary>
    public bool ShouldSerializeprice_kind()
    {
        return configAccount.TowaryCzySyncExportCena;
    }
    public double? vat_value { get; set; }
    public bool ShouldSerializevat_value()
    {
        return configAccount.TowaryCzySyncExportStVat;
    }
    public double? store { get; set; }
    public bool ShouldSerializestore()
    {
        return configAccount.TowaryCzySyncExportIlosc;
    }
    public string? unit { get; set; }
    /// <summary>
    /// unit is tied to the quantity flag rather than a unit flag, so it is sent together with
    /// store.
    /// </summary>
    public bool ShouldSerializeunit()
    {
        return configAccount.TowaryCzySyncExportIlosc;
    }
    public double? weight { get; set; }
    public bool ShouldSerializeweight()
    {
        return configAccount.TowaryCzySyncExportWeight;
    }
    /// <summary>
    /// There is no ShouldSerialize method for hidden, so it is written in every entry.
    /// </summary>
    public int hidden { get; set; }
    public string[]? gallery { get; set; }
    public bool ShouldSerializegallery()
    {
        // Repeats the condition GetByTowary uses to fill gallery, so images are sent only in the
        // photo export mode with photo sync enabled.
        return configAccount.TowaryCzySyncExportZdjecia && exportMode == ExportMode.TowaryZdjecia;
    }
    public string? desc_long { get; set; }
    public bool ShouldSerializedesc_long()
    {
        return configAccount.TowaryCzySyncExportDescription;
    }
    public string? location { get; set; }
    public bool ShouldSerializelocation()
    {
        return configAccount.TowaryCzySyncExportLokalizacja;
    }
}
