namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public partial class ConfigAccount
    {
        /// <summary>The Shoper bearer token, fetched with the login and password (ApiClientId, ApiClientSecret).</summary>
        public string ApiAccessTokenShoper { get; set; }
    }
}
