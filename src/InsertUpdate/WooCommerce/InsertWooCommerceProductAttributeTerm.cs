using Newtonsoft.Json;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.WooCommerce
{
    /// <summary>
    /// Body for adding a term (value) to a product attribute.
    /// </summary>
    public class InsertWooCommerceProductAttributeTerm
    {
        [JsonIgnore]
        public int tellatro_id { get; set; }

        public string name { get; set; }
    }
}
