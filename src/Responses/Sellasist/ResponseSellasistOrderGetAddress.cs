namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist;

/// <summary>
/// Billing or shipping address of an order: the person, the company with its NIP, the street and
/// the country.
/// </summary>
public class ResponseSellasistOrderGetAddress
{
    public string? name { get; set; }
    public string? surname { get; set; }
    public string? company_name { get; set; }
    public string? company_nip { get; set; }
    public string? street { get; set; }
    public string? home_number { get; set; }
    public string? flat_number { get; set; }
    public string? postcode { get; set; }
    public string? city { get; set; }
    public string? phone { get; set; }
    public ResponseSellasistOrderGetCountry? country { get; set; }
}
