/*
 * Maps a full Sellasist order and its nested parts: status, shipment, payment, addresses, carts,
 * payments and additional fields. GetAllItems either fetches one order by id or reads the filtered
 * order list and then fetches each order in full, one request per order. Flags that the API sends
 * as strings are exposed as bools by comparing them with "1", and dates are parsed from strings on
 * each read.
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
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist;

public class ResponseSellasistOrderGet
{
    public string? id { get; set; }
    public string? date { get; set; }
    public Date date_dt => ToolsModel.ParseStringToDate(date);
    public ResponseSellasistOrderGetStatus? status { get; set; }
    public ResponseSellasistOrderGetShipment? shipment { get; set; }
    public ResponseSellasistOrderGetPayment? payment { get; set; }
    public string? important { get; set; }
    /// <summary>
    /// True only for the exact string "1"; null, empty or any other value gives false. invoice_bool
    /// below works the same way.
    /// </summary>
    public bool important_bool => this.important == "1";
    /// <summary>
    /// Untyped key/value data, so its values are left as objects.
    /// </summary>
    public Dictionary<string, object>? external_data { get; set; }
    public string? source { get; set; }
    public string? shop { get; set; }
    public string? tracking_number { get; set; }
    public string? document_number { get; set; }
    public string? invoice { get; set; }
    public bool invoice_bool => this.invoice == "1";
    public string? email { get; set; }
    public decimal? total { get; set; }
    public string? comment { get; set; }
    public ResponseSellasistOrderGetAddress? bill_address { get; set; }
    public ResponseSellasistOrderGetAddress? shipment_address { get; set; }
    public ResponseSellasistOrderGetPickupPoint? pickup_point { get; set; }
    public ResponseSellasistOrderGetCart[]? carts { get; set; }
    public List<ResponseSellasistOrderGetPaymentDetail>? payments { get; set; }
    public List<ResponseSellasistOrderGetAdditionalField>? additional_fields { get; set; }

    public static List<ResponseSellasistOrderGet> GetAllItems(ConfigAccount configAccount, Date dateFrom, Date dateTo, string[] statuses, string orderId)
    {
        // A non-empty orderId takes priority, and the date range and statuses are then ignored.
        if (!string.IsNullOrEmpty(orderId))
        {
            var item = ApiRequestSenderSellasist.OrderGet(configAccount, orderId);
            return new() { item };
        }

        // The list call returns summaries filtered by date range and statuses; each is then
        // reloaded in full by its id.
        var orders = ResponseSellasistOrderGetList.GetAllItems(configAccount, dateFrom, dateTo, statuses);
        var result = new List<ResponseSellasistOrderGet>();

        int i = 1;
        foreach (var order in orders)
        {
            // Post-increment makes the first order show 1/n and the last show n/n; the message
            // prints i - 1 after the increment, which is the same position.
            Percent pc = new Percent((decimal)i++ / orders.Count);
            TraceInfo.SetProgressBar(pc);
            TraceInfo.WriteProgress($"{configAccount.Name}: Pobieranie zamówienia - {i-1}/{orders.Count}: '{order.id}'...");
            result.Add(ApiRequestSenderSellasist.OrderGet(configAccount, order.id));
        }

        return result;
    }
}

public class ResponseSellasistOrderGetStatus
{
    public string? id { get; set; }
    public string? name { get; set; }
}

public class ResponseSellasistOrderGetShipment
{
    public string? id { get; set; }
    public string? name { get; set; }
    public decimal? total { get; set; }
    public string? pickup_point { get; set; }
    public string? pickup_code { get; set; }
}

public class ResponseSellasistOrderGetPayment
{
    public string? id { get; set; }
    public string? name { get; set; }
    public decimal? paid { get; set; }
    public string? paid_date { get; set; }
    public Date paid_date_dt => ToolsModel.ParseStringToDate(this.paid_date);
    public decimal? cod { get; set; }
    public string? status { get; set; }
    public string? currency { get; set; }
    public double? tax { get; set; }
}

/// <summary>
/// One payment entry of an order. Its external id for IHaveExternalId is taken from payment_data.
/// </summary>
public class ResponseSellasistOrderGetPaymentDetail : IHaveExternalId
{
    public string? payment_id { get; set; }
    public string? date { get; set; }
    public Date date_dt => ToolsModel.ParseStringToDate(this.date);
    public string? payment_data { get; set; }
    public decimal? amount { get; set; }
    public string? currency { get; set; }
    public string? status { get; set; }
    public string? name { get; set; }
    /// <summary>
    /// This has only a getter, so JSON fills payment_data and this always mirrors it.
    /// </summary>
    public string? external_id { get => this.payment_data;  }
}

public class ResponseSellasistOrderGetCountry
{
    public string? id { get; set; }
    public string? name { get; set; }
    public string? code { get; set; }
}

public class ResponseSellasistOrderGetPickupPoint
{
    public string? code { get; set; }
    public string? type { get; set; }
    public string? address { get; set; }
}

/// <summary>
/// One product line of an order, with the tax rate as a double and the price as a decimal.
/// </summary>
public class ResponseSellasistOrderGetCart
{
    public string? id { get; set; }
    public string? product_id { get; set; }
    public string? variant_id { get; set; }
    public string? selected_options { get; set; }
    public string? name { get; set; }
    public double? quantity { get; set; }
    public decimal? price { get; set; }
    public double? weight { get; set; }
    public string? ean { get; set; }
    public string? symbol { get; set; }
    public string? catalog_number { get; set; }
    public double? tax_rate { get; set; }
    public string? additional_information { get; set; }
    public string? external_offer_id { get; set; }
}

/// <summary>
/// A value for one of the custom fields listed by ResponseSellasistOrderFieldGetList, linked to it
/// by field_id.
/// </summary>
public class ResponseSellasistOrderGetAdditionalField
{
    public string? field_id { get; set; }
    public string? field_name { get; set; }
    public string? field_value { get; set; }
    public string? base64 { get; set; }
}
