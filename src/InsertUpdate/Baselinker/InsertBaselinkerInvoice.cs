/*
 * Builds the request body for issuing an invoice in Baselinker from a Soneta trade document. The
 * order id comes from a configured document feature. The series id comes from the first export
 * template whose symbols include the document's definition symbol, but only when series
 * recognition is enabled and that template's series id is non-empty; otherwise the caller's series
 * id is used.
 */
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using System;
using System.Linq;
using Newtonsoft.Json;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Baselinker
{
    public class InsertBaselinkerInvoice : IInsertUpdate
    {
        /// <summary>
        /// Marked JsonIgnore so it stays out of the sent body; holds the document's own ID.
        /// </summary>
        [JsonIgnore] public int tellatro_id { get; set; }
        public string order_id { get; set; }

        public string series_id { get; set; }
        [JsonIgnore] public string ecommerce_id { get; set; }

        public static IInsertUpdate GetByDokument(DokumentHandlowy dokument, ConfigAccount configAccount, string baselinkerSerieId)
        {
            // A null template list yields a null template through "?.", which forces the fallback
            // series.
            var exportTemplate = configAccount.ConfigExportFvTemplates
                ?.Where(t => t.SymboleDokumentow.Contains(dokument.Definicja.Symbol))
                .FirstOrDefault();

            var useTemplateSerieId = !string.IsNullOrEmpty(exportTemplate?.EcommerceSerieId) && configAccount.ZoEksportFvCzyRozpoznajSerieNum;
            var serieId = useTemplateSerieId ? exportTemplate.EcommerceSerieId : baselinkerSerieId;

            return new InsertBaselinkerInvoice
            {
                tellatro_id = dokument.ID,
                ecommerce_id = dokument.Features.GetString(configAccount.ZoEksportFvFeatureId),
                order_id = dokument.Features.GetString(configAccount.DokHandloweFeatureId),
                series_id = serieId
            };
        }
    }
}
