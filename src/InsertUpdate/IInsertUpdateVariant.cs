/*
 * Variant contract: tellatro_id and ecommerce_id plus the product_id of its parent.
 */
namespace telverio.EcommerceSync.UI.Models.InsertUpdate
{
    public interface IInsertUpdateVariant
    {
        int tellatro_id { get; }
        string ecommerce_id { get; }
        string product_id { get; }
    }
}
