/*
 * A WooCommerce product category that reads its id and parent id from JSON. GetAllCategories loads
 * every category in pages of 50 and accumulates them in the first page's list. After loading, a
 * caller can use SetParent to link each category to its parent object, and the base class then
 * uses that link to build paths.
 */
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Responses;
using telverio.EcommerceSync.UI.Models.Tools;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Responses.WooCommerce
{
    public class ResponseWooCommerceCategoryGetList : ResponseCategoryGetListCategoryBase
    {
        [JsonIgnore]
        private const int Limit = 50;

        /// <summary>
        /// Maps the base category_id to the WooCommerce id, so path_ids_list and SetParent lookups
        /// use it.
        /// </summary>
        public override string category_id => id;

        public string id { get; set; }

        /// <summary>
        /// The JSON "parent" value goes into this string. The base parent object is excluded from
        /// JSON and is filled in by SetParent.
        /// </summary>
        [JsonProperty("parent")]
        public string parent_id { get; set; }

        public void SetParent(List<ResponseCategoryGetListCategoryBase> categories)
        {
            // The first category whose category_id equals parent_id becomes the parent. If no
            // category matches, parent is null, so the full list must be loaded before this call.
            parent = parent_id.IsNullOrEmptyOrZero() ? null : categories.Where(c => c.category_id == parent_id).FirstOrDefault();
        }

        public static List<ResponseWooCommerceCategoryGetList> GetAllCategories(ConfigAccount configAccount)
        {
            var page = 1;
            var categories = ApiRequestSenderWooCommerce.CategoryGetList(configAccount, $"per_page={Limit}&page={page}");
            return getAllCategoriesRecursion(configAccount, categories, page);
        }

        private static List<ResponseWooCommerceCategoryGetList> getAllCategoriesRecursion(ConfigAccount configAccount, List<ResponseWooCommerceCategoryGetList> categories, int page)
        {
            // all is the same list object as categories, so each later page is appended to the
            // first page's list in place.
            var all = categories;

            // Only a full page of 50 fetches another page. Example: 120 categories take pages of
            // 50, 50 and 20. With exactly 100, a third request returns an empty page and the loop
            // ends.
            if (categories.Count == Limit)
            {
                page++;

                var newCategories = ApiRequestSenderWooCommerce.CategoryGetList(configAccount, $"per_page={Limit}&page={page}");
                all.AddRange(getAllCategoriesRecursion(configAccount, newCategories, page));
            }

            return all;
        }
    }
}
