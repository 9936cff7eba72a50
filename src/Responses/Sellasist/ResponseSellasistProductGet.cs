/*
 * Models a Sellasist product with its categories, images, description cells and variants, plus the
 * slimmer list entry used to enumerate products. GetAllProducts either fetches the single product
 * named by importProductId or, for other import types, pages through
 * ResponseSellasistProductGetList 100 at a time and then requests each product by id. Variants
 * build a display name from the parent name and their property names, and map their properties to
 * variant ids through the full variant property list.
 */
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Params;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist
{
    public class ResponseSellasistProductGet  // Product
    {
        public static List<ResponseSellasistProductGet> GetAllProducts(ConfigAccount configAccount, ImportType importType, string importProductId)
        {
            // importProductId is read only in this branch.
            if (importType == ImportType.One)
            {
                var item = ApiRequestSenderSellasist.ProductGet(configAccount, importProductId);
                return new List<ResponseSellasistProductGet>() { item };
            }
            else
            {
                // Other import types cost one list request per page of 100 plus one detail request
                // per product: 250 products make 3 list calls and 250 detail calls.
                var list = ResponseSellasistProductGetList.GetAllProducts(configAccount);
                var items = new List<ResponseSellasistProductGet>();
                foreach (var l in list)
                {
                    items.Add(ApiRequestSenderSellasist.ProductGet(configAccount, l.id));
                }
                return items;
            }
        }
        public string id { get; set; }
        public string title { get; set; }
        public decimal? price { get; set; }
        public double? vat { get; set; }
        public double? quantity { get; set; }
        public string catalog_number { get; set; }
        public string ean { get; set; }
        public string symbol { get; set; }
        public string location { get; set; }
        public double? weight { get; set; }
        public string status { get; set; }
        /// <summary>
        /// True only when status is exactly the string "1"; null or any other value counts as
        /// inactive.
        /// </summary>
        public bool status_is_active { get => status == "1"; }
        public string manufacturer_id { get; set; }
        public List<ResponseSellasistProductGetCategory> categories { get; set; }
        public List<ResponseSellasistProductGetImage> images { get; set; }
        public List<ResponseSellasistProductGetDescription> description { get; set; }
        /// <summary>
        /// Content of the first description entry whose datacell_id is "13", or null when
        /// description is null or holds no such entry.
        /// </summary>
        public string description_string { get => description?.Where(d => d.datacell_id == "13")?.FirstOrDefault()?.content; }
        public List<ResponseSellasistProductGetVariant> variants { get; set; }
    }
    public class ResponseSellasistProductGetCategory
    {
        public string id { get; set; }
        public string title { get; set; }
        public string parent { get; set; }
    }
    public class ResponseSellasistProductGetImage
    {
        public string key { get; set; }
        public string original { get; set; }
        public string thumb { get; set; }
    }
    public class ResponseSellasistProductGetDescription
    {
        public string datacell_id { get; set; }
        public string datacell_name { get; set; }
        public string content { get; set; }
    }
    public class ResponseSellasistProductGetVariant
    {
        public string id { get; set; }
        public double? quantity { get; set; }
        public decimal? price { get; set; }
        public string ean { get; set; }
        public string catalog { get; set; }
        public string symbol { get; set; }
        public string status { get; set; }
        public ResponseSellasistProductGetVariantProperty[] properties { get; set; }
        /// <summary>
        /// Joins the parent name and each property name with single spaces, then drops the trailing
        /// space: "Shirt" with properties "Red" and "XL" gives "Shirt Red XL"; with no properties
        /// it returns the parent name alone.
        /// </summary>
        public string getName(string parentName)
        {
            var name = parentName + " ";
            foreach (var property in this.properties ?? new ResponseSellasistProductGetVariantProperty[0])
            {
                name += property.name + " ";
            }
            if (name.Length > 0)
            {
                name = name.Substring(0, name.Length - 1);
            }
            return name;
        }
        /// <summary>
        /// Keys are the variant_id of the allVariantProperties entry whose id matches the
        /// property's property_id, and values are that property_id; unmatched properties and empty
        /// variant_ids are skipped, and Dictionary.Add throws if two properties resolve to the same
        /// variant_id.
        /// </summary>
        public Dictionary<string, string> getOptions(List<ResponseSellasistVariantPropertyGetList> allVariantProperties)
        {
            var options = new Dictionary<string, string>();
            if (allVariantProperties != null && this.properties != null && this.properties.Length > 0)
            {
                foreach (var property in this.properties)
                {
                    var variantPropertyListOption = allVariantProperties.Where(vp => vp.id == property.property_id)?.FirstOrDefault();
                    var optionKey = variantPropertyListOption?.variant_id;
                    if (!string.IsNullOrEmpty(optionKey))
                    {
                        options.Add(optionKey, property.property_id);
                    }
                }
            }
            return options;
        }
    }
    public class ResponseSellasistProductGetVariantProperty
    {
        public string property_id { get; set; }
        public string name { get; set; }
    }
    /// <summary>
    /// One entry of the product list; GetAllProducts above reads only its id to fetch the full
    /// product.
    /// </summary>
    public class ResponseSellasistProductGetList  // ProductGetList
    {
        [JsonIgnore]
        private const int Limit = 100;
        public static List<ResponseSellasistProductGetList> GetAllProducts(ConfigAccount configAccount)
        {
            int page = 0;
            var products = ApiRequestSenderSellasist.ProductGetList(configAccount, $"offset={page * Limit}&limit={Limit}");
            return getAllProductsRecursion(configAccount, products, page);
        }
        private static List<ResponseSellasistProductGetList> getAllProductsRecursion(ConfigAccount configAccount, List<ResponseSellasistProductGetList> products, int page)
        {
            var allProducts = products;
            // A full page of 100 triggers a request at the next offset, with later pages appended
            // to the first page's list.
            if (products.Count == ResponseSellasistProductGetList.Limit)
            {
                page++;
                var productsNext = ApiRequestSenderSellasist.ProductGetList(configAccount, $"offset={page * Limit}&limit={Limit}");
                allProducts.AddRange(getAllProductsRecursion(configAccount, productsNext, page));
            }
            return allProducts;
        }
        public string id { get; set; }
        public string name { get; set; }
        public string catalog_number { get; set; }
        public string ean { get; set; }
        public string symbol { get; set; }
        public string location { get; set; }
    }
}
