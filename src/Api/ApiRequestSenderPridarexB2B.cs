/*
 * Wraps the PridarexB2B REST API as static calls that each build a resource path, send it through
 * makeRequest, pass the reply to checkApiError and then deserialize the body with Newtonsoft.Json.
 * makeRequest creates a new HttpClient for every call. Unless the call is a login, it adds a
 * bearer token cached on the ConfigAccount and asks the account to refresh the token first when it
 * is empty. The request is then handed to ApiResponse.GetResponseByMethodType. GetAccessToken is
 * the only call made without a token; it posts the client id and secret to the token resource. Any
 * status other than 200 becomes an exception, so callers receive either parsed data or a throw.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.InsertUpdate;
using telverio.EcommerceSync.UI.Models.InsertUpdate.PridarexB2B;
using telverio.EcommerceSync.UI.Models.Responses;
using telverio.EcommerceSync.UI.Models.Responses.PridarexB2B;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net;
using System.Text;

namespace telverio.EcommerceSync.UI.Models.Api
{
    /// <summary>
    /// All members are static and every call takes its ConfigAccount, so the token cached on that
    /// account is the per-account state shared between calls.
    /// </summary>
    public class ApiRequestSenderPridarexB2B
    {
        /// <summary>
        /// The client id and secret are posted here to obtain an access token; requests to this
        /// resource carry no bearer header.
        /// </summary>
        private static string LoginResource = "token";

        /// <summary>
        /// Paths are appended to ConfigAccount.ApiEntryPoint by plain string concatenation and have
        /// no leading slash, so the entry point has to end with a slash for the two parts to join
        /// correctly.
        /// </summary>
        private static string OrderResource = "admin/orders";
        private static string OrderStatusResource = "admin/order-statuses";
        private static string InvoiceResource = "admin/invoices";
        private static string CategoryResource = "admin/categories";
        private static string ProductResource = "admin/products";
        private static string ProductsQuantitiesResource = "admin/products-quantities";
        private static string ProductsPricesResource = "admin/products-prices";
        private static string CustomerProductPricesResource = "admin/customers/product-prices";
        private static string UnitListResource = "units";
        private static string CustomerResource = "admin/customers";
        private static string WzResource = "admin/wz";

        /// <summary>
        /// Sends one request and returns its status and body text without judging them; each caller
        /// decides success through checkApiError. isLoginRequest skips the bearer header, which
        /// lets GetAccessToken run before any token exists.
        /// </summary>
        private static ApiResponsePridarexB2B makeRequest(ConfigAccount configAccount, string resource, ApiRequestSenderMethodType methodType, object body = null, bool isLoginRequest = false)
        {
            using HttpClient httpClient = new HttpClient(new HttpClientHandler());

            // ServicePointManager is static and shared by the whole process, so this protocol
            // choice is set again on every call rather than once per client.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            if (!isLoginRequest)
            {
                // Because the token is cached on the account, only a call that finds no token
                // triggers a refresh before the header is added.
                if (string.IsNullOrEmpty(configAccount.ApiAccessTokenByClientIdAndSecret))
                {
                    configAccount.UpdateApiAccessTokenByClientIdAndSecret();
                }

                httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + configAccount.ApiAccessTokenByClientIdAndSecret);
            }

            httpClient.DefaultRequestHeaders.Add("Accept", "application/json, text/plain, */*");

            Uri requestUri = new Uri(configAccount.ApiEntryPoint + resource);
            // A body is built for every method; a null body serializes to the text null, and
            // GetResponseByMethodType decides whether it is actually sent.
            var requestBody = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

            using HttpResponseMessage response = ApiResponse.GetResponseByMethodType(httpClient, requestUri, methodType, requestBody);

            // The body is read inside the using scope, because the response message is disposed as
            // soon as this method returns.
            return new ApiResponsePridarexB2B(response);
        }

        public static string GetAccessToken(ConfigAccount configAccount)
        {
            // All three settings are checked before any network call, so a missing entry point
            // fails with this message instead of a Uri error.
            if (string.IsNullOrEmpty(configAccount.ApiEntryPoint) || string.IsNullOrEmpty(configAccount.ApiClientId) || string.IsNullOrEmpty(configAccount.ApiClientSecret))
            {
                throw new Exception("Nie podano danych do API.");
            }

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                ApiRequestSenderPridarexB2B.LoginResource,
                ApiRequestSenderMethodType.Post,
                new { client_id = configAccount.ApiClientId, client_secret = configAccount.ApiClientSecret },
                isLoginRequest: true
                );

            checkApiError(response);

            // The reply body is returned as is, without JSON parsing.
            return response.response;
        }

        public static List<ResponsePridarexB2BCategoryGetList> CategoryGetList(ConfigAccount configAccount)
        {
            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                ApiRequestSenderPridarexB2B.CategoryResource + "?all=1&is_ecommerce_dll=1",
                ApiRequestSenderMethodType.Get
                );

            checkApiError(response);

            // The list is sorted by name on the client side, so callers get alphabetical order
            // whatever order the server uses.
            return JsonConvert.DeserializeObject<List<ResponsePridarexB2BCategoryGetList>>(response.response).OrderBy(c => c.name).ToList();
        }

        public static string CategoryStoreOrUpdate(ConfigAccount configAccount, IInsertUpdate category, string category_id)
        {
            // An empty or null id means create. Either way the call is a POST, and the id is
            // placed in the path only for an update, e.g. id "15" gives
            // "admin/categories/15?is_ecommerce_dll=1".
            var isUpdate = !string.IsNullOrEmpty(category_id);

            string resource = ApiRequestSenderPridarexB2B.CategoryResource + (isUpdate ? "/" + category_id : "") + "?is_ecommerce_dll=1";

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                ApiRequestSenderMethodType.Post,
                category
                );

            // The tellatro id is added to the error text so a failed record can be traced.
            checkApiError(response, category.tellatro_id);

            // The reply is expected to be a JSON string literal, which is unwrapped to a plain
            // string.
            return JsonConvert.DeserializeObject<string>(response.response);
        }

        public static void CategoryDelete(ConfigAccount configAccount, string category_id)
        {
            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                ApiRequestSenderPridarexB2B.CategoryResource + "/" + category_id,
                ApiRequestSenderMethodType.Delete
                );

            checkApiError(response);
        }

        public static List<ResponsePridarexB2BProductGetListProduct> ProductGetList(ConfigAccount configAccount, string parameters = null)
        {
            // is_ecommerce_dll=1 is always present, so any extra parameters can follow after an
            // ampersand.
            var resource = ApiRequestSenderPridarexB2B.ProductResource + "?is_ecommerce_dll=1";

            // parameters is a query fragment without a leading ampersand, e.g. "page=2" gives
            // "admin/products?is_ecommerce_dll=1&page=2"; an empty string still adds a trailing
            // ampersand.
            if (parameters != null)
            {
                resource += "&" + parameters;
            }

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                ApiRequestSenderMethodType.Get
                );

            checkApiError(response);

            // Unlike the other list calls, products arrive wrapped in an object whose items field
            // holds the list.
            return JsonConvert.DeserializeObject<ResponsePridarexB2BProductGetList>(response.response).items;
        }

        public static string ProductStoreOrUpdate(ConfigAccount configAccount, IInsertUpdate product, string product_id)
        {
            var isUpdate = !string.IsNullOrEmpty(product_id);

            // Follows the same create-or-update rule as categories: a POST in both cases, with the
            // id in the path only for an update.
            string resource = ApiRequestSenderPridarexB2B.ProductResource + (isUpdate ? "/" + product_id : "") + "?is_ecommerce_dll=1";

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                ApiRequestSenderMethodType.Post,
                product
                );

            checkApiError(response, product.tellatro_id);

            return JsonConvert.DeserializeObject<string>(response.response);
        }

        public static void ProductDelete(ConfigAccount configAccount, string product_id)
        {
            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                ApiRequestSenderPridarexB2B.ProductResource + "/" + product_id,
                ApiRequestSenderMethodType.Delete
                );

            checkApiError(response);
        }

        /// <summary>
        /// Bulk stock update; the shape of body is left to the caller and is serialized as given.
        /// </summary>
        public static string ProductsQuantitiesUpdate(ConfigAccount configAccount, object body)
        {
            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                ApiRequestSenderPridarexB2B.ProductsQuantitiesResource,
                ApiRequestSenderMethodType.Put,
                body
                );

            checkApiError(response);

            return JsonConvert.DeserializeObject<string>(response.response);
        }

        /// <summary>
        /// Uses the same bulk PUT pattern as the quantities call, aimed at the prices resource.
        /// </summary>
        public static string ProductsPricesUpdate(ConfigAccount configAccount, object body)
        {
            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                ApiRequestSenderPridarexB2B.ProductsPricesResource,
                ApiRequestSenderMethodType.Put,
                body
                );

            checkApiError(response);

            return JsonConvert.DeserializeObject<string>(response.response);
        }

        public static List<ResponsePridarexB2BUnitGetList> UnitGetList(ConfigAccount configAccount)
        {
            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                ApiRequestSenderPridarexB2B.UnitListResource ?? "",
                ApiRequestSenderMethodType.Get
                );

            checkApiError(response);

            return JsonConvert.DeserializeObject<List<ResponsePridarexB2BUnitGetList>>(response.response).ToList();
        }

        public static List<ResponsePridarexB2BCustomerGetList> CustomerGetList(ConfigAccount configAccount, string parameters = null)
        {
            // all=1 is sent with every customer query, and extra parameters follow after an
            // ampersand as in ProductGetList.
            var resource = ApiRequestSenderPridarexB2B.CustomerResource + "?all=1&is_ecommerce_dll=1";

            if (parameters != null)
            {
                resource += "&" + parameters;
            }

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                ApiRequestSenderMethodType.Get
                );

            checkApiError(response);

            return JsonConvert.DeserializeObject<List<ResponsePridarexB2BCustomerGetList>>(response.response).ToList();
        }

        public static string CustomerStoreOrUpdate(ConfigAccount configAccount, IInsertUpdate customer, string customer_id)
        {
            var isUpdate = !string.IsNullOrEmpty(customer_id);
            // Unlike categories and products, customers switch to PUT for an update.
            var method = isUpdate ? ApiRequestSenderMethodType.Put : ApiRequestSenderMethodType.Post;

            string resource = ApiRequestSenderPridarexB2B.CustomerResource + (isUpdate ? "/" + customer_id : "") + "?is_ecommerce_dll=1";

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                method,
                customer
                );

            checkApiError(response, customer.tellatro_id);

            return JsonConvert.DeserializeObject<string>(response.response);
        }

        public static List<ResponsePridarexB2BOrderStatusGetListStatus> OrderStatusGetList(ConfigAccount configAccount)
        {
            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                ApiRequestSenderPridarexB2B.OrderStatusResource + "?all=1",
                ApiRequestSenderMethodType.Get
                );

            checkApiError(response);

            return JsonConvert.DeserializeObject<List<ResponsePridarexB2BOrderStatusGetListStatus>>(response.response).ToList();
        }

        public static List<ResponsePridarexB2BOrderGetList> OrderGetList(ConfigAccount configAccount, string parameters = null)
        {
            var resource = ApiRequestSenderPridarexB2B.OrderResource + "?is_ecommerce_dll=1";

            if (parameters != null)
            {
                resource += "&" + parameters;
            }

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                ApiRequestSenderMethodType.Get
                );

            checkApiError(response);

            // Orders come back as a bare JSON array, unlike products.
            return JsonConvert.DeserializeObject<List<ResponsePridarexB2BOrderGetList>>(response.response).ToList();
        }

        public static ResponsePridarexB2BOrderGetList OrderGet(ConfigAccount configAccount, string id)
        {
            var resource = ApiRequestSenderPridarexB2B.OrderResource + "/" + id + "?is_ecommerce_dll=1";

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                ApiRequestSenderMethodType.Get
                );

            checkApiError(response);

            // A single order is parsed into the same type used for each list element.
            return JsonConvert.DeserializeObject<ResponsePridarexB2BOrderGetList>(response.response);
        }

        public static string OrderStatusSet(ConfigAccount configAccount, string[] orderIds, string statusId)
        {
            // Changes the status of several orders in one PUT, sending the ids as an order_ids
            // array; the raw reply body is returned.
            var resource = ApiRequestSenderPridarexB2B.OrderResource + "/change-status";

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                ApiRequestSenderMethodType.Put,
                new { order_ids = orderIds, status_id = statusId }
                );

            checkApiError(response);

            return response.response;
        }

        public static void OrderUpdate(ConfigAccount configAccount, IInsertUpdate body)
        {
            // The order is addressed by the ecommerce_id carried in the body itself, so body must
            // already hold the shop-side id.
            var resource = ApiRequestSenderPridarexB2B.OrderResource + "/" + body.ecommerce_id;

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                ApiRequestSenderMethodType.Put,
                body
                );

            checkApiError(response, body.tellatro_id);
        }

        public static string InvoiceStoreOrUpdate(ConfigAccount configAccount, IInsertUpdate invoice)
        {
            // Invoices choose POST or PUT from the ecommerce_id inside the invoice itself. Unlike
            // the other store calls, they send no is_ecommerce_dll flag and return the raw body.
            var isUpdate = !string.IsNullOrEmpty(invoice.ecommerce_id);
            var method = isUpdate ? ApiRequestSenderMethodType.Put : ApiRequestSenderMethodType.Post;
            string resource = ApiRequestSenderPridarexB2B.InvoiceResource + (isUpdate ? "/" + invoice.ecommerce_id : "");

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                method,
                invoice
                );

            checkApiError(response, invoice.tellatro_id);

            return response.response;
        }

        public static List<ResponsePridarexB2BWzGetList> WzGetList(ConfigAccount configAccount, string parameters = null)
        {
            var resource = WzResource + "?";

            if (parameters != null)
            {
                resource += "&" + parameters;
            }

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                ApiRequestSenderMethodType.Get
                );

            checkApiError(response);

            return JsonConvert.DeserializeObject<List<ResponsePridarexB2BWzGetList>>(response.response).ToList();
        }

        /// <summary>
        /// The document id goes into the path and body is serialized as given; no reply data is
        /// returned.
        /// </summary>
        public static void WzUpdate(ConfigAccount configAccount, object body, string id)
        {
            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                ApiRequestSenderPridarexB2B.WzResource + "/" + id,
                ApiRequestSenderMethodType.Put,
                body
                );

            checkApiError(response);
        }

        public static string CustomerProductPricesUpdate(ConfigAccount configAccount, UpdatePridarexB2BCustomerProductPrices customerProductPricesBody)
        {
            // Without a shop id, the customer is addressed by its tellatro id, e.g. tellatro_id 42 gives
            // "external-42".
            var externalId = !string.IsNullOrEmpty(customerProductPricesBody.ecommerce_id) ?
                customerProductPricesBody.ecommerce_id :
                ($"external-{customerProductPricesBody.tellatro_id}");

            // The chosen id goes straight into the path, e.g. ecommerce_id "7" gives
            // "admin/customers/product-prices/7".
            string resource = ApiRequestSenderPridarexB2B.CustomerProductPricesResource + "/" + externalId;

            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                resource,
                ApiRequestSenderMethodType.Put,
                customerProductPricesBody
                );

            // The error text carries the tellatro id even when the request was addressed by the
            // shop id.
            checkApiError(response, customerProductPricesBody.tellatro_id);

            return response.response;
        }

        /// <summary>
        /// Sends one bulk PUT to the update-external-ids action of the customer resource and
        /// returns nothing.
        /// </summary>
        public static void CustomerIdsUpdate(ConfigAccount configAccount, object body)
        {
            ApiResponsePridarexB2B response = makeRequest(
                configAccount,
                ApiRequestSenderPridarexB2B.CustomerResource + "/update-external-ids",
                ApiRequestSenderMethodType.Put,
                body
                );

            checkApiError(response);
        }

        /// <summary>
        /// Only 200 counts as success, so 201 or 204 also throw. A readable error body gives msg,
        /// message and the detailed messages, with the tellatro id added when it is non-zero.
        /// Otherwise only the status is reported.
        /// </summary>
        private static void checkApiError(ApiResponsePridarexB2B response, int tellatroId = 0)
        {
            if (response.statusCode != HttpStatusCode.OK)
            {
                ResponsePridarexB2BError model = null;

                try
                {
                    model = JsonConvert.DeserializeObject<ResponsePridarexB2BError>(response.response);
                }
                catch
                {
                    model = null;
                }

                if (model != null)
                {
                    // msg and message each add a line only when non-empty, e.g. msg "Invalid" with
                    // no message gives "Invalid\r\n" ahead of the detailed messages.
                    string message = (!string.IsNullOrEmpty(model.msg) ? model.msg + "\r\n" : "") +
                        (!string.IsNullOrEmpty(model.message) ? model.message + "\r\n" : "");

                    throw new Exception(message + model.GetMessages() + (tellatroId == 0 ? "" : $"Tellatro ID: {tellatroId}"));
                }

                // Reached when the body gave no usable error model, so only the HTTP status is
                // reported.
                throw new Exception($"Wystąpił błąd żądania do serwera. Status: {response.statusCode}.");
            }
        }
    }
}
