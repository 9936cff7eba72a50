namespace telverio.EcommerceSync.UI.Models.Responses.Shoper
{
    /// <summary>Shoper error body: {"error": code, "error_description": text}.</summary>
    public class ResponseShoperError
    {
        public string error { get; set; }
        public string error_description { get; set; }
    }
}
