/*
 * Maps a category dictionary item to an Apilo category, reading both its own and its parent's
 * e-commerce IDs from the same dictionary item feature.
 */
using Soneta.Business;
using Soneta.Business.Db;
using static Soneta.Business.Db.BusinessModule;
using telverio.EcommerceSync.UI.Models.Tellatro;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Apilo;

/// <summary>
/// Klasa reprezentująca kategorię przeznaczoną do wysłania do Apilo.
/// </summary>
public class InsertApiloWarehouseCategory : IInsertUpdate
{
    [Newtonsoft.Json.JsonIgnore]
    public int tellatro_id { get; set; }

    public string name { get; set; }

    public string parentId { get; set; }

    /// <summary>
    /// Json.NET calls this by naming convention, so parentId is left out of the JSON for a root
    /// category or for a parent that has no e-commerce ID yet.
    /// </summary>
    public bool ShouldSerializeparentId()
    {
        return !string.IsNullOrEmpty(parentId);
    }

    /// <summary>
    /// Always sent as 0.
    /// </summary>
    public int sort { get => 0; }

    [Newtonsoft.Json.JsonIgnore]
    public string ecommerce_id { get; set; }

    public static IInsertUpdate GetByDictionaryItem(DictionaryItem kategoria, ConfigAccount configAccount)
    {
        string ecommerceParentId = kategoria.Parent?.Features.GetString(configAccount.TowaryCategoryDictItemFeatureId);
        string ecommerceId = kategoria.Features.GetString(configAccount.TowaryCategoryDictItemFeatureId);

        return new InsertApiloWarehouseCategory
        {
            tellatro_id = kategoria.ID,
            name = kategoria.Value,
            parentId = ecommerceParentId,
            ecommerce_id = ecommerceId
        };
    }
}
