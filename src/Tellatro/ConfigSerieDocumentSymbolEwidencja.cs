using Soneta.Business;
using System;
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
        /// Platform of the account the series belongs to.
        /// </summary>
        public EcommerceType Type { get; set; }
        public string SerieId { get; set; }
        public string SerieType { get; set; }
        public string SerieName { get; set; }
        public ConfigSerieDocumentSymbolEwidencjaType EwidencjaType { get; set; }
        public string SymbolDokumentu { get; set; }
        public string SymbolDokumentuKorekta { get; set; }

        /// <summary>
        /// Reads one mapping per child element of ConfigSerieDocumentSymbolsEwidencja; each gets
        /// the account's platform. An account without that element yields an empty list.
        /// </summary>
        public static List<ConfigSerieDocumentSymbolEwidencja> GetFromXmlFile(Session session, XmlNode accountNode, EcommerceType type)
        {
            XmlNodeList configSerieDocumentSymbolsEwidencjaNodesList = accountNode.SelectNodes("ConfigSerieDocumentSymbolsEwidencja/*");
            List<ConfigSerieDocumentSymbolEwidencja> configSerieDocumentSymbolsEwidencja = new List<ConfigSerieDocumentSymbolEwidencja>();
            foreach (XmlNode configSerieDocumentSymbolEwidencjaNode in configSerieDocumentSymbolsEwidencjaNodesList)
            {
                ConfigSerieDocumentSymbolEwidencja configSerieDocumentSymbolEwidencja = new ConfigSerieDocumentSymbolEwidencja(session);
                configSerieDocumentSymbolEwidencja.Type = type;
                configSerieDocumentSymbolEwidencja.SerieId = XmlTools.GetNodeText(configSerieDocumentSymbolEwidencjaNode, "SerieId");
                configSerieDocumentSymbolEwidencja.SerieType = XmlTools.GetNodeText(configSerieDocumentSymbolEwidencjaNode, "SerieType");
                configSerieDocumentSymbolEwidencja.SerieName = XmlTools.GetNodeText(configSerieDocumentSymbolEwidencjaNode, "SerieName");
                Enum.TryParse(XmlTools.GetNodeText(configSerieDocumentSymbolEwidencjaNode, "EwidencjaType"), out ConfigSerieDocumentSymbolEwidencjaType ewidencjaType);
                configSerieDocumentSymbolEwidencja.EwidencjaType = ewidencjaType;
                configSerieDocumentSymbolEwidencja.SymbolDokumentu = XmlTools.GetNodeText(configSerieDocumentSymbolEwidencjaNode, "SymbolDokumentu");
                configSerieDocumentSymbolEwidencja.SymbolDokumentuKorekta = XmlTools.GetNodeText(configSerieDocumentSymbolEwidencjaNode, "SymbolDokumentuKorekta");

                configSerieDocumentSymbolsEwidencja.Add(configSerieDocumentSymbolEwidencja);
            }
            return configSerieDocumentSymbolsEwidencja;
        }
    }
}
