namespace telverio.EcommerceSync.UI.Models.Responses.Apilo
{
    /// <summary>
    /// A created order, or a document attached to an order: only the id given by the shop is read.
    /// </summary>
    public class ResponseApiloOrderStore
    {
        public string id { get; set; }
    }
}
