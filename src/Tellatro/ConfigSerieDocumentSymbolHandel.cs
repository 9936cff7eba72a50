using Soneta.Business;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Shop document series mapped to the symbol of the trade document definition that documents
    /// of that series are added with.
    /// </summary>
    public class ConfigSerieDocumentSymbolHandel : ISessionable
    {
        public ConfigSerieDocumentSymbolHandel(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        /// <summary>
        /// Reads one mapping per child element of ConfigSerieDocumentSymbolsHandel. An account
        /// without that element yields an empty list.
        /// </summary>
        public static List<ConfigSerieDocumentSymbolHandel> GetFromXmlFile(Session session, XmlNode accountNode, EcommerceType type)
        {
            XmlNodeList configSerieDocumentSymbolsHandelNodesList = accountNode.SelectNodes("ConfigSerieDocumentSymbolsHandel/*");
            List<ConfigSerieDocumentSymbolHandel> configSerieDocumentSymbolsHandel = new List<ConfigSerieDocumentSymbolHandel>();
            foreach (XmlNode configSerieDocumentSymbolHandelNode in configSerieDocumentSymbolsHandelNodesList)
            {
                configSerieDocumentSymbolsHandel.Add(new ConfigSerieDocumentSymbolHandel(session));
            }
            return configSerieDocumentSymbolsHandel;
        }
    }
}
