namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Delivery note (WZ) of the Pridarex B2B shop (an item of the WZ list).
    /// </summary>
    public class ResponsePridarexB2BWzGetList
    {
        public string id { get; set; }
    }
}
