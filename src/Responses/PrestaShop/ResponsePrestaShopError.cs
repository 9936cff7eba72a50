using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Responses.PrestaShop
{
    /// <summary>
    /// Error body of the shop's webservice (JSON output): a list of coded messages.
    /// </summary>
    public class ResponsePrestaShopError
    {
        public List<ResponsePrestaShopErrorItem> errors { get; set; }

        public string GetMessages()
        {
            return string.Join("\r\n", (errors ?? new List<ResponsePrestaShopErrorItem>()).Select(e => $"{e.code} {e.message}".Trim()));
        }
    }

    public class ResponsePrestaShopErrorItem
    {
        public string code { get; set; }
        public string message { get; set; }
    }
}
