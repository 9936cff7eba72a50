using System.Xml;
using telverio.EcommerceSync.UI.Models.Tellatro;

namespace telverio.EcommerceSync.UI.Models.Responses.Apilo
{
    /// <summary>
    /// Apilo OAuth token (the body of the token request), kept as JSON in the account's
    /// ApiAccessTokenOAuth2 element.
    /// </summary>
    public class ResponseApiloAccessTokenGet
    {
        public const string XmlNodeName = "ApiAccessTokenOAuth2";

        public string accessToken { get; set; }

        /// <summary>
        /// The stored token, or null when the element is missing, empty or not a token JSON.
        /// </summary>
        public static ResponseApiloAccessTokenGet GetFromXmlFile(XmlNode accountNode) => XmlTools.GetNodeJson<ResponseApiloAccessTokenGet>(accountNode, XmlNodeName);
    }
}
