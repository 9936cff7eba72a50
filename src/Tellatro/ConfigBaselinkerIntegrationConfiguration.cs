using Soneta.Business;
using System;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Baselinker integration (shop or marketplace order source) mapped to the symbol of the
    /// documents of its orders (Zo) or invoices (Fv).
    /// </summary>
    public abstract class ConfigBaselinkerIntegrationConfiguration : ISessionable
    {
        protected ConfigBaselinkerIntegrationConfiguration(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public string SymbolDokumentu { get; set; }

        /// <summary>
        /// Reads one integration per child element of ConfigBaselinkerIntegrationConfigurations +
        /// suffix ("Fv" or "Zo"); the elements are ConfigBaselinkerIntegrationConfigurationFv or
        /// Config.ConfigBaselinkerIntegrationConfigurationZo. An account without that element
        /// yields an empty list.
        /// </summary>
        public static List<object> GetFromXmlFile(Session session, XmlNode accountNode, string suffix)
        {
            XmlNodeList configBaselinkerIntegrationConfigurationsNodesList = accountNode.SelectNodes("ConfigBaselinkerIntegrationConfigurations" + suffix + "/*");
            List<object> configBaselinkerIntegrationConfigurations = new List<object>();
            foreach (XmlNode configBaselinkerIntegrationConfigurationNode in configBaselinkerIntegrationConfigurationsNodesList)
            {
                ConfigBaselinkerIntegrationConfiguration configBaselinkerIntegrationConfiguration;
                switch (suffix)
                {
                    case "Fv":
                        ConfigBaselinkerIntegrationConfigurationFv configBaselinkerIntegrationConfigurationFv = new ConfigBaselinkerIntegrationConfigurationFv(session);
                        configBaselinkerIntegrationConfigurationFv.SymbolDokumentuPar = XmlTools.GetNodeText(configBaselinkerIntegrationConfigurationNode, "SymbolDokumentuPar");
                        configBaselinkerIntegrationConfiguration = configBaselinkerIntegrationConfigurationFv;
                        break;
                    case "Zo":
                        configBaselinkerIntegrationConfiguration = new Config.ConfigBaselinkerIntegrationConfigurationZo(session);
                        break;
                    default:
                        throw new ArgumentException($"Nieznany rodzaj konfiguracji integracji: '{suffix}'.", nameof(suffix));
                }
                configBaselinkerIntegrationConfiguration.SymbolDokumentu = XmlTools.GetNodeText(configBaselinkerIntegrationConfigurationNode, "SymbolDokumentu");

                configBaselinkerIntegrationConfigurations.Add(configBaselinkerIntegrationConfiguration);
            }
            return configBaselinkerIntegrationConfigurations;
        }
    }

    /// <summary>
    /// Symbols of the invoice (SymbolDokumentu) and of the receipt (SymbolDokumentuPar) of the
    /// integration's orders.
    /// </summary>
    public class ConfigBaselinkerIntegrationConfigurationFv : ConfigBaselinkerIntegrationConfiguration
    {
        public ConfigBaselinkerIntegrationConfigurationFv(Session session) : base(session)
        {
        }

        public string SymbolDokumentuPar { get; set; }
    }
}
