namespace telverio.EcommerceSync.UI.Models.Responses.Apilo
{
    /// <summary>
    /// An uploaded file (media); its uuid is what a product image or an order document refers to.
    /// </summary>
    public class ResponseApiloMediaStore
    {
        public string uuid { get; set; }
    }
}
