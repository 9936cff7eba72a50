using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Responses.PridarexB2B
{
    /// <summary>
    /// Error body of the Pridarex B2B API: a short msg and/or message, and the validation
    /// messages per field in errors (e.g. {"errors":{"name":["Pole nazwa jest wymagane."]}}).
    /// </summary>
    public class ResponsePridarexB2BError
    {
        public string msg { get; set; }
        public string message { get; set; }
        public Dictionary<string, List<string>> errors { get; set; }

        /// <summary>
        /// Each validation message on its own line, ending with a line break; empty when there
        /// are none.
        /// </summary>
        public string GetMessages()
        {
            if (errors == null)
            {
                return "";
            }
            return string.Concat(errors.Values.Where(v => v != null).SelectMany(v => v)
                .Where(m => !string.IsNullOrEmpty(m)).Select(m => m + "\r\n"));
        }
    }
}
