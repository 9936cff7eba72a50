namespace telverio.EcommerceSync.UI.Models.Responses.WooCommerce
{
    /// <summary>
    /// A settings group of the shop (GET settings). No field of it is read.
    /// </summary>
    public class ResponseWooCommerceSettingGetList
    {
    }
}
