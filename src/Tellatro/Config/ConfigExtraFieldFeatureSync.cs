using Soneta.Business;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Config
{
    /// <summary>
    /// Shop extra field (product attribute) mapped to the feature of a good that it is exported
    /// from (FeatureExport).
    /// </summary>
    public class ConfigExtraFieldFeatureSync : ISessionable
    {
        public ConfigExtraFieldFeatureSync(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public ConfigAccount ConfigAccount { get; set; }

        public string ExtraFieldId { get; set; }
        public string FeatureExport { get; set; }

        /// <summary>
        /// Reads one field per child element of ConfigExtraFieldFeatureSyncs + suffix ("" for
        /// goods, "Zo" for orders); the elements are ConfigExtraFieldFeatureSync or
        /// ConfigExtraFieldFeatureSyncZo. An account without that element yields an empty list.
        /// </summary>
        public static List<object> GetFromXmlFile(Session session, XmlNode accountNode, string suffix)
        {
            XmlNodeList configExtraFieldFeatureSyncsNodesList = accountNode.SelectNodes("ConfigExtraFieldFeatureSyncs" + suffix + "/*");
            List<object> configExtraFieldFeatureSyncs = new List<object>();
            foreach (XmlNode configExtraFieldFeatureSyncNode in configExtraFieldFeatureSyncsNodesList)
            {
                ConfigExtraFieldFeatureSync configExtraFieldFeatureSync;
                switch (suffix)
                {
                    case "":
                        configExtraFieldFeatureSync = new ConfigExtraFieldFeatureSync(session);
                        break;
                    case "Zo":
                        configExtraFieldFeatureSync = new ConfigExtraFieldFeatureSyncZo(session);
                        break;
                    default:
                        throw new ArgumentException($"Nieznany rodzaj pól dodatkowych: '{suffix}'.", nameof(suffix));
                }
                configExtraFieldFeatureSync.ExtraFieldId = XmlTools.GetNodeText(configExtraFieldFeatureSyncNode, "ExtraFieldId");
                configExtraFieldFeatureSync.FeatureExport = XmlTools.GetNodeText(configExtraFieldFeatureSyncNode, "FeatureExport");

                configExtraFieldFeatureSyncs.Add(configExtraFieldFeatureSync);
            }
            return configExtraFieldFeatureSyncs;
        }
    }
}
