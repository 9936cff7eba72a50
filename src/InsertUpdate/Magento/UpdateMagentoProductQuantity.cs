/*
 * Two plain data classes nest a product's stock quantity, a double, as stock_item.qty, with the
 * property names written as snake_case field names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Magento
{
    public class UpdateMagentoProductQuantityExtensionAttributes
    {
        public UpdateMagentoProductQuantityExtensionAttributesStockItem stock_item { get; set; }
    }
    public class UpdateMagentoProductQuantityExtensionAttributesStockItem
    {
        public double qty { get; set; }
    }
}
