/*
 * Captures an HTTP reply as its body text and status code, reading the content synchronously so
 * callers can use it after the message is disposed.
 */
using System.Net;
using System.Net.Http;

namespace telverio.EcommerceSync.UI.Models.Api
{
    public class ApiResponsePridarexB2B
    {
        public ApiResponsePridarexB2B(HttpResponseMessage response)
        {
            this.response = response.Content.ReadAsStringAsync().Result;
            this.statusCode = response.StatusCode;

        }
        public string response { get; set; }
        public HttpStatusCode statusCode { get; set; }
    }
}
