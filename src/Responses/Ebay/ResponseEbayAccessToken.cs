using Newtonsoft.Json;
using System.Xml;
using telverio.EcommerceSync.UI.Models.Tellatro;

namespace telverio.EcommerceSync.UI.Models.Responses.Ebay
{
    /// <summary>
    /// eBay OAuth user token (the body of the token request), kept as JSON in the account's
    /// ApiAccessTokenOAuthEbay element.
    /// </summary>
    public class ResponseEbayAccessToken
    {
        public const string XmlNodeName = "ApiAccessTokenOAuthEbay";

        public string access_token { get; set; }
        public string token_type { get; set; }
        /// <summary>
        /// Seconds of validity of the access token.
        /// </summary>
        public int expires_in { get; set; }
        public string refresh_token { get; set; }
        /// <summary>
        /// Seconds of validity of the refresh token.
        /// </summary>
        public int refresh_token_expires_in { get; set; }

        /// <summary>
        /// The stored token, or null when the element is missing, empty or not a token JSON.
        /// </summary>
        public static ResponseEbayAccessToken GetFromXmlFile(XmlNode accountNode)
        {
            string json = XmlTools.GetNodeText(accountNode, XmlNodeName);
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<ResponseEbayAccessToken>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
