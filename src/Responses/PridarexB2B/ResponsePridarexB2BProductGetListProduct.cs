namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Product of the Pridarex B2B shop (an item of the product list).
    /// </summary>
    public class ResponsePridarexB2BProductGetListProduct
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
