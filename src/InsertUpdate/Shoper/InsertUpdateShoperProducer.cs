/*
 * Maps a dictionary item to a shop producer body whose only serialized field is name, taken from
 * the item's Value. The local ID and the shop id, read from the feature named by
 * TowaryProducerDictItemFeatureId, stay on the object but are excluded from the JSON.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Newtonsoft.Json;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Kasa;
using Soneta.Towary;
using System.Data;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Shoper
{
    public class InsertUpdateShoperProducer: IInsertUpdate
    {
        [JsonIgnore]
        public int tellatro_id { get; set; }
        public string? name { get; set; }
        [JsonIgnore]
        public string? ecommerce_id { get; set; }

        public static IInsertUpdate GetByDictionaryItem(DictionaryItem producent, ConfigAccount configAccount)
        {
            string ecommerce_id = producent.Features.GetString(configAccount.TowaryProducerDictItemFeatureId);

            return new InsertUpdateShoperProducer()
            {
                tellatro_id = producent.ID,
                name = producent.Value,
                ecommerce_id = ecommerce_id
            };
        }
    }
}
