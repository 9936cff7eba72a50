/*
 * Builds the request body for adding a producer from a dictionary entry. Only name is written to
 * JSON, while the local ID and the stored remote id stay on the object for the caller.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Newtonsoft.Json;
using Soneta.Business.Db;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.TrisoShop;

//https://trisoshop.com/api/index.php?url=producer/add

public class InsertUpdateTrisoShopProductsProducer : IInsertUpdate
{
    [JsonIgnore]
    public int tellatro_id { get; set; }
    public string name { get; set; }
    [JsonIgnore]
    public string? ecommerce_id { get; set; }

    public static IInsertUpdate GetByDictionaryItem(DictionaryItem producent, ConfigAccount configAccount)
    {
        // The remote id comes from the configured producer feature and can be empty for a producer
        // not yet sent.
        var ecommerceId = producent.Features.GetString(configAccount.TowaryProducerDictItemFeatureId);

        return new InsertUpdateTrisoShopProductsProducer()
        {
            tellatro_id = producent.ID,
            name = producent.Value,
            ecommerce_id = ecommerceId
        };
    }
}
