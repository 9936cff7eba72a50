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
        /// Platform of the account the series belongs to.
        /// </summary>
        public EcommerceType Type { get; set; }
        public string SerieId { get; set; }
        public string SerieType { get; set; }
        public string SerieName { get; set; }
        public string SymbolDokumentu { get; set; }

        /// <summary>
        /// Reads one mapping per child element of ConfigSerieDocumentSymbolsHandel; each gets the
        /// account's platform. An account without that element yields an empty list.
        /// </summary>
        public static List<ConfigSerieDocumentSymbolHandel> GetFromXmlFile(Session session, XmlNode accountNode, EcommerceType type)
        {
            XmlNodeList configSerieDocumentSymbolsHandelNodesList = accountNode.SelectNodes("ConfigSerieDocumentSymbolsHandel/*");
            List<ConfigSerieDocumentSymbolHandel> configSerieDocumentSymbolsHandel = new List<ConfigSerieDocumentSymbolHandel>();
            foreach (XmlNode configSerieDocumentSymbolHandelNode in configSerieDocumentSymbolsHandelNodesList)
            {
                ConfigSerieDocumentSymbolHandel configSerieDocumentSymbolHandel = new ConfigSerieDocumentSymbolHandel(session);
                configSerieDocumentSymbolHandel.Type = type;
                configSerieDocumentSymbolHandel.SerieId = XmlTools.GetNodeText(configSerieDocumentSymbolHandelNode, "SerieId");
                configSerieDocumentSymbolHandel.SerieType = XmlTools.GetNodeText(configSerieDocumentSymbolHandelNode, "SerieType");
                configSerieDocumentSymbolHandel.SerieName = XmlTools.GetNodeText(configSerieDocumentSymbolHandelNode, "SerieName");
                configSerieDocumentSymbolHandel.SymbolDokumentu = XmlTools.GetNodeText(configSerieDocumentSymbolHandelNode, "SymbolDokumentu");

                configSerieDocumentSymbolsHandel.Add(configSerieDocumentSymbolHandel);
            }
            return configSerieDocumentSymbolsHandel;
        }
    }
}
