using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using Newtonsoft.Json;
using Soneta.Towary;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.PrestaShop
{
    /// <summary>
    /// Body for updating the stock record of a product or of a combination (variant): the shop's
    /// record as read, with the quantity and the location taken from the good when their export is
    /// on. The webservice replaces the whole record, so every field is sent back.
    /// </summary>
    public class InsertUpdatePrestaShopStockAvailable : IInsertUpdate, IHaveFullXml
    {
        [JsonIgnore]
        public int tellatro_id { get; set; }

        /// <summary>
        /// Id of the shop's stock record.
        /// </summary>
        [JsonIgnore]
        public string ecommerce_id { get; set; }

        [JsonIgnore]
        public string fullXml { get; set; }

        /// <summary>
        /// Null when the good has no shop id (WariantyFeatureId for a variant, else TowaryFeatureId)
        /// or the shop has no stock record for it. With several shops the first record is taken.
        /// </summary>
        public static InsertUpdatePrestaShopStockAvailable? GetByTowar(ConfigAccount configAccount, Towar towar, bool isWariant)
        {
            string productId = towar.Features.GetString(configAccount.TowaryFeatureId);
            string combinationId = isWariant ? towar.Features.GetString(configAccount.WariantyFeatureId) : "0";
            if (isWariant ? combinationId.IsNullOrEmptyOrZero() : productId.IsNullOrEmptyOrZero())
            {
                return null;
            }

            // Combination ids are unique in the shop, so a variant is found by its own id alone.
            string filter = isWariant
                ? $"filter[id_product_attribute]=[{combinationId}]"
                : $"filter[id_product]=[{productId}]&filter[id_product_attribute]=[0]";
            var stock = ApiRequestSenderPrestaShop.StockAvailableGetList(configAccount, filter).FirstOrDefault();
            if (stock == null)
            {
                return null;
            }

            string quantity = configAccount.TowaryCzySyncExportIlosc
                ? ((int)towar.Features.GetDouble(configAccount.TowaryFeatureIloscExport)).ToString(CultureInfo.InvariantCulture)
                : stock.quantity;
            string location = configAccount.TowaryCzySyncExportLokalizacja && !string.IsNullOrEmpty(configAccount.TowaryFeatureWarehouseLocation)
                ? towar.Features.GetString(configAccount.TowaryFeatureWarehouseLocation)
                : stock.location;

            XElement xml = new XElement("prestashop",
                new XElement("stock_available",
                    new XElement("id", stock.id),
                    new XElement("id_product", stock.id_product),
                    new XElement("id_product_attribute", stock.id_product_attribute),
                    new XElement("id_shop", stock.id_shop),
                    new XElement("id_shop_group", stock.id_shop_group),
                    new XElement("quantity", quantity),
                    new XElement("depends_on_stock", stock.depends_on_stock),
                    new XElement("out_of_stock", stock.out_of_stock),
                    new XElement("location", location ?? "")));

            return new InsertUpdatePrestaShopStockAvailable
            {
                tellatro_id = towar.ID,
                ecommerce_id = stock.id,
                fullXml = xml.ToString(SaveOptions.DisableFormatting)
            };
        }
    }
}
