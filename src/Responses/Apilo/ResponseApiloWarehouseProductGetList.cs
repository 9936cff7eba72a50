using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.Apilo
{
    /// <summary>
    /// The products that the shop returns after a create or an update of warehouse products.
    /// </summary>
    public class ResponseApiloWarehouseProductGetList
    {
        public List<ResponseApiloWarehouseProductGetListProduct> products { get; set; }
    }

    public class ResponseApiloWarehouseProductGetListProduct
    {
        public string id { get; set; }
    }
}
