/*
 * Fetches orders from the Sellasist API for one config account, one status at a time, 100 per
 * page. GetAllItems fills in a missing date range and status list from the ConfigAccount, requests
 * the first page for each status and hands it to getAllItemsRecursion, which keeps requesting
 * later offsets while pages come back full. dateTo is never sent to the API; it only stops paging.
 * The orders for all statuses are concatenated in status order.
 */
using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Transforms;
using Newtonsoft.Json;
using Soneta.Tools;
using Soneta.Types;
using Soneta.Business.App;
using Soneta.Business.Db;
using System;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist
{
    public class ResponseSellasistOrderGetList  // GetList
    {
        /// <summary>
        /// Page size, used both as the limit query value and as the full-page test that decides
        /// whether another page is requested.
        /// </summary>
        [JsonIgnore]
        private const int Limit = 100;
        public static List<ResponseSellasistDocumentInvoiceGetList> GetAllItems(ConfigAccount configAccount, Date dateFrom, Date dateTo, string[] statuses)
        {
            // An empty start date falls back to the account's start date, asked for as Normal in
            // Ewidencja import mode and as Offer in any other mode.
            if (dateFrom == Date.Empty)
            {
                dateFrom = configAccount.getPobierzOdDaty(configAccount.ZoImportMode == DokHandloweImportMode.Ewidencja ? ResponseDocumentGetListDocumentType.Normal : ResponseDocumentGetListDocumentType.Offer);
            }
            if (dateTo == Date.Empty)
            {
                dateTo = configAccount.ZoPobierzDoDaty;
            }
            // Only a null array is replaced with the account's configured status ids; an empty
            // array passed in is kept and rejected below.
            if (statuses == null)
            {
                statuses = configAccount.ConfigOrderStatuses.Select(cos => cos.GetStatusId).ToArray();
            }
            if (statuses == null || statuses.Length == 0)
            {
                throw new Exception("Należy podać statusy zamówień do pobrania.");
            }

            List<ResponseSellasistDocumentInvoiceGetList> orders = new();
            foreach (string statusId in statuses)
            {
                int page = 0;
                // Progress is written before each request, so the count shows orders already
                // fetched for this status, 0 at this point.
                TraceInfo.WriteProgress($"{configAccount.Name}: Pobrano zamówień ze statusem o ID '{statusId}': {page * Limit}.");
                string parameters = $"date_from={dateFrom:yyyy-MM-dd}&status_id={statusId}";
                // Offset is page times Limit, so page 0 gives offset=0&limit=100.
                string paginationParameters = $"&offset={page * Limit}&limit={Limit}";
                List<ResponseSellasistDocumentInvoiceGetList> ordersPartial = ApiRequestSenderSellasist.OrderGetList(configAccount, parameters + paginationParameters);
                orders.AddRange(getAllItemsRecursion(configAccount, ordersPartial, dateTo, statusId, parameters, page));
            }
            return orders;
        }
        private static List<ResponseSellasistDocumentInvoiceGetList> getAllItemsRecursion(ConfigAccount configAccount, List<ResponseSellasistDocumentInvoiceGetList> items, Date dateTo, string statusId, string parameters, int page)
        {
            var allOrders = items;
            // A page shorter than Limit ends paging; exactly 100 items means one more request,
            // which may come back empty.
            if (items.Count == ResponseSellasistOrderGetList.Limit)
            {
                // Date of the last order on this page that has one, or Date.Empty when none do.
                var updatedDateLast = items.Where(o => o.date_dt != Date.Empty)?.LastOrDefault()?.date_dt ?? Date.Empty;
                // Only the calendar day is compared; once dateTo is before that day, this full
                // page is kept but no further page is fetched.
                if (dateTo != Date.Empty && dateTo < new Date(updatedDateLast.Year, updatedDateLast.Month, updatedDateLast.Day))
                {
                    return allOrders;
                }
                page++;
                TraceInfo.WriteProgress($"{configAccount.Name}: Pobrano zamówień ze statusem o ID '{statusId}': {page * Limit}.");
                string paginationParameters = $"&offset={page * Limit}&limit={Limit}";
                var ordersPartial = ApiRequestSenderSellasist.OrderGetList(configAccount, parameters + paginationParameters);
                // Each deeper call appends to its own input list, so the first page's list ends up
                // holding every page for the status.
                allOrders.AddRange(getAllItemsRecursion(configAccount, ordersPartial, dateTo, statusId, parameters, page));
            }
            return allOrders;
        }
    }
}
