namespace telverio.EcommerceSync.UI.Models.Responses.Sellasist;

/// <summary>
/// A value of a variant property and the variant group (option) it belongs to.
/// </summary>
public class ResponseSellasistVariantPropertyGetList
{
    public string? id { get; set; }
    public string? variant_id { get; set; }
}
