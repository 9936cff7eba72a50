using Soneta.Business;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// Print template used when an invoice is exported to the shop (PDF) for one or more document
    /// definitions, and the shop series the invoice goes to.
    /// </summary>
    public class ConfigExportFvTemplate : ISessionable
    {
        public ConfigExportFvTemplate(Session session)
        {
            this.Session = session;
        }

        public Session Session { get; }

        public ConfigAccount ConfigAccount { get; set; }

        /// <summary>
        /// Symbol of the document definition, or several symbols separated by commas or
        /// semicolons, e.g. "FV, FVK".
        /// </summary>
        public string SymbolDokumentu { get; set; }

        /// <summary>
        /// The symbols of SymbolDokumentu, trimmed, without empty entries.
        /// </summary>
        public string[] SymboleDokumentow
        {
            get
            {
                return (SymbolDokumentu ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            }
        }

        public ConfigExportFvTemplateType MechanizmRaportowania { get; set; }

        /// <summary>
        /// Path or name of the template, for both mechanisms (e.g. "Sprzedaz.repx").
        /// </summary>
        public string AspxPath { get; set; }

        public bool SetDefaultSnippetParams { get; set; }

        /// <summary>
        /// Shop series of the exported invoice; used when the account recognises series.
        /// </summary>
        public string EcommerceSerieId { get; set; }

        /// <summary>
        /// Reads one template per child element of ConfigExportFvTemplates. An account without
        /// that element yields an empty list.
        /// </summary>
        public static List<ConfigExportFvTemplate> GetFromXmlFile(Session session, XmlNode accountNode)
        {
            XmlNodeList configExportFvTemplatesNodesList = accountNode.SelectNodes("ConfigExportFvTemplates/*");
            List<ConfigExportFvTemplate> configExportFvTemplates = new List<ConfigExportFvTemplate>();
            foreach (XmlNode configExportFvTemplateNode in configExportFvTemplatesNodesList)
            {
                ConfigExportFvTemplate configExportFvTemplate = new ConfigExportFvTemplate(session);
                configExportFvTemplate.SymbolDokumentu = XmlTools.GetNodeText(configExportFvTemplateNode, "SymbolDokumentu");
                Enum.TryParse(XmlTools.GetNodeText(configExportFvTemplateNode, "MechanizmRaportowania"), out ConfigExportFvTemplateType mechanizmRaportowania);
                configExportFvTemplate.MechanizmRaportowania = mechanizmRaportowania;
                configExportFvTemplate.AspxPath = XmlTools.GetNodeText(configExportFvTemplateNode, "AspxPath");
                configExportFvTemplate.SetDefaultSnippetParams = XmlTools.GetNodeText(configExportFvTemplateNode, "SetDefaultSnippetParams") == "1";
                configExportFvTemplate.EcommerceSerieId = XmlTools.GetNodeText(configExportFvTemplateNode, "EcommerceSerieId");

                configExportFvTemplates.Add(configExportFvTemplate);
            }
            return configExportFvTemplates;
        }
    }
}
