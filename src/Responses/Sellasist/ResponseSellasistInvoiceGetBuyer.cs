namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist;

/// <summary>
/// Buyer of an invoice; a buyer with a NIP gets an invoice, one without gets a receipt.
/// </summary>
public class ResponseSellasistInvoiceGetBuyer
{
    public string? name { get; set; }
    public string? nip { get; set; }
    public string? street { get; set; }
    public string? postcode { get; set; }
    public string? city { get; set; }
    public string? country { get; set; }
    public string? email { get; set; }
}

/// <summary>
/// Seller of an invoice (the shop itself); none of its fields is read.
/// </summary>
public class ResponseSellasistInvoiceGetSeller
{
}
