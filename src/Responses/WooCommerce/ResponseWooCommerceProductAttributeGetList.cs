using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.WooCommerce
{
    /// <summary>
    /// A global product attribute of the shop (e.g. "Kolor"); its values are the terms.
    /// </summary>
    public class ResponseWooCommerceProductAttributeGetList
    {
        public string id { get; set; }

        public string name { get; set; }

        /// <summary>
        /// All attributes of the shop. The attribute list is not paged by the shop, so one request
        /// gets them all.
        /// </summary>
        public static List<ResponseWooCommerceProductAttributeGetList> GetAllProductAttributes(ConfigAccount configAccount)
        {
            return ApiRequestSenderWooCommerce.ProductAttributeGetList(configAccount);
        }
    }
}
