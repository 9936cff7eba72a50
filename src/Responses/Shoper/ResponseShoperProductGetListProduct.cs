namespace telverio.EcommerceSync.UI.Models.Responses.Shoper
{
    /// <summary>A product of the Shoper product list.</summary>
    public class ResponseShoperProductGetListProduct
    {
        public string product_id { get; set; }
    }
}
