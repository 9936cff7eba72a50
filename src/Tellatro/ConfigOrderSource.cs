using Soneta.Business;
using System.Collections.Generic;
using System.Xml;
using telverio.EcommerceSync.UI.Models.Responses;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Shop order source (own source, platform) that orders exported from documents of the given
    /// definition are assigned to.
    /// </summary>
    public class ConfigOrderSource : ISessionable
    {
        public ConfigOrderSource(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public ConfigAccount ConfigAccount { get; set; }

        public string SymbolDokumentu { get; set; }

        /// <summary>
        /// Id of the source within its type, as the order body takes it.
        /// </summary>
        public string SourceId { get; set; }

        /// <summary>
        /// Id of the source with its type (e.g. "personal_12"); SourceId when empty.
        /// </summary>
        public string SourceFullId { get; set; }
        public string SourceType { get; set; }
        public string SourceName { get; set; }

        /// <summary>
        /// The source, or null when no source id is set.
        /// </summary>
        public ConfigOrderSourceSource Source
        {
            get
            {
                if (string.IsNullOrEmpty(SourceId) && string.IsNullOrEmpty(SourceFullId))
                {
                    return null;
                }
                return new ConfigOrderSourceSource
                {
                    full_id = string.IsNullOrEmpty(SourceFullId) ? SourceId : SourceFullId,
                    type = SourceType,
                    name = SourceName
                };
            }
        }

        /// <summary>
        /// Reads one source per child element of ConfigOrderSources. An account without that
        /// element yields an empty list.
        /// </summary>
        public static List<ConfigOrderSource> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configOrderSourcesNodesList = accountNode.SelectNodes("ConfigOrderSources/*");
            List<ConfigOrderSource> configOrderSources = new List<ConfigOrderSource>();
            foreach (XmlNode configOrderSourceNode in configOrderSourcesNodesList)
            {
                ConfigOrderSource configOrderSource = new ConfigOrderSource(session);
                configOrderSource.SymbolDokumentu = XmlTools.GetNodeText(configOrderSourceNode, "SymbolDokumentu");
                configOrderSource.SourceId = XmlTools.GetNodeText(configOrderSourceNode, "SourceId");
                configOrderSource.SourceFullId = XmlTools.GetNodeText(configOrderSourceNode, "SourceFullId");
                configOrderSource.SourceType = XmlTools.GetNodeText(configOrderSourceNode, "SourceType");
                configOrderSource.SourceName = XmlTools.GetNodeText(configOrderSourceNode, "SourceName");

                configOrderSources.Add(configOrderSource);
            }
            return configOrderSources;
        }
    }

    /// <summary>
    /// Order source as the shop lists it.
    /// </summary>
    public class ConfigOrderSourceSource : IHaveFullIdAndName
    {
        public string full_id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
    }
}
