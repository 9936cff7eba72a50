using Soneta.Business;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Shop status that an order exported from a document of the given definition gets.
    /// </summary>
    public class ConfigOrderStatusExport : ISessionable
    {
        public ConfigOrderStatusExport(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public ConfigAccount ConfigAccount { get; set; }

        /// <summary>
        /// Reads one status per child element of ConfigOrderStatusesExport. An account without
        /// that element yields an empty list.
        /// </summary>
        public static List<ConfigOrderStatusExport> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configOrderStatusesExportNodesList = accountNode.SelectNodes("ConfigOrderStatusesExport/*");
            List<ConfigOrderStatusExport> configOrderStatusesExport = new List<ConfigOrderStatusExport>();
            foreach (XmlNode configOrderStatusExportNode in configOrderStatusesExportNodesList)
            {
                configOrderStatusesExport.Add(new ConfigOrderStatusExport(session));
            }
            return configOrderStatusesExport;
        }
    }
}
