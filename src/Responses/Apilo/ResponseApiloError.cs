using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Responses.Apilo
{
    /// <summary>
    /// Error body of the shop: a message and, for invalid input, the faulty fields.
    /// </summary>
    public class ResponseApiloError
    {

        public string message { get; set; }

        public List<ResponseApiloErrorField> errors { get; set; }

        /// <summary>
        /// The field errors, one "field: message" per line, or an empty text when there are none.
        /// </summary>
        public string GetMessages()
        {
            if (errors == null || errors.Count == 0)
            {
                return "";
            }

            return string.Join("\r\n", errors.Select(e => string.IsNullOrEmpty(e.field) ? e.message : $"{e.field}: {e.message}")) + "\r\n";
        }
    }

    public class ResponseApiloErrorField
    {
        public string field { get; set; }

        public string message { get; set; }
    }
}
