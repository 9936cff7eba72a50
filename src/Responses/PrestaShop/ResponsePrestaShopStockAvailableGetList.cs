using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.PrestaShop
{
    /// <summary>
    /// The stock records found (GET stock_availables with display=full, JSON output).
    /// </summary>
    public class ResponsePrestaShopStockAvailableGetList
    {
        public List<ResponsePrestaShopStockAvailableGetListStockAvailable> stock_availables { get; set; }
    }

    /// <summary>
    /// Stock of a product (id_product_attribute 0) or of one of its combinations, in one shop. All
    /// fields are kept as the shop's text, because an update must send them all back.
    /// </summary>
    public class ResponsePrestaShopStockAvailableGetListStockAvailable
    {
        public string id { get; set; }
        public string id_product { get; set; }
        public string id_product_attribute { get; set; }
        public string id_shop { get; set; }
        public string id_shop_group { get; set; }
        public string quantity { get; set; }
        public string depends_on_stock { get; set; }
        public string out_of_stock { get; set; }
        public string location { get; set; }
    }
}
