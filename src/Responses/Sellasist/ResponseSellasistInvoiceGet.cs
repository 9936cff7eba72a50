/*
 * Maps a single Sellasist invoice with its seller, buyer and lines, and loads invoices for import.
 * In One mode it fetches just the given id. Otherwise it reads the paged header list from
 * ResponseSellasistDocumentInvoiceGetList and then makes one InvoiceGet request per header to get
 * the full document. The progress bar and message are updated before each request.
 */
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Tools;
using telverio.EcommerceSync.UI.Models.Transforms;
using Soneta.Kasa;
using Soneta.Ksiega.FormaPlatnosci;
using Soneta.Tools;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist;

public class ResponseSellasistInvoiceGet
{
    public string? id { get; set; }
    public string? number { get; set; }
    public string? issue_date { get; set; }
    /// <summary>
    /// Converted on each read from the raw string through ToolsModel.ParseStringToDate;
    /// sale_date_dt below works the same way.
    /// </summary>
    public Date issue_date_dt => ToolsModel.ParseStringToDate(this.issue_date);
    public string? sale_date { get; set; }
    public Date sale_date_dt => ToolsModel.ParseStringToDate(this.sale_date);
    public ResponseSellasistInvoiceGetSeller? seller { get; set; }
    public ResponseSellasistInvoiceGetBuyer? buyer { get; set; }
    public string? bdo_number { get; set; }
    public string? payment_method { get; set; }
    public string? order_id { get; set; }
    public string? series_id { get; set; }
    public string? package_number { get; set; }
    public string? exchange { get; set; }
    public string? exchange_date { get; set; }
    public decimal? paid { get; set; }
    public decimal? total { get; set; }
    public string? currency { get; set; }
    public ResponseSellasistInvoiceGetLine[]? lines { get; set; }

    public static List<ResponseSellasistInvoiceGet> GetAllItems(ConfigAccount configAccount, ImportDocumentType importType, string importItemId)
    {
        // In single mode importItemId is the invoice id, and the list request is skipped entirely.
        if (importType == ImportDocumentType.One)
        {
            var invoice = ApiRequestSenderSellasist.InvoiceGet(configAccount, importItemId);
            return new() { invoice };
        }

        // The list call returns only id and date for each invoice, so each one is loaded again in
        // full below.
        var invoices = ResponseSellasistDocumentInvoiceGetList.GetAllItems(configAccount, ApiRequestSenderSellasist.InvoiceGetList);
        var result = new List<ResponseSellasistInvoiceGet>();

        int i = 1;
        foreach (var invoice in invoices)
        {
            // i is incremented after it is read, so the fraction runs from 1/n to n/n, and the
            // message shows i - 1, the same position. With 4 invoices the bar moves through 25%,
            // 50%, 75% and 100%.
            Percent pc = new Percent((decimal)i++ / invoices.Count);
            TraceInfo.SetProgressBar(pc);
            TraceInfo.WriteProgress($"{configAccount.Name}: Pobieranie faktury - {i - 1}/{invoices.Count}: '{invoice.id}'...");
            result.Add(ApiRequestSenderSellasist.InvoiceGet(configAccount, invoice.id));
        }

        return result;
    }
}

/// <summary>
/// One invoice line. Quantity and VAT are doubles, while prices are decimals.
/// </summary>
public class ResponseSellasistInvoiceGetLine
{
    public string? id { get; set; }
    public string? name { get; set; }
    public string? ean { get; set; }
    public string? symbol { get; set; }
    public double quantity { get; set; }
    public decimal price_net { get; set; }
    public decimal price_gross { get; set; }
    public double vat { get; set; }
    public double? discount { get; set; }
    public string? product_id { get; set; }
    public string? cart_id { get; set; }
    public decimal? price_buy { get; set; }
}
