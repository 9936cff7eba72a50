using Soneta.Business;
using Soneta.Handel;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Rule for orders imported with the given shop status: the state that the order document
    /// gets.
    /// </summary>
    public class ConfigOrderStatusRule : ISessionable
    {
        public ConfigOrderStatusRule(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public ConfigAccount ConfigAccount { get; set; }

        public string StatusId { get; set; }
        public string StatusName { get; set; }
        public StanDokumentuHandlowego Stan { get; set; }

        /// <summary>
        /// Reads one rule per child element of ConfigOrderStatusRules. An account without that
        /// element yields an empty list.
        /// </summary>
        public static List<ConfigOrderStatusRule> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configOrderStatusRulesNodesList = accountNode.SelectNodes("ConfigOrderStatusRules/*");
            List<ConfigOrderStatusRule> configOrderStatusRules = new List<ConfigOrderStatusRule>();
            foreach (XmlNode configOrderStatusRuleNode in configOrderStatusRulesNodesList)
            {
                ConfigOrderStatusRule configOrderStatusRule = new ConfigOrderStatusRule(session);
                configOrderStatusRule.StatusId = XmlTools.GetNodeText(configOrderStatusRuleNode, "StatusId");
                configOrderStatusRule.StatusName = XmlTools.GetNodeText(configOrderStatusRuleNode, "StatusName");
                Enum.TryParse(XmlTools.GetNodeText(configOrderStatusRuleNode, "Stan"), out StanDokumentuHandlowego stan);
                configOrderStatusRule.Stan = stan;

                configOrderStatusRules.Add(configOrderStatusRule);
            }
            return configOrderStatusRules;
        }
    }
}
