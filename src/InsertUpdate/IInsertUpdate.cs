/*
 * Pairs a numeric tellatro_id with a string ecommerce_id for one synchronised record.
 */
namespace telverio.EcommerceSync.UI.Models.InsertUpdate
{
    public interface IInsertUpdate
    {
        int tellatro_id { get; }
        string ecommerce_id { get; }
    }
}
