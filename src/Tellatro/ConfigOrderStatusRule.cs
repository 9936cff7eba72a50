using Soneta.Business;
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
                configOrderStatusRules.Add(new ConfigOrderStatusRule(session));
            }
            return configOrderStatusRules;
        }
    }
}
