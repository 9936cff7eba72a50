using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Page of the Pridarex B2B product list: the products are wrapped in items.
    /// </summary>
    public class ResponsePridarexB2BProductGetList
    {
        public List<ResponsePridarexB2BProductGetListProduct> items { get; set; }
    }
}
