namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Customer of the Pridarex B2B shop (an item of the customer list).
    /// </summary>
    public class ResponsePridarexB2BCustomerGetList
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
