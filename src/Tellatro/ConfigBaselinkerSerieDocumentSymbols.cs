/*
 * Maps Baselinker document series to sales ledger document definition symbols, one set per series,
 * and picks the symbol for a Baselinker document. Each set holds eleven symbols: invoices and
 * their corrections for domestic, EU, non-EU and OSS customers, plus receipts for domestic, non-EU
 * and OSS customers. GetFromXmlFile and SaveToXmlFile move these sets between an account's XML
 * node and its ConfigAccount list. GetSymbolDokEwidencji classifies the document by customer
 * country and NIP. getSymbolDokEwidencjiByType then prefers the matching series' symbol and falls
 * back to the account-wide Ewi symbol when that symbol is empty or the series has no entry.
 */
using telverio.EcommerceSync.UI.Models.Tools;
using telverio.EcommerceSync.UI.Models.Transforms;
using Soneta.Business;
using Soneta.Core;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Customer class used to pick a symbol. Kraj is the default for a missing or "PL" country
    /// code, Ue and Oss are EU countries with and without a customer NIP, and PozaUe is a country
    /// outside the EU.
    /// </summary>
    public enum ConfigBaselinkerSerieDocumentSymbolType
    {
        Kraj,
        Ue,
        PozaUe,
        Oss
    }

    /// <summary>
    /// One series' settings. Each symbol setter calls Session.InvokeChanged, each IsVisible method
    /// depends only on SerieType, and every GetList method offers the same getListSymbole result.
    /// </summary>
    public class ConfigBaselinkerSerieDocumentSymbols : ISessionable
    {
        public ConfigBaselinkerSerieDocumentSymbols(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        /// <summary>
        /// SerieId is matched against a document's baselinker_serie_id when a symbol is picked, and
        /// SerieType decides which symbol fields are shown.
        /// </summary>
        public string SerieId { get; set; }
        public string SerieType { get; set; }
        public string SerieName { get; set; }
        /// <summary>
        /// Any value other than the exact strings INVOICE and RECEIPT, null included, gives the
        /// unknown-type label.
        /// </summary>
        public string SerieTypePl
        {
            get
            {
                switch (SerieType)
                {
                    case "INVOICE":
                        return "Faktura";
                    case "RECEIPT":
                        return "Paragon";
                    default:
                        return "Typ nieznany";
                }
            }
        }

        /// <summary>
        /// Queried again on every call, so each GetList method returns a fresh array built from the
        /// current session.
        /// </summary>
        private string[] getListSymbole()
        {
            CoreModule cm = CoreModule.GetInstance(Session);
            // Offers only the sales ledger document definitions, sorted by symbol.
            return cm.DefDokumentow.WgSymbolu.Where(dd => dd.Typ == TypDokumentu.SprzedażEwidencja).OrderBy(dd => dd.Symbol).Select(dd => dd.Symbol).ToArray();
        }

        /// <summary>
        /// The Fv properties are shown only for an INVOICE series and the Par properties only for a
        /// RECEIPT series; for any other SerieType, none is shown.
        /// </summary>
        public string SymbolFvKraj
        {
            get
            {
                return _symbolFvKraj;
            }
            set
            {
                _symbolFvKraj = value;
                // Signals a change to the session. GetFromXmlFile assigns through these setters,
                // so loading one series raises it once for each of the eleven symbols.
                Session.InvokeChanged();
            }
        }
        private string _symbolFvKraj;
        public bool IsVisibleSymbolFvKraj()
        {
            return SerieType == "INVOICE";
        }
        public string[] GetListSymbolFvKraj()
        {
            return getListSymbole();
        }

        public string SymbolFvUe
        {
            get
            {
                return _symbolFvUe;
            }
            set
            {
                _symbolFvUe = value;
                Session.InvokeChanged();
            }
        }
        private string _symbolFvUe;
        public bool IsVisibleSymbolFvUe()
        {
            return SerieType == "INVOICE";
        }
        public string[] GetListSymbolFvUe()
        {
            return getListSymbole();
        }

        public string SymbolFvPozaUe
        {
            get
            {
                return _symbolFvPozaUe;
            }
            set
            {
                _symbolFvPozaUe = value;
                Session.InvokeChanged();
            }
        }
        private string _symbolFvPozaUe;
        public bool IsVisibleSymbolFvPozaUe()
        {
            return SerieType == "INVOICE";
        }
        public string[] GetListSymbolFvPozaUe()
        {
            return getListSymbole();
        }

        public string SymbolFvOss
        {
            get
            {
                return _symbolFvOss;
            }
            set
            {
                _symbolFvOss = value;
                Session.InvokeChanged();
            }
        }
        private string _symbolFvOss;
        public bool IsVisibleSymbolFvOss()
        {
            return SerieType == "INVOICE";
        }
        public string[] GetListSymbolFvOss()
        {
            return getListSymbole();
        }

        /// <summary>
        /// These are the correction counterparts of the four invoice symbols;
        /// getSymbolDokEwidencjiByType picks them when the document's isCorrect is true.
        /// </summary>
        public string SymbolFvKrajKorekta
        {
            get
            {
                return _symbolFvKrajKorekta;
            }
            set
            {
                _symbolFvKrajKorekta = value;
                Session.InvokeChanged();
            }
        }
        private string _symbolFvKrajKorekta;
        public bool IsVisibleSymbolFvKrajKorekta()
        {
            return SerieType == "INVOICE";
        }
        public string[] GetListSymbolFvKrajKorekta()
        {
            return getListSymbole();
        }

        public string SymbolFvUeKorekta
        {
            get
            {
                return _symbolFvUeKorekta;
            }
            set
            {
                _symbolFvUeKorekta = value;
                Session.InvokeChanged();
            }
        }
        private string _symbolFvUeKorekta;
        public bool IsVisibleSymbolFvUeKorekta()
        {
            return SerieType == "INVOICE";
        }
        public string[] GetListSymbolFvUeKorekta()
        {
            return getListSymbole();
        }

        public string SymbolFvPozaUeKorekta
        {
            get
            {
                return _symbolFvPozaUeKorekta;
            }
            set
            {
                _symbolFvPozaUeKorekta = value;
                Session.InvokeChanged();
            }
        }
        private string _symbolFvPozaUeKorekta;
        public bool IsVisibleSymbolFvPozaUeKorekta()
        {
            return SerieType == "INVOICE";
        }
        public string[] GetListSymbolFvPozaUeKorekta()
        {
            return getListSymbole();
        }
        
        public string SymbolFvOssKorekta
        {
            get
            {
                return _symbolFvOssKorekta;
            }
            set
            {
                _symbolFvOssKorekta = value;
                Session.InvokeChanged();
            }
        }
        private string _symbolFvOssKorekta;
        public bool IsVisibleSymbolFvOssKorekta()
        {
            return SerieType == "INVOICE";
        }
        public string[] GetListSymbolFvOssKorekta()
        {
            return getListSymbole();
        }

        /// <summary>
        /// Receipt symbols exist only for Kraj, PozaUe and Oss. There is no EU receipt symbol, so
        /// an EU receipt with a NIP is logged and skipped when a symbol is picked.
        /// </summary>
        public string SymbolParKraj
        {
            get
            {
                return _symbolParKraj;
            }
            set
            {
                _symbolParKraj = value;
                Session.InvokeChanged();
            }
        }
        private string _symbolParKraj;
        public bool IsVisibleSymbolParKraj()
        {
            return SerieType == "RECEIPT";
        }
        public string[] GetListSymbolParKraj()
        {
            return getListSymbole();
        }

        
        public string SymbolParPozaUe
        {
            get
            {
                return _symbolParPozaUe;
            }
            set
            {
                _symbolParPozaUe = value;
                Session.InvokeChanged();
            }
        }
        private string _symbolParPozaUe;
        public bool IsVisibleSymbolParPozaUe()
        {
            return SerieType == "RECEIPT";
        }
        public string[] GetListSymbolParPozaUe()
        {
            return getListSymbole();
        }

        public string SymbolParOss
        {
            get
            {
                return _symbolParOss;
            }
            set
            {
                _symbolParOss = value;
                Session.InvokeChanged();
            }
        }
        private string _symbolParOss;
        public bool IsVisibleSymbolParOss()
        {
            return SerieType == "RECEIPT";
        }
        public string[] GetListSymbolParOss()
        {
            return getListSymbole();
        }


        /// <summary>
        /// Builds one object per child element of the account's
        /// ConfigBaselinkerSerieDocumentsSymbols element, in document order. If that element is
        /// missing or empty, the result is an empty list rather than null.
        /// </summary>
        public static List<ConfigBaselinkerSerieDocumentSymbols> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configBaselinkerSerieDocumentsSymbolsNodesList = accountNode.SelectNodes("ConfigBaselinkerSerieDocumentsSymbols/*");
            List<ConfigBaselinkerSerieDocumentSymbols> configBaselinkerSerieDocumentsSymbols = new List<ConfigBaselinkerSerieDocumentSymbols>();
            foreach (XmlNode configBaselinkerSerieDocumentsSymbolsNode in configBaselinkerSerieDocumentsSymbolsNodesList)
            {
                if (configBaselinkerSerieDocumentsSymbolsNode.InnerXml != null)
                {
                    // Each object gets the given session, which the symbol setters below call
                    // InvokeChanged on.
                    ConfigBaselinkerSerieDocumentSymbols configBaselinkerSerieDocumentSymbols = new ConfigBaselinkerSerieDocumentSymbols(session);
                    configBaselinkerSerieDocumentSymbols.SerieId = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SerieId");
                    configBaselinkerSerieDocumentSymbols.SerieType = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SerieType");
                    configBaselinkerSerieDocumentSymbols.SerieName = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SerieName");
                    
                    // Symbols are read under the same element names SaveToXmlFile writes. A symbol
                    // read as null or empty is treated as unset when a symbol is picked, and the
                    // account-wide symbol is used instead.
                    configBaselinkerSerieDocumentSymbols.SymbolFvKraj = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolFvKraj");
                    configBaselinkerSerieDocumentSymbols.SymbolFvKrajKorekta = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolFvKrajKorekta");
                    configBaselinkerSerieDocumentSymbols.SymbolFvOss = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolFvOss");
                    configBaselinkerSerieDocumentSymbols.SymbolFvOssKorekta = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolFvOssKorekta");
                    configBaselinkerSerieDocumentSymbols.SymbolFvPozaUe = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolFvPozaUe");
                    configBaselinkerSerieDocumentSymbols.SymbolFvPozaUeKorekta = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolFvPozaUeKorekta");
                    configBaselinkerSerieDocumentSymbols.SymbolFvUe = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolFvUe");
                    configBaselinkerSerieDocumentSymbols.SymbolFvUeKorekta = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolFvUeKorekta");
                    configBaselinkerSerieDocumentSymbols.SymbolParKraj = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolParKraj");
                    configBaselinkerSerieDocumentSymbols.SymbolParOss = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolParOss");
                    configBaselinkerSerieDocumentSymbols.SymbolParPozaUe = XmlTools.GetNodeText(configBaselinkerSerieDocumentsSymbolsNode, "SymbolParPozaUe");

                    configBaselinkerSerieDocumentsSymbols.Add(configBaselinkerSerieDocumentSymbols);
                }
            }
            return configBaselinkerSerieDocumentsSymbols;
        }

        /// <summary>
        /// Appends a new ConfigBaselinkerSerieDocumentsSymbols element to accountNode, holding one
        /// child element per set with its three series fields and eleven symbols.
        /// </summary>
        public static void SaveToXmlFile(XmlDocument xmlDoc, XmlNode accountNode, ConfigAccount configAccount)
        {
            // A null list writes no wrapper at all, and GetFromXmlFile then yields an empty list,
            // not null.
            if (configAccount.ConfigBaselinkerSerieDocumentsSymbols != null)
            {
                XmlElement configBaselinkerSerieDocumentsSymbolsNode = xmlDoc.CreateElement("ConfigBaselinkerSerieDocumentsSymbols");
                accountNode.AppendChild(configBaselinkerSerieDocumentsSymbolsNode);
                foreach (ConfigBaselinkerSerieDocumentSymbols configBaselinkerSerieDocumentSymbols in configAccount.ConfigBaselinkerSerieDocumentsSymbols)
                {
                    // This element name matters only here: GetFromXmlFile reads every child under
                    // the wrapper regardless of its name.
                    XmlElement configBaselinkerSerieDocumentSymbolsNode = xmlDoc.CreateElement("ConfigBaselinkerSerieDocumentSymbols");
                    configBaselinkerSerieDocumentsSymbolsNode.AppendChild(configBaselinkerSerieDocumentSymbolsNode);
                   
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SerieId", configBaselinkerSerieDocumentSymbols.SerieId);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SerieName", configBaselinkerSerieDocumentSymbols.SerieName);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SerieType", configBaselinkerSerieDocumentSymbols.SerieType);
                    
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolFvKraj", configBaselinkerSerieDocumentSymbols.SymbolFvKraj);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolFvKrajKorekta", configBaselinkerSerieDocumentSymbols.SymbolFvKrajKorekta);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolFvOss", configBaselinkerSerieDocumentSymbols.SymbolFvOss);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolFvOssKorekta", configBaselinkerSerieDocumentSymbols.SymbolFvOssKorekta);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolFvPozaUe", configBaselinkerSerieDocumentSymbols.SymbolFvPozaUe);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolFvPozaUeKorekta", configBaselinkerSerieDocumentSymbols.SymbolFvPozaUeKorekta);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolFvUe", configBaselinkerSerieDocumentSymbols.SymbolFvUe);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolFvUeKorekta", configBaselinkerSerieDocumentSymbols.SymbolFvUeKorekta);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolParKraj", configBaselinkerSerieDocumentSymbols.SymbolParKraj);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolParOss", configBaselinkerSerieDocumentSymbols.SymbolParOss);
                    XmlTools.AddXmlNode(ref configBaselinkerSerieDocumentSymbolsNode, xmlDoc, "SymbolParPozaUe", configBaselinkerSerieDocumentSymbols.SymbolParPozaUe);

                }
            }
        }

        /// <summary>
        /// Picks the symbol for a document that is already classified. The series set is the first
        /// whose SerieId equals the document's baselinker_serie_id. If none matches, cbsds is null
        /// and every branch falls back through the ?. checks to the account-wide Ewi symbol. The
        /// account's series list itself must not be null, because Where is called on it directly.
        /// </summary>
        private static string getSymbolDokEwidencjiByType(ConfigAccount configAccount, ResponseDocumentGetListDocument document,
            ConfigBaselinkerSerieDocumentSymbolType type)
        {
            ConfigBaselinkerSerieDocumentSymbols cbsds = configAccount.ConfigBaselinkerSerieDocumentsSymbols
                .Where(s => s.SerieId == document.baselinker_serie_id).FirstOrDefault();
            // Each case checks for a receipt first, then for a correction, then takes a plain
            // invoice. For example, an EU invoice that is not a correction, from series "7" whose
            // SymbolFvUe is empty, returns configAccount.EwiFvSymbolUe; with SymbolFvUe set, it
            // returns that value instead.
            switch (type)
            {
                case ConfigBaselinkerSerieDocumentSymbolType.Ue:
                    {
                        // A receipt reaches Ue only when the customer has a NIP, and no symbol
                        // exists for that case. It is logged with its country code, number, id and
                        // NIP, and null is returned.
                        if (document.type == ResponseDocumentGetListDocumentType.Receipt)
                        {
                            ToolsModel.SaveTellatroLog("Kraj o kodzie '" + document.customer_country_code + "' dla paragonu o nr '" +
                                document.number + "' i id '" + document.id + "' jest krajem UE, ale kontrahent ma wprowadzony NIP: '" +
                                document.customer_nip + "'. Brak symbolu dokumentu ewidencji dla takiego przypadku (unijny paragon). Pominięto.");
                            return null;
                        }
                        else if (document.isCorrect)
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolFvUeKorekta) ? configAccount.EwiFvSymbolUeKorekta : cbsds.SymbolFvUeKorekta;
                        }
                        else
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolFvUe) ? configAccount.EwiFvSymbolUe : cbsds.SymbolFvUe;
                        }
                    }
                case ConfigBaselinkerSerieDocumentSymbolType.PozaUe:
                    {
                        // Receipts from outside the EU use the Par symbol whether or not the
                        // customer has a NIP.
                        if (document.type == ResponseDocumentGetListDocumentType.Receipt)
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolParPozaUe) ? configAccount.EwiParSymbolPozaUe : cbsds.SymbolParPozaUe;
                        }
                        else if (document.isCorrect)
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolFvPozaUeKorekta) ? configAccount.EwiFvSymbolPozaUeKorekta : cbsds.SymbolFvPozaUeKorekta;
                        }
                        else
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolFvPozaUe) ? configAccount.EwiFvSymbolPozaUe : cbsds.SymbolFvPozaUe;
                        }
                    }
                case ConfigBaselinkerSerieDocumentSymbolType.Oss:
                    {
                        // Oss is chosen only for EU customers without a NIP, so both receipts and
                        // invoices for such customers land here.
                        if (document.type == ResponseDocumentGetListDocumentType.Receipt)
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolParOss) ? configAccount.EwiParSymbolOss : cbsds.SymbolParOss;
                        }
                        else if (document.isCorrect)
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolFvOssKorekta) ? configAccount.EwiFvSymbolOssKorekta : cbsds.SymbolFvOssKorekta;
                        }
                        else
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolFvOss) ? configAccount.EwiFvSymbolOss : cbsds.SymbolFvOss;
                        }
                    }
                // The default branch also treats any value outside the four named members as
                // domestic.
                case ConfigBaselinkerSerieDocumentSymbolType.Kraj:
                default:
                    {
                        if (document.type == ResponseDocumentGetListDocumentType.Receipt)
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolParKraj) ? configAccount.EwiParSymbolKraj : cbsds.SymbolParKraj;
                        }
                        else if (document.isCorrect)
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolFvKrajKorekta) ? configAccount.EwiFvSymbolKrajKorekta : cbsds.SymbolFvKrajKorekta;
                        }
                        else
                        {
                            return string.IsNullOrEmpty(cbsds?.SymbolFvKraj) ? configAccount.EwiFvSymbolKraj : cbsds.SymbolFvKraj;
                        }
                    }
            }
        }

        /// <summary>
        /// Classifies the document and returns its ledger symbol, or null when no symbol can be
        /// chosen. The out type keeps the class even when null is returned, for example Ue for an
        /// EU receipt with a NIP. It stays Kraj when the country is not found.
        /// </summary>
        public static string GetSymbolDokEwidencji(ConfigAccount configAccount, ResponseDocumentGetListDocument document,
            KrajTbl krajKontrahenta, out ConfigBaselinkerSerieDocumentSymbolType type)
        {
            // Kraj stays when the country code is empty or exactly "PL". The comparison is
            // case-sensitive, so "pl" goes through the country lookup.
            type = ConfigBaselinkerSerieDocumentSymbolType.Kraj;
            if (!string.IsNullOrEmpty(document.customer_country_code) && document.customer_country_code != "PL")
            {
                // krajKontrahenta is the caller's lookup of the country. A null value means the
                // code matched no country, so the document is logged and skipped with null.
                if (krajKontrahenta != null)
                {
                    if (krajKontrahenta.UE)
                    {
                        // Within the EU the NIP decides: no NIP gives Oss and any NIP gives Ue.
                        // For example, "DE" with an empty NIP gives Oss, so an invoice returns
                        // SymbolFvOss, or EwiFvSymbolOss when that symbol is empty.
                        if (string.IsNullOrEmpty(document.customer_nip))
                        {
                            type = ConfigBaselinkerSerieDocumentSymbolType.Oss;
                        }
                        else
                        {
                            type = ConfigBaselinkerSerieDocumentSymbolType.Ue;
                        }
                    }
                    else
                    {
                        type = ConfigBaselinkerSerieDocumentSymbolType.PozaUe;
                    }
                }
                else
                {
                    ToolsModel.SaveTellatroLog("Nie znaleziono kraju o kodzie '" + document.customer_country_code + "' dla dokumentu o nr '" +
                        document.number + "' i id '" + document.id + "'. Pominięto.");
                    return null;
                }
            }
            return getSymbolDokEwidencjiByType(configAccount, document, type);
        }
    }
}
