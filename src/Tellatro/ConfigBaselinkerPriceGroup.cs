using Soneta.Business;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Baselinker price group mapped to the price definition (and net or gross price) that its
    /// prices come from.
    /// </summary>
    public class ConfigBaselinkerPriceGroup : ISessionable
    {
        public ConfigBaselinkerPriceGroup(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        /// <summary>
        /// Reads one price group per child element of ConfigBaselinkerPriceGroups. An account
        /// without that element yields an empty list.
        /// </summary>
        public static List<ConfigBaselinkerPriceGroup> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configBaselinkerPriceGroupsNodesList = accountNode.SelectNodes("ConfigBaselinkerPriceGroups/*");
            List<ConfigBaselinkerPriceGroup> configBaselinkerPriceGroups = new List<ConfigBaselinkerPriceGroup>();
            foreach (XmlNode configBaselinkerPriceGroupNode in configBaselinkerPriceGroupsNodesList)
            {
                configBaselinkerPriceGroups.Add(new ConfigBaselinkerPriceGroup(session));
            }
            return configBaselinkerPriceGroups;
        }
    }
}
