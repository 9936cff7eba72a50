namespace telverio.EcommerceSync.UI.Models.Responses.Magento
{
    /// <summary>
    /// A custom attribute of a product: its code and its raw value (text, option code or codes).
    /// </summary>
    public class ResponseMagentoProductGetListProductCustomAttribute
    {
        public string attribute_code { get; set; }

        public object value { get; set; }
    }
}
