using System.Xml;
using telverio.EcommerceSync.UI.Models.Tellatro;

namespace telverio.EcommerceSync.UI.Models.Responses.Allegro
{
    /// <summary>
    /// Allegro OAuth token (the body of the token request), kept as JSON in the account's
    /// ApiAccessTokenOAuthAllegro element.
    /// </summary>
    public class ResponseAllegroAccessToken
    {
        public const string XmlNodeName = "ApiAccessTokenOAuthAllegro";

        /// <summary>
        /// The stored token, or null when the element is missing, empty or not a token JSON.
        /// </summary>
        public static ResponseAllegroAccessToken GetFromXmlFile(XmlNode accountNode) => XmlTools.GetNodeJson<ResponseAllegroAccessToken>(accountNode, XmlNodeName);
    }
}
