/*
 * Reads products, product fields, orders, order fields and invoices from a Sellasist shop. Each
 * public method follows the same three steps. makeRequest joins the account's entry point and a
 * resource path into the URL. checkApiError turns an answer outside 2xx into an exception.
 * Newtonsoft.Json then turns the body into the matching response model. Nothing is kept between
 * calls, since each request gets its own HttpClient carrying the account's key. A single record is
 * addressed as resource/id, and a list as resource?parameters, with the caller's query text passed
 * through unchanged.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Responses;
using telverio.EcommerceSync.UI.Models.Responses.Sellasist;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net;

namespace telverio.EcommerceSync.UI.Models.Api
{
    /// <summary>
    /// Sellasist API v1 (https://www.sellasist.pl/api/v1/docs): the account's ApiEntryPoint is the shop's
    /// address ending with "/", the key goes in the "apiKey" header. Lists take offset and limit.
    /// </summary>
    public class ApiRequestSenderSellasist
    {
        /// <summary>
        /// The paths are relative with no leading slash, so an entry point ending in "/" plus this
        /// path plus "/12" gives a URL ending in api/v1/products/12.
        /// </summary>
        private static string ProductResource = "api/v1/products";
        private static string ProductFieldResource = "api/v1/productfields";
        private static string OrderResource = "api/v1/orders";
        private static string OrderFieldResource = "api/v1/orderfields";
        private static string InvoiceResource = "api/v1/invoices";

        /// <summary>
        /// Builds a new HttpClient for each call, adds the apiKey and JSON headers, and sends a
        /// single request, returning the status and the body text.
        /// </summary>
        private static ApiResponse makeRequest(ConfigAccount configAccount, string resource, ApiRequestSenderMethodType methodType)
        {
            using HttpClient httpClient = new HttpClient(new HttpClientHandler());

            // This assigns the process-wide TLS setting on every call, before the request is sent,
            // so it also applies to any other HTTP use in the same process.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            httpClient.DefaultRequestHeaders.Add("apiKey", configAccount.ApiToken);
            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");

            // The URL is built by plain string concatenation, so the trailing "/" of the entry
            // point is what separates the host part from "api".
            Uri requestUri = new Uri(configAccount.ApiEntryPoint + resource);

            // Only reads are sent, so there is no body.
            using HttpResponseMessage response = ApiResponse.GetResponseByMethodType(httpClient, requestUri, methodType, null);

            // The response is read while it is still open. The using declaration disposes it only
            // after this return expression has run.
            return new ApiResponse(response);
        }

        public static ResponseSellasistProductGet ProductGet(ConfigAccount configAccount, string id)
        {
            // The error check runs before deserializing, so an error body is never read as a
            // product.
            ApiResponse response = makeRequest(configAccount, ApiRequestSenderSellasist.ProductResource + "/" + id, ApiRequestSenderMethodType.Get);

            checkApiError(response);

            return JsonConvert.DeserializeObject<ResponseSellasistProductGet>(response.response);
        }

        public static List<ResponseSellasistProductGetList> ProductGetList(ConfigAccount configAccount, string parameters)
        {
            // The parameters are appended verbatim after "?". For example, "offset=0&limit=50"
            // gives api/v1/products?offset=0&limit=50.
            ApiResponse response = makeRequest(configAccount, ApiRequestSenderSellasist.ProductResource + "?" + parameters, ApiRequestSenderMethodType.Get);

            checkApiError(response);

            return JsonConvert.DeserializeObject<List<ResponseSellasistProductGetList>>(response.response);
        }

        public static List<ResponseSellasistProductFieldGetList> ProductFieldGetList(ConfigAccount configAccount, string parameters)
        {
            ApiResponse response = makeRequest(configAccount, ApiRequestSenderSellasist.ProductFieldResource + "?" + parameters, ApiRequestSenderMethodType.Get);

            checkApiError(response);

            return JsonConvert.DeserializeObject<List<ResponseSellasistProductFieldGetList>>(response.response);
        }

        public static ResponseSellasistOrderGet OrderGet(ConfigAccount configAccount, string id)
        {
            ApiResponse response = makeRequest(configAccount, ApiRequestSenderSellasist.OrderResource + "/" + id, ApiRequestSenderMethodType.Get);

            checkApiError(response);

            return JsonConvert.DeserializeObject<ResponseSellasistOrderGet>(response.response);
        }

        /// <summary>
        /// The list entries carry only the order's id and date, the shape of the invoice list entry.
        /// </summary>
        public static List<ResponseSellasistDocumentInvoiceGetList> OrderGetList(ConfigAccount configAccount, string parameters)
        {
            ApiResponse response = makeRequest(configAccount, ApiRequestSenderSellasist.OrderResource + "?" + parameters, ApiRequestSenderMethodType.Get);

            checkApiError(response);

            return JsonConvert.DeserializeObject<List<ResponseSellasistDocumentInvoiceGetList>>(response.response);
        }

        public static List<ResponseSellasistOrderFieldGetList> OrderFieldGetList(ConfigAccount configAccount)
        {
            // Unlike the other list calls, this one sends no query text.
            ApiResponse response = makeRequest(configAccount, ApiRequestSenderSellasist.OrderFieldResource, ApiRequestSenderMethodType.Get);

            checkApiError(response);

            return JsonConvert.DeserializeObject<List<ResponseSellasistOrderFieldGetList>>(response.response);
        }

        public static ResponseSellasistInvoiceGet InvoiceGet(ConfigAccount configAccount, string id)
        {
            ApiResponse response = makeRequest(configAccount, ApiRequestSenderSellasist.InvoiceResource + "/" + id, ApiRequestSenderMethodType.Get);

            checkApiError(response);

            return JsonConvert.DeserializeObject<ResponseSellasistInvoiceGet>(response.response);
        }

        public static List<ResponseSellasistDocumentInvoiceGetList> InvoiceGetList(ConfigAccount configAccount, string parameters)
        {
            ApiResponse response = makeRequest(configAccount, ApiRequestSenderSellasist.InvoiceResource + "?" + parameters, ApiRequestSenderMethodType.Get);

            checkApiError(response);

            return JsonConvert.DeserializeObject<List<ResponseSellasistDocumentInvoiceGetList>>(response.response);
        }

        /// <summary>
        /// A status outside 2xx throws with the shop's error code and message (e.g. "not_found Order
        /// '7' not found."); an unreadable body gives the status only.
        /// </summary>
        private static void checkApiError(ApiResponse response)
        {
            if (!response.isSuccessStatusCode)
            {
                ResponseSellasistError model = null;

                // Any deserialization failure, such as a body that is not JSON, is swallowed, so
                // the status-only message below is thrown instead of a JSON exception.
                try
                {
                    model = JsonConvert.DeserializeObject<ResponseSellasistError>(response.response);
                }
                catch
                {
                    model = null;
                }

                // A body that parses but has no message, such as an empty JSON object, also falls
                // through to the status-only message.
                if (model?.message != null)
                {
                    throw new Exception(model.error + " " + model.message);
                }

                // The text is the same whichever resource failed, so only the status code tells
                // the errors apart.
                throw new Exception($"Wystąpił błąd żądania do serwera. Status: {response.statusCode}.");
            }
        }
    }
}
