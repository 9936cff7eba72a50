using Soneta.Business;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Shop order status whose orders are imported.
    /// </summary>
    public partial class ConfigOrderStatus : ISessionable
    {
        public ConfigOrderStatus(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public ConfigAccount ConfigAccount { get; set; }

        public string StatusId { get; set; }

        /// <summary>
        /// Status id that the order list is asked for.
        /// </summary>
        public string GetStatusId
        {
            get
            {
                return StatusId;
            }
        }

        /// <summary>
        /// Reads one status per child element of ConfigOrderStatuses. An account without that
        /// element yields an empty list.
        /// </summary>
        public static List<ConfigOrderStatus> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configOrderStatusesNodesList = accountNode.SelectNodes("ConfigOrderStatuses/*");
            List<ConfigOrderStatus> configOrderStatuses = new List<ConfigOrderStatus>();
            foreach (XmlNode configOrderStatusNode in configOrderStatusesNodesList)
            {
                ConfigOrderStatus configOrderStatus = new ConfigOrderStatus(session);
                configOrderStatus.StatusId = XmlTools.GetNodeText(configOrderStatusNode, "StatusId");

                configOrderStatuses.Add(configOrderStatus);
            }
            return configOrderStatuses;
        }
    }
}
