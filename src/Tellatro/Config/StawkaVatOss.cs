using Soneta.Business;
using Soneta.Towary;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Config
{
    /// <summary>
    /// One OSS VAT rate of a good: for the source VAT rate (its code) and a country, the rate charged in
    /// that country. The good's list is kept as XML in the goods feature named by TellatroConfig.GetOssFeature.
    /// </summary>
    public class StawkaVatOss : ISessionable
    {
        public StawkaVatOss(Session session, bool isNew)
        {
            Session = session;
        }

        public Session Session { get; }

        public string StawkaZrodlowaKod { get; set; }

        /// <summary>Country code, e.g. "DE".</summary>
        public string KrajKod { get; set; }

        /// <summary>The OSS VAT rate in the country, in percent, e.g. 19.</summary>
        public decimal StawkaOss { get; set; }

        /// <summary>The good's rates; an empty or missing feature gives an empty list.</summary>
        public static List<StawkaVatOss> GetFromXmlFeature(Towar towar)
        {
            List<StawkaVatOss> result = new List<StawkaVatOss>();
            string featureName = TellatroConfig.GetOssFeature(towar.Session);
            XmlDocument doc = string.IsNullOrEmpty(featureName) ? null : XmlTools.Parse(towar.Features.GetString(featureName));
            if (doc == null)
            {
                return result;
            }
            foreach (XmlNode node in doc.SelectNodes("//StawkaVatOss"))
            {
                result.Add(new StawkaVatOss(towar.Session, false)
                {
                    StawkaZrodlowaKod = XmlTools.GetNodeText(node, "StawkaZrodlowaKod"),
                    KrajKod = XmlTools.GetNodeText(node, "KrajKod"),
                    StawkaOss = ToolsModel.ParseStringToDecimal(XmlTools.GetNodeText(node, "StawkaOss"))
                });
            }
            return result;
        }

        /// <summary>Writes the rates into the good's feature; no list (the page's grid never opened) changes nothing.</summary>
        public static void SaveToXmlFeature(Towar towar, List<StawkaVatOss> stawki)
        {
            if (stawki == null)
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("StawkiVatOss");
            doc.AppendChild(root);
            foreach (StawkaVatOss stawka in stawki)
            {
                XmlElement node = doc.CreateElement("StawkaVatOss");
                XmlTools.AddXmlNode(ref node, doc, "StawkaZrodlowaKod", stawka.StawkaZrodlowaKod);
                XmlTools.AddXmlNode(ref node, doc, "KrajKod", stawka.KrajKod);
                XmlTools.AddXmlNode(ref node, doc, "StawkaOss", stawka.StawkaOss.ToString(CultureInfo.InvariantCulture));
                root.AppendChild(node);
            }
            towar.Features[TellatroConfig.GetOssFeature(towar.Session)] = doc.OuterXml;
        }
    }
}
