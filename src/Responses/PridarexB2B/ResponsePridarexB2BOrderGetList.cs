namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Order of the Pridarex B2B shop (an item of the order list, or one order). No field of it is read.
    /// </summary>
    public class ResponsePridarexB2BOrderGetList
    {
    }
}
