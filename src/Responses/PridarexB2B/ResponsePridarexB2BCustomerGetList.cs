namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Customer of the Pridarex B2B shop (an item of the customer list). No field of it is read.
    /// </summary>
    public class ResponsePridarexB2BCustomerGetList
    {
    }
}
