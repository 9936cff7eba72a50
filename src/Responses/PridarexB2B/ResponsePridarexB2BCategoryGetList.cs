namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Product category of the Pridarex B2B shop (an item of the category list).
    /// </summary>
    public class ResponsePridarexB2BCategoryGetList
    {
        public string name { get; set; }
    }
}
