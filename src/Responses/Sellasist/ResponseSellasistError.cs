namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist
{
    /// <summary>
    /// Error body of the Sellasist API: {"error": code, "message": text}.
    /// </summary>
    public class ResponseSellasistError
    {
        public string error { get; set; }
        public string message { get; set; }
    }
}
