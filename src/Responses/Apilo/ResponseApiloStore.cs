namespace telverio.EcommerceSync.UI.Models.Responses.Apilo
{
    /// <summary>
    /// A created record (an order, a document of an order, an image of a product): only the id given
    /// by the shop is read.
    /// </summary>
    public class ResponseApiloStore
    {
        public string id { get; set; }
    }
}
