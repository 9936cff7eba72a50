/*
 * Builds the request body that marks a shop product inactive. GetBody wraps one translation with
 * active set to false in a dictionary keyed by the account's language locale, and attaches the
 * shop product id. Both ids carry JsonIgnore, so only the translations map is serialized.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Shoper
{
    public class DeactivateShoperProduct: IInsertUpdate
    {
        [JsonIgnore]
        public int tellatro_id { get; set; }
        public Dictionary<string,DeactivateShoperProductTranslation>? translations { get; set; }
        [JsonIgnore]
        public string? ecommerce_id { get; set; }

        /// <summary>
        /// Only the shop product id is set. tellatro_id keeps its default of 0.
        /// </summary>
        public static IInsertUpdate GetBody(string productId, ConfigAccount configAccount)
        {
            DeactivateShoperProductTranslation deactivateShoperProductTranslation = new DeactivateShoperProductTranslation();
            deactivateShoperProductTranslation.active = false;
            // The map holds exactly one entry, keyed by LanguageLocaleId; a null locale id makes
            // this initializer throw ArgumentNullException.
            Dictionary<string, DeactivateShoperProductTranslation> translations = new Dictionary<string, DeactivateShoperProductTranslation>()
            {
                {configAccount.LanguageLocaleId, deactivateShoperProductTranslation }
            };
        
            return new DeactivateShoperProduct()
            {
                ecommerce_id = productId,
                translations = translations

            };
        }
    }

    public class DeactivateShoperProductTranslation
    {
        public bool active { get; set; }
    }
}
