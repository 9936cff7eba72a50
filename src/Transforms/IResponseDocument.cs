/*
 * Read-only view of a response document's delivery details (name, full name, country code,
 * address, postcode, city and post) and its contact data: phone, email and the two phone_substr
 * variants.
 */
namespace telverio.EcommerceSync.UI.Models.Transforms
{
    public interface IResponseDocument
    {
        string delivery_name { get; }
        string delivery_fullname { get; }
        string delivery_country_code { get; }
        string delivery_address { get; }
        string delivery_postcode { get; }
        string delivery_city { get; }
        string delivery_post { get; }
        string delivery_phone_substr { get; }
        string phone { get; }
        string phone_substr { get; }
        string email { get; }
    }
}
