using Soneta.Business;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Config
{
    /// <summary>
    /// Shop return status whose returns are imported.
    /// </summary>
    public class ConfigReturnStatus : ISessionable
    {
        public ConfigReturnStatus(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public ConfigAccount ConfigAccount { get; set; }

        /// <summary>
        /// Reads one status per child element of ConfigReturnStatuses. An account without that
        /// element yields an empty list.
        /// </summary>
        public static List<ConfigReturnStatus> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configReturnStatusesNodesList = accountNode.SelectNodes("ConfigReturnStatuses/*");
            List<ConfigReturnStatus> configReturnStatuses = new List<ConfigReturnStatus>();
            foreach (XmlNode configReturnStatusNode in configReturnStatusesNodesList)
            {
                configReturnStatuses.Add(new ConfigReturnStatus(session));
            }
            return configReturnStatuses;
        }
    }
}
