using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.Apilo
{
    /// <summary>
    /// One page of the shop's product attributes (GET rest/api/warehouse/attribute/).
    /// </summary>
    public class ResponseApiloWarehouseAttributeGetList
    {
        public List<ResponseApiloWarehouseAttributeGetListAttribute> attributes { get; set; }

        /// <summary>
        /// Number of attributes in the shop, across all pages.
        /// </summary>
        public int totalCount { get; set; }
    }

    /// <summary>
    /// A product attribute with its predefined values (attributeFeatures).
    /// </summary>
    public class ResponseApiloWarehouseAttributeGetListAttribute
    {
        public string id { get; set; }

        public string type { get; set; }

        public List<ResponseApiloWarehouseAttributeGetListAttributeFeature> attributeFeatures { get; set; }
    }

    public class ResponseApiloWarehouseAttributeGetListAttributeFeature
    {
        public string id { get; set; }

        public string value { get; set; }
    }
}
