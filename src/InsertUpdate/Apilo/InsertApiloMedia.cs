/*
 * Produces Apilo media entries of two kinds: one per attachment that
 * TransformAttachment.GetByTowar returns for a product, or a single entry carrying the bytes of a
 * trade document's generated PDF print. All five properties are marked JsonIgnore, so Json.NET
 * serialization of these objects writes none of them.
 */
using Soneta.Business;
using static Soneta.Business.Db.BusinessModule;
using Soneta.Handel;
using Soneta.Towary;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Transforms;
using System.Collections.Generic;
using IOFile = System.IO.File;

namespace telverio.EcommerceSync.UI.Models.InsertUpdate.Apilo;

/// <summary>
/// Klasa reprezentująca media produktu przeznaczone do wysłania do Apilo.
/// </summary>
public class InsertApiloMedia : IInsertUpdatePhoto
{
    [Newtonsoft.Json.JsonIgnore]
    public int tellatro_id { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public string product_id { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public string url { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public byte[] bytes_array { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public string ecommerce_id { get; set; }

    /// <summary>
    /// Each attachment becomes one entry, and every entry gets the same product_id, read from the
    /// product's TowaryFeatureId feature. When there are no attachments the result is an empty
    /// list, not null.
    /// </summary>
    public static IEnumerable<IInsertUpdatePhoto> GetByTowar(Towar towar, ConfigAccount configAccount)
    {
        List<InsertApiloMedia> result = new();

        List<TransformAttachment> attachments = TransformAttachment.GetByTowar(towar, configAccount);

        foreach (TransformAttachment attachment in attachments)
        {
            result.Add(
                new InsertApiloMedia
                {
                    tellatro_id = attachment.TellatroID,
                    product_id = towar.Features.GetString(configAccount.TowaryFeatureId),
                    ecommerce_id = attachment.EcommerceId,
                    url = attachment.Url,
                    bytes_array = attachment.RawData
                });
        }

        return result;
    }

    /// <summary>
    /// Zwraca załącznik wydruku reprezentującego dokument handlowy.
    /// </summary>
    public static InsertApiloMedia GetPrintByDokumentHandlowy(DokumentHandlowy dokument, ConfigAccount configAccount, Tellatro.ConfigExportFvTemplate template, bool silentProgress)
    {
        // The PDF is generated to a file first and then read back whole. For this kind of entry
        // url and product_id stay null, and tellatro_id holds the document ID.
        string outputFilePdfPath = SyncDokHandloweHelpers.GenerateDokumentPdf(dokument, configAccount, template, silentProgress);

        byte[] bytesArray = IOFile.ReadAllBytes(outputFilePdfPath);

        return new InsertApiloMedia
        {
            tellatro_id = dokument.ID,
            ecommerce_id = dokument.Features.GetString(configAccount.ZoEksportFvFeatureId),
            bytes_array = bytesArray
        };
    }
}
