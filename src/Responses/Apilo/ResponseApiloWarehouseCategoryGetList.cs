using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Responses.Apilo
{
    /// <summary>
    /// The categories that the shop returns after creating them.
    /// </summary>
    public class ResponseApiloWarehouseCategoryGetList
    {
        public List<ResponseApiloWarehouseCategoryGetListCategory> categories { get; set; }
    }

    public class ResponseApiloWarehouseCategoryGetListCategory
    {
        public string id { get; set; }
    }
}
