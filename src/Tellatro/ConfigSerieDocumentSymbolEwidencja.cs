using Soneta.Business;
using System.Collections.Generic;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Shop document series and sales region mapped to the symbols of the ledger (ewidencja)
    /// documents: the document and its correction.
    /// </summary>
    public class ConfigSerieDocumentSymbolEwidencja : ISessionable
    {
        public ConfigSerieDocumentSymbolEwidencja(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        /// <summary>
        /// Reads one mapping per child element of ConfigSerieDocumentSymbolsEwidencja. An account
        /// without that element yields an empty list.
        /// </summary>
        public static List<ConfigSerieDocumentSymbolEwidencja> GetFromXmlFile(Session session, XmlNode accountNode, EcommerceType type)
        {
            XmlNodeList configSerieDocumentSymbolsEwidencjaNodesList = accountNode.SelectNodes("ConfigSerieDocumentSymbolsEwidencja/*");
            List<ConfigSerieDocumentSymbolEwidencja> configSerieDocumentSymbolsEwidencja = new List<ConfigSerieDocumentSymbolEwidencja>();
            foreach (XmlNode configSerieDocumentSymbolEwidencjaNode in configSerieDocumentSymbolsEwidencjaNodesList)
            {
                configSerieDocumentSymbolsEwidencja.Add(new ConfigSerieDocumentSymbolEwidencja(session));
            }
            return configSerieDocumentSymbolsEwidencja;
        }
    }
}
