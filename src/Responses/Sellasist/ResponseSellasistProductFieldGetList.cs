/*
 * Describes a product field definition from the Sellasist API and loads every one of them page by
 * page. GetAll requests offset 0 with limit 100, and getAllRecursion asks for the next offset
 * whenever a page holds exactly 100 items, appending later pages to the first page's list.
 */
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Transforms;
using Newtonsoft.Json;
using Soneta.Tools;
using Soneta.Types;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist
{
    public class ResponseSellasistProductFieldGetList : IHaveIdAndName
    {
        [JsonIgnore]
        private const int Limit = 100;
        public string id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string option_type { get; set; }
        public ResponseSellasistProductFieldGetListValue[]
        values { get; set; }
        /// <summary>
        /// Renders name before id, e.g. name "Color" with id "5" gives "Color: 5".
        /// </summary>
        public override string ToString()
        {
            return $"{name}: {id}";
        }

        public static List<ResponseSellasistProductFieldGetList> GetAll(ConfigAccount configAccount)
        {
            int page = 0;
            var items = ApiRequestSenderSellasist.ProductFieldGetList(configAccount, $"offset={page * Limit}&limit={Limit}");
            return ResponseSellasistProductFieldGetList.getAllRecursion(configAccount, items, page);
        }
        private static List<ResponseSellasistProductFieldGetList> getAllRecursion(ConfigAccount configAccount, List<ResponseSellasistProductFieldGetList> list, int page)
        {
            var allItems = list;
            // A page shorter than Limit ends paging; page 1 asks for offset=100, page 2 for
            // offset=200, and a final full page still costs one more, possibly empty, request.
            if (list.Count == ResponseSellasistProductFieldGetList.Limit)
            {
                page++;
                var items = ApiRequestSenderSellasist.ProductFieldGetList(configAccount, $"offset={page * Limit}&limit={Limit}");
                allItems.AddRange(ResponseSellasistProductFieldGetList.getAllRecursion(configAccount, items, page));
            }
            return allItems;
        }
    }
    public class ResponseSellasistProductFieldGetListValue
    {
        public string title { get; set; }
    }
}
