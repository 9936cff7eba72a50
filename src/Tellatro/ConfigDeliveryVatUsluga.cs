using Soneta.Business;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Delivery service (good of type service, by code) added as the delivery line of a document
    /// for the given VAT rate.
    /// </summary>
    public class ConfigDeliveryVatUsluga : ISessionable
    {
        public ConfigDeliveryVatUsluga(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public string UslugaKod { get; set; }

        /// <summary>
        /// Reads one service per child element of ConfigDeliveryVatUslugi. An account without that
        /// element yields an empty list.
        /// </summary>
        public static List<ConfigDeliveryVatUsluga> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configDeliveryVatUslugiNodesList = accountNode.SelectNodes("ConfigDeliveryVatUslugi/*");
            List<ConfigDeliveryVatUsluga> configDeliveryVatUslugi = new List<ConfigDeliveryVatUsluga>();
            foreach (XmlNode configDeliveryVatUslugaNode in configDeliveryVatUslugiNodesList)
            {
                ConfigDeliveryVatUsluga configDeliveryVatUsluga = new ConfigDeliveryVatUsluga(session);
                configDeliveryVatUsluga.UslugaKod = XmlTools.GetNodeText(configDeliveryVatUslugaNode, "UslugaKod");

                configDeliveryVatUslugi.Add(configDeliveryVatUsluga);
            }
            return configDeliveryVatUslugi;
        }
    }
}
