namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Unit of measure of the Pridarex B2B shop (an item of the unit list). No field of it is read.
    /// </summary>
    public class ResponsePridarexB2BUnitGetList
    {
    }
}
