using Soneta.Business.UI;
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.InsertUpdate.Apilo;
using System;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static partial class SyncDokHandlowe
    {
        /// <summary>
        /// Apilo's document type of an order document that is an invoice.
        /// </summary>
        private const int ApiloDocumentTypeFaktura = 1;

        /// <summary>
        /// Creates each order in Apilo; the new order id goes into DokHandloweFeatureId.
        /// </summary>
        private static MessageBoxInformation exportOrdersApilo(ConfigAccount configAccount, DokumentHandlowy[] dokumenty)
        {
            return exportDokumenty(configAccount, dokumenty, "Eksport zamówień", configAccount.DokHandloweFeatureId,
                dokument => ApiRequestSenderApilo.OrderStore(configAccount, InsertApiloOrder.GetByDokument(dokument, configAccount)));
        }

        /// <summary>
        /// Prints each document to PDF with the export template of its definition, uploads the file and
        /// attaches it as an invoice to the document's Apilo order (DokHandloweFeatureId); the id of the
        /// order's document goes into ZoEksportFvFeatureId.
        /// </summary>
        private static MessageBoxInformation exportInvoicesApilo(ConfigAccount configAccount, DokumentHandlowy[] dokumenty)
        {
            return exportDokumenty(configAccount, dokumenty, "Eksport faktur", configAccount.ZoEksportFvFeatureId, dokument =>
            {
                string orderId = dokument.Features.GetString(configAccount.DokHandloweFeatureId);
                if (string.IsNullOrEmpty(orderId))
                {
                    throw new Exception($"Dokument '{dokument}' nie ma identyfikatora zamówienia e-commerce (cecha '{configAccount.DokHandloweFeatureId}').");
                }

                ConfigExportFvTemplate template = configAccount.ConfigExportFvTemplates?.FirstOrDefault(t => t.SymboleDokumentow.Contains(dokument.Definicja.Symbol))
                    ?? throw new Exception($"Brak szablonu wydruku dla definicji dokumentu '{dokument.Definicja.Symbol}'.");

                InsertApiloMedia print = InsertApiloMedia.GetPrintByDokumentHandlowy(dokument, configAccount, template, true);
                string mediaUuid = ApiRequestSenderApilo.MediaStore(configAccount, print, "application/pdf");
                return ApiRequestSenderApilo.OrderDocumentStore(configAccount, orderId, print, mediaUuid, dokument.Numer.NumerPelny, ApiloDocumentTypeFaktura);
            });
        }
    }
}
