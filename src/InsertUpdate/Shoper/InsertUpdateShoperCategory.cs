/*
 * Maps a dictionary item to a shop category body. The shop ids of the item and of its parent are
 * read from the feature named by TowaryCategoryDictItemFeatureId. The item's Value becomes the
 * name of a single active translation keyed by the account locale, and order is fixed at 0. The
 * ids stay out of the JSON, while parent_id, order and translations are serialized.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Newtonsoft.Json;
using System.Collections.Generic;
using Soneta.Business.Db;
using Soneta.Kasa;
using System.Data;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Shoper
{
    public class InsertUpdateShoperCategory : IInsertUpdate
    {
        [JsonIgnore]
        public int tellatro_id { get; set; }
        public string? parent_id { get; set; }
        public int order { get; set; }
        public Dictionary<string,InsertUpdateShoperCategoryTranslation>? translations { get; set; }
        [JsonIgnore]
        public string? ecommerce_id { get; set; }

        public static IInsertUpdate GetByDictionaryItem(DictionaryItem kategoria, ConfigAccount configAccount)
        {
            // An item without a Parent gets parent_id "0". Otherwise the parent's own feature
            // value is used, so that feature must already hold the parent's shop id for the link
            // to be correct.
            string parent_id = kategoria.Parent == null ? "0" : kategoria.Parent.Features.GetString(configAccount.TowaryCategoryDictItemFeatureId);

            // Read from the same feature definition as the parent id, so both ends of the parent
            // link come from one id source.
            string ecommerce_id = kategoria.Features.GetString(configAccount.TowaryCategoryDictItemFeatureId);

            InsertUpdateShoperCategoryTranslation insertUpdateShoperCategoryTranslation = new InsertUpdateShoperCategoryTranslation()
            {
                name = kategoria.Value,
                active = true
            };

            Dictionary<string, InsertUpdateShoperCategoryTranslation> translations = new Dictionary<string, InsertUpdateShoperCategoryTranslation>()
            {
                { configAccount.LanguageLocaleId , insertUpdateShoperCategoryTranslation}
            };

            return new InsertUpdateShoperCategory()
            {
                tellatro_id = kategoria.ID,
                parent_id = parent_id,
                order = 0,
                translations = translations,
                ecommerce_id = ecommerce_id
        };
        }
    }

    public class InsertUpdateShoperCategoryTranslation
    {
        public string? name {  get; set; }
        public bool active { get; set; }
    }
}
