using Soneta.Business;
using System;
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

        public string PriceGroupId { get; set; }
        public string PriceGroupName { get; set; }
        public string DefinicjaCeny { get; set; }
        public TowaryRodzajCeny RodzajCeny { get; set; }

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
                ConfigBaselinkerPriceGroup configBaselinkerPriceGroup = new ConfigBaselinkerPriceGroup(session);
                configBaselinkerPriceGroup.PriceGroupId = XmlTools.GetNodeText(configBaselinkerPriceGroupNode, "PriceGroupId");
                configBaselinkerPriceGroup.PriceGroupName = XmlTools.GetNodeText(configBaselinkerPriceGroupNode, "PriceGroupName");
                configBaselinkerPriceGroup.DefinicjaCeny = XmlTools.GetNodeText(configBaselinkerPriceGroupNode, "DefinicjaCeny");
                Enum.TryParse(XmlTools.GetNodeText(configBaselinkerPriceGroupNode, "RodzajCeny"), out TowaryRodzajCeny rodzajCeny);
                configBaselinkerPriceGroup.RodzajCeny = rodzajCeny;

                configBaselinkerPriceGroups.Add(configBaselinkerPriceGroup);
            }
            return configBaselinkerPriceGroups;
        }
    }
}
