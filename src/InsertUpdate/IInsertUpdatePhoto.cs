/*
 * Describes a photo link: its tellatro_id, owning product_id, url and ecommerce_id.
 */
namespace telverio.EcommerceSync.UI.Models.InsertUpdate
{
    public interface IInsertUpdatePhoto
    {
        int tellatro_id { get; }
        string product_id { get; }
        string url { get; }
        string ecommerce_id { get; }
    }
}
