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

        /// <summary>
        /// The stored token, or null when the element is missing, empty or not a token JSON.
        /// </summary>
        public static ResponseEbayAccessToken GetFromXmlFile(XmlNode accountNode) => XmlTools.GetNodeJson<ResponseEbayAccessToken>(accountNode, XmlNodeName);
    }
}
