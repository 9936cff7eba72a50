/*
 * Document kinds a list request can return: order, invoice, receipt, return, normal or offer.
 */
namespace telverio.EcommerceSync.UI.Models.Transforms
{
    public enum ResponseDocumentGetListDocumentType
    {
        Order,
        Invoice,
        Receipt,
        Return,
        Normal,
        Offer
    }
}
