namespace telverio.EcommerceSync.UI.Models.Responses.Shoper
{
    /// <summary>A stock of the Shoper stock list: a product's main stock (extended 0) or a variant (extended 1).</summary>
    public class ResponseShoperProductStockGetListProductStock
    {
        public string stock_id { get; set; }
    }
}
