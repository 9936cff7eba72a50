using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.Magento
{
    /// <summary>
    /// One page of product attributes (GET products/attributes with searchCriteria).
    /// </summary>
    public class ResponseMagentoProductAttributeSearchResult
    {
        public List<ResponseMagentoProductAttributeGetList> items { get; set; }

        /// <summary>
        /// Number of attributes across all pages.
        /// </summary>
        public int total_count { get; set; }
    }

    /// <summary>
    /// A product attribute with its input type and, for select and multiselect, its options.
    /// </summary>
    public class ResponseMagentoProductAttributeGetList
    {
        [JsonIgnore]
        private const int Limit = 100;

        public string attribute_id { get; set; }

        public string attribute_code { get; set; }

        /// <summary>
        /// e.g. "text", "select", "multiselect".
        /// </summary>
        public string frontend_input { get; set; }

        public List<ResponseMagentoProductAttributeGetListOption> options { get; set; }

        /// <summary>
        /// All product attributes, read in pages of 100 until the total count is reached. The shop
        /// answers a page past the end with the last page again, so the count, not an empty page,
        /// ends the loop (an empty page also ends it).
        /// </summary>
        public static List<ResponseMagentoProductAttributeGetList> GetAllProductAttributes(ConfigAccount configAccount)
        {
            List<ResponseMagentoProductAttributeGetList> attributes = new();
            int page = 0;
            while (true)
            {
                page++;
                ResponseMagentoProductAttributeSearchResult result = ApiRequestSenderMagento.ProductAttributeGetList(configAccount,
                    $"searchCriteria[pageSize]={Limit}&searchCriteria[currentPage]={page}");
                var items = result?.items ?? new List<ResponseMagentoProductAttributeGetList>();
                attributes.AddRange(items);

                if (items.Count == 0 || attributes.Count >= result.total_count)
                {
                    return attributes;
                }
            }
        }
    }

    public class ResponseMagentoProductAttributeGetListOption
    {
        public string label { get; set; }

        public string value { get; set; }
    }
}
