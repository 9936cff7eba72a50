using Soneta.Business;
using Soneta.Towary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using telverio.EcommerceSync.UI.Models.Tellatro.Config;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Value that a feature of a new row of the given table gets, e.g. the feature "e-SKLEP" of a
    /// good imported from the shop.
    /// </summary>
    public class ConfigFeatureDefaultValue : ISessionable
    {
        public ConfigFeatureDefaultValue(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public ConfigFeatureDefaultValueTableName TableName { get; set; }
        public string FeatureName { get; set; }
        public string FeatureValue { get; set; }

        /// <summary>
        /// Sets the account's default values of the goods' features on the (new) good.
        /// </summary>
        public static void SetFeatures(Towar towar, ConfigAccount configAccount)
        {
            foreach (ConfigFeatureDefaultValue defaultValue in configAccount.ConfigFeatureDefaultValues
                .Where(dv => dv.TableName == ConfigFeatureDefaultValueTableName.Towary && !string.IsNullOrEmpty(dv.FeatureName)))
            {
                towar.Features[defaultValue.FeatureName] = defaultValue.FeatureValue;
            }
        }

        /// <summary>
        /// Reads one default value per child element of ConfigFeatureDefaultValues. An account
        /// without that element yields an empty list.
        /// </summary>
        public static List<ConfigFeatureDefaultValue> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configFeatureDefaultValuesNodesList = accountNode.SelectNodes("ConfigFeatureDefaultValues/*");
            List<ConfigFeatureDefaultValue> configFeatureDefaultValues = new List<ConfigFeatureDefaultValue>();
            foreach (XmlNode configFeatureDefaultValueNode in configFeatureDefaultValuesNodesList)
            {
                ConfigFeatureDefaultValue configFeatureDefaultValue = new ConfigFeatureDefaultValue(session);
                Enum.TryParse(XmlTools.GetNodeText(configFeatureDefaultValueNode, "TableName"), out ConfigFeatureDefaultValueTableName tableName);
                configFeatureDefaultValue.TableName = tableName;
                configFeatureDefaultValue.FeatureName = XmlTools.GetNodeText(configFeatureDefaultValueNode, "FeatureName");
                configFeatureDefaultValue.FeatureValue = XmlTools.GetNodeText(configFeatureDefaultValueNode, "FeatureValue");

                configFeatureDefaultValues.Add(configFeatureDefaultValue);
            }
            return configFeatureDefaultValues;
        }
    }
}
