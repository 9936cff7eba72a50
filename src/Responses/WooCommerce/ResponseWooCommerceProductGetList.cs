namespace telverio.EcommerceSync.UI.Models.Responses.WooCommerce
{
    /// <summary>
    /// A product of the shop, as listed or as returned after a create or an update.
    /// </summary>
    public class ResponseWooCommerceProductGetList
    {
        public string id { get; set; }

        public string name { get; set; }
    }
}
