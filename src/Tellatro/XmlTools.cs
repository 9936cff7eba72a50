using Soneta.Business;
using Soneta.Business.App;
using Newtonsoft.Json;
using Soneta.Types;
using System;
using telverio.EcommerceSync.UI.Models.Tools;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static class XmlTools
    {
        /// <summary>Name of the configuration value that keeps the accounts XML.</summary>
        public const string ConfigAccountsName = "ConfigAccounts";

        /// <summary>The accounts XML stored in the host's configuration store, or "" when none is stored.</summary>
        public static string GetConfigAccountsXmlFromTellatro(Session session)
        {
            return Configuration.GetValue(session, Tools.TellatroConfig.Node, ConfigAccountsName);
        }

        /// <summary>The parsed document, or null for empty or invalid XML.</summary>
        public static XmlDocument Parse(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                return doc;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        /// <summary>Inner text of the named child element, or null when there is none.</summary>
        public static string GetNodeText(XmlNode parent, string childName)
        {
            return parent?.SelectSingleNode(childName)?.InnerText;
        }

        /// <summary>The named child element's JSON as T, or null when it is missing, empty or not such JSON.</summary>
        public static T GetNodeJson<T>(XmlNode parent, string childName) where T : class
        {
            string json = GetNodeText(parent, childName);
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static Date GetNodeDate(XmlNode parent, string childName, Date defaultValue)
        {
            Date value = ToolsModel.ParseStringToDate(GetNodeText(parent, childName));
            return value.IsEmpty ? defaultValue : value;
        }

        public static void AddXmlNode(ref XmlElement parent, XmlDocument doc, string name, string value)
        {
            XmlElement element = doc.CreateElement(name);
            element.InnerText = value ?? "";
            parent.AppendChild(element);
        }
    }
}
