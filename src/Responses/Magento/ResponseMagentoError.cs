using Newtonsoft.Json.Linq;

namespace telverio.EcommerceSync.UI.Models.Responses.Magento
{
    /// <summary>
    /// Error body of the shop: a message whose placeholders ("%1", "%fieldName") are filled from
    /// parameters (a list or an object).
    /// </summary>
    public class ResponseMagentoError
    {
        public string message { get; set; }

        public JToken parameters { get; set; }

        public string GetMessage()
        {
            string text = message ?? "";
            if (parameters is JArray list)
            {
                // Highest number first, so "%1" does not eat the start of "%10".
                for (int i = list.Count; i >= 1; i--)
                {
                    text = text.Replace("%" + i, list[i - 1].ToString());
                }
            }
            else if (parameters is JObject named)
            {
                foreach (var parameter in named.Properties())
                {
                    text = text.Replace("%" + parameter.Name, parameter.Value.ToString());
                }
            }
            return text;
        }
    }
}
