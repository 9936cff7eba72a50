using Soneta.Business;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Baselinker warehouse mapped to the features of a good that keep its export quantity and
    /// its location in that warehouse.
    /// </summary>
    public class ConfigBaselinkerWarehouse : ISessionable
    {
        public ConfigBaselinkerWarehouse(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        /// <summary>
        /// Reads one warehouse per child element of ConfigBaselinkerWarehouses. An account without
        /// that element yields an empty list.
        /// </summary>
        public static List<ConfigBaselinkerWarehouse> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configBaselinkerWarehousesNodesList = accountNode.SelectNodes("ConfigBaselinkerWarehouses/*");
            List<ConfigBaselinkerWarehouse> configBaselinkerWarehouses = new List<ConfigBaselinkerWarehouse>();
            foreach (XmlNode configBaselinkerWarehouseNode in configBaselinkerWarehousesNodesList)
            {
                configBaselinkerWarehouses.Add(new ConfigBaselinkerWarehouse(session));
            }
            return configBaselinkerWarehouses;
        }
    }
}
