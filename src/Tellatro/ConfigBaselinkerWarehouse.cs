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
        /// Warehouse id with its type, as Baselinker gives it (e.g. "bl_123").
        /// </summary>
        public string WarehouseTypeId { get; set; }
        public string WarehouseName { get; set; }
        public string FeatureIloscExport { get; set; }
        public string FeatureWarehouseLocation { get; set; }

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
                ConfigBaselinkerWarehouse configBaselinkerWarehouse = new ConfigBaselinkerWarehouse(session);
                configBaselinkerWarehouse.WarehouseTypeId = XmlTools.GetNodeText(configBaselinkerWarehouseNode, "WarehouseTypeId");
                configBaselinkerWarehouse.WarehouseName = XmlTools.GetNodeText(configBaselinkerWarehouseNode, "WarehouseName");
                configBaselinkerWarehouse.FeatureIloscExport = XmlTools.GetNodeText(configBaselinkerWarehouseNode, "FeatureIloscExport");
                configBaselinkerWarehouse.FeatureWarehouseLocation = XmlTools.GetNodeText(configBaselinkerWarehouseNode, "FeatureWarehouseLocation");

                configBaselinkerWarehouses.Add(configBaselinkerWarehouse);
            }
            return configBaselinkerWarehouses;
        }
    }
}
