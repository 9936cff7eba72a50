namespace telverio.EcommerceSync.UI.Models.Responses.WooCommerce
{
    /// <summary>
    /// An order of the shop, as listed.
    /// </summary>
    public class ResponseWooCommerceOrderGetList
    {
        public string id { get; set; }
    }
}
