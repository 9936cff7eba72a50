using Soneta.Towary;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// One photo URL of a good with the photo's id in the shop; the list is kept as XML in the goods
    /// feature named by the account (TowaryFeaturePhotosUrls).
    /// </summary>
    public class ZdjeciaTowaruUrl
    {
        public string Url { get; set; }
        public string EcommerceId { get; set; }

        public static List<ZdjeciaTowaruUrl> GetFromXmlFile(Towar towar, ConfigAccount configAccount)
        {
            List<ZdjeciaTowaruUrl> result = new List<ZdjeciaTowaruUrl>();
            if (string.IsNullOrEmpty(configAccount.TowaryFeaturePhotosUrls))
            {
                return result;
            }
            XmlDocument doc = XmlTools.Parse(towar.Features.GetString(configAccount.TowaryFeaturePhotosUrls));
            if (doc == null)
            {
                return result;
            }
            foreach (XmlNode node in doc.SelectNodes("//Zdjecie"))
            {
                result.Add(new ZdjeciaTowaruUrl
                {
                    Url = XmlTools.GetNodeText(node, "Url"),
                    EcommerceId = XmlTools.GetNodeText(node, "EcommerceId")
                });
            }
            return result;
        }

        /// <summary>Writes the list into the feature; without isWithEcommerceId the shop ids are cleared.</summary>
        public static void SaveToXmlFile(Towar towar, ConfigAccount configAccount, List<ZdjeciaTowaruUrl> zdjecia, bool isWithEcommerceId)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Zdjecia");
            doc.AppendChild(root);
            foreach (ZdjeciaTowaruUrl zdjecie in zdjecia)
            {
                XmlElement node = doc.CreateElement("Zdjecie");
                XmlTools.AddXmlNode(ref node, doc, "Url", zdjecie.Url);
                XmlTools.AddXmlNode(ref node, doc, "EcommerceId", isWithEcommerceId ? zdjecie.EcommerceId : "");
                root.AppendChild(node);
            }
            towar.Features[configAccount.TowaryFeaturePhotosUrls] = doc.OuterXml;
        }
    }
}
