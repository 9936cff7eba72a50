namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Delivery note (WZ) of the Pridarex B2B shop (an item of the WZ list). No field of it is read.
    /// </summary>
    public class ResponsePridarexB2BWzGetList
    {
    }
}
