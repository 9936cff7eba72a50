using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.WooCommerce
{
    /// <summary>
    /// A term (value) of a product attribute, e.g. "Czerwony" of "Kolor".
    /// </summary>
    public class ResponseWooCommerceProductAttributeTermGetList
    {
        [JsonIgnore]
        private const int Limit = 100;

        public string name { get; set; }

        /// <summary>
        /// All terms of the attribute, read in pages of 100 from page 1 until a page comes back with
        /// fewer than 100 terms.
        /// </summary>
        public static List<ResponseWooCommerceProductAttributeTermGetList> GetAllProductAttributeTerms(ConfigAccount configAccount, string attributeId)
        {
            List<ResponseWooCommerceProductAttributeTermGetList> terms = new();
            int page = 0;
            List<ResponseWooCommerceProductAttributeTermGetList> pageTerms;
            do
            {
                page++;
                pageTerms = ApiRequestSenderWooCommerce.ProductAttributeTermGetList(configAccount, attributeId, $"per_page={Limit}&page={page}");
                terms.AddRange(pageTerms);
            }
            while (pageTerms.Count == Limit);

            return terms;
        }
    }
}
