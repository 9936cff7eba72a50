namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Order status of the Pridarex B2B shop (an item of the status list).
    /// </summary>
    public class ResponsePridarexB2BOrderStatusGetListStatus : IHaveIdAndName
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
