namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Product of the Pridarex B2B shop (an item of the product list). No field of it is read.
    /// </summary>
    public class ResponsePridarexB2BProductGetListProduct
    {
    }
}
