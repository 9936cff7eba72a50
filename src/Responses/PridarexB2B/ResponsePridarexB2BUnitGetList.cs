namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Unit of measure of the Pridarex B2B shop (an item of the unit list).
    /// </summary>
    public class ResponsePridarexB2BUnitGetList
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
