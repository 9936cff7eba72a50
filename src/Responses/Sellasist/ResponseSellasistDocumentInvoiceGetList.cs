/*
 * Reads invoice headers from Sellasist page by page and joins them into one list; each page is
 * fetched through the caller's callback, which gets the account and a query string. GetAllItems
 * builds the date filter and fetches page 0, then getAllItemsRecursion keeps requesting the next
 * offset while the last page came back full. For example, 250 invoices take three requests at
 * offsets 0, 100 and 200, returning 100, 100 and 50 items.
 */
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using telverio.EcommerceSync.UI.Models.Transforms;
using Newtonsoft.Json;
using Soneta.Tools;
using Soneta.Types;
using System;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist;

public class ResponseSellasistDocumentInvoiceGetList
{
    public string? id { get; set; }
    public string? date { get; set; }
    public Date date_dt => ToolsModel.ParseStringToDate(this.date);

    [JsonIgnore]
    private const int Limit = 100;

    /// <summary>
    /// https://www.sellasist.pl/api/v1/docs:documenttypes:invoices:get_list
    /// </summary>
    public static List<ResponseSellasistDocumentInvoiceGetList> GetAllItems(ConfigAccount configAccount, Func<ConfigAccount, string, List<ResponseSellasistDocumentInvoiceGetList>> callback)
    {
        // The start date is read per document type from the account settings, so invoices may have
        // their own cut-off.
        var dateFrom = configAccount.getPobierzOdDaty(ResponseDocumentGetListDocumentType.Invoice);

        var items = new List<ResponseSellasistDocumentInvoiceGetList>();
        int page = 0;
        TraceInfo.WriteProgress($"{configAccount.Name}: Pobrano dokumentów: {page * Limit}.");
        // The date filter is built once and reused unchanged for every page; only the offset part
        // changes between requests.
        string parameters = $"date_from={dateFrom:yyyy-MM-dd}";
        string limit = $"&offset={page * Limit}&limit={Limit}";
        var invoices = callback(configAccount, parameters + limit);
        items.AddRange(getAllItemsRecursion(configAccount, callback, invoices, parameters, page));

        return items;
    }
    private static List<ResponseSellasistDocumentInvoiceGetList> getAllItemsRecursion(ConfigAccount configAccount, Func<ConfigAccount, string, List<ResponseSellasistDocumentInvoiceGetList>> callback, List<ResponseSellasistDocumentInvoiceGetList> items, string parameters, int page)
    {
        var response = items;
        // A full page means more items may follow. A short or empty page ends the recursion, so a
        // total that is an exact multiple of 100 costs one extra request that comes back empty.
        if (items.Count == Limit)
        {
            page++;
            TraceInfo.WriteProgress($"{configAccount.Name}: Pobrano dokumentów: {page * Limit}.");
            string limit = $"&offset={page * Limit}&limit={Limit}";
            var invoices = callback(configAccount, parameters + limit);
            // Later pages are appended to the list object of the page passed in, so the first
            // page's list ends up holding every item.
            response.AddRange(getAllItemsRecursion(configAccount, callback, invoices, parameters, page));
        }

        return response;
    }
}
