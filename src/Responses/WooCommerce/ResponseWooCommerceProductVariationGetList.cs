namespace telverio.EcommerceSync.UI.Models.Responses.WooCommerce
{
    /// <summary>
    /// A variation of a product, as listed or as returned after a create or an update.
    /// </summary>
    public class ResponseWooCommerceProductVariationGetList
    {
        public string id { get; set; }
    }
}
