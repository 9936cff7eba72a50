/*
 * Maps a WooCommerce error body: code, message, and a data object holding status and free-form
 * params, which params_str turns back into JSON text.
 */
using Newtonsoft.Json;

namespace telverio.EcommerceSync.UI.Models.Responses.WooCommerce
{
    public class ResponseWooCommerceError
    {
        public string code { get; set; }

        public string message { get; set; }

        public ResponseWooCommerceErrorData data { get; set; }
    }

    public class ResponseWooCommerceErrorData
    {
        public string status { get; set; }

        [JsonProperty("params")]
        public object Params { get; set; }

        public string params_str => JsonConvert.SerializeObject(this.Params);
    }
}
