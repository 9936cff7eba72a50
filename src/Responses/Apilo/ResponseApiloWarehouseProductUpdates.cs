namespace telverio.EcommerceSync.UI.Models.Responses.Apilo
{
    /// <summary>
    /// The answer to a bulk quantity and price update: the number of products updated.
    /// </summary>
    public class ResponseApiloWarehouseProductUpdates
    {
        public int updates { get; set; }
    }
}
