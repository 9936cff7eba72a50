/*
 * Wraps the WooCommerce REST API in static methods for settings, categories, products, variations,
 * attributes and orders. Each public method builds a URL from the account's ApiEntryPoint and a
 * resource path, sends it through makeRequest, passes the raw response text to checkApiError and
 * then deserializes it. makeRequest opens a new HttpClient per call and retries a call that
 * throws, once, after a ten-second pause. checkApiError turns a JSON error body into an Exception,
 * so callers get either parsed data or an exception.
 */
using System.Net.Http;
using MelnerenApiWooCommerce.Models.Object;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Collections.Generic;
using telverio.EcommerceSync.UI.Models.Tellatro;
using System.Net;
using System.Net.Security;
using System;
using telverio.EcommerceSync.UI.Models.Responses;
using System.Reflection;
using telverio.EcommerceSync.UI.Models.Tools;
using System.Linq;
using telverio.EcommerceSync.UI.Models.InsertUpdate;
using telverio.EcommerceSync.UI.Models.Responses.WooCommerce;
using telverio.EcommerceSync.UI.Models.InsertUpdate.WooCommerce;

namespace telverio.EcommerceSync.UI.Models.Api
{
    /// <summary>
    /// Holds no instance state; the only shared data are the static resource paths, so calls don't
    /// depend on one another's order.
    /// </summary>
    public class ApiRequestSenderWooCommerce
    {
        /// <summary>
        /// Resource paths are appended directly to ApiEntryPoint, so the entry point must end with
        /// a slash for the URL to be valid.
        /// </summary>
        private static string CategoryResource = "products/categories";
        private static string ProductResource = "products";
        private static string ProductsBatchResource = "products/batch";
        private static string ProductsVariationsBatchResource = "products/{0}/variations/batch";
        /// <summary>
        /// The {0} placeholder is filled with the parent product id via string.Format, e.g.
        /// "products/{0}/variations" with "57" gives "products/57/variations".
        /// </summary>
        private static string ProductVariationResource = "products/{0}/variations";
        private static string ProductAttributeResource = "products/attributes";
        /// <summary>
        /// {0} takes the attribute id, so terms are always read and written under one attribute.
        /// </summary>
        private static string ProductAttributeTermResource = "products/attributes/{0}/terms";
        private static string SettingResource = "settings";
        private static string OrderResource = "orders";


        #region Make Request

        /// <summary>
        /// Wykonuje żądanie do Api WooCommerce
        /// </summary>
        /// <param name="configAccount">Konfiguracja</param>
        /// <param name="url">Endpoint</param>
        /// <param name="methodType">Metoda</param>
        /// <returns>Odpowiedz</returns>
        private static string makeRequest(ConfigAccount configAccount, string url, ApiRequestSenderMethodType methodType, object body = null, bool handleRequestLimit = true)
        {
            #region Security

            using HttpClient httpClient = new HttpClient(new HttpClientHandler());

            // This sets a process-wide static, so it also affects every other
            // ServicePointManager-based connection in the application, not just this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Every request carries Basic authentication built from the account, with no
            // per-request token.
            httpClient.DefaultRequestHeaders.Add("Authorization", "Basic " + ToolsModel.GetBasicAuthBase64(configAccount));
            Uri uri = new Uri(url);

            #endregion

            #region Request

            // The body is serialized even when it is null, which Json.NET writes as the literal
            // "null"; whether GET and DELETE calls actually send it is decided by
            // GetResponseByMethodType.
            string json = JsonConvert.SerializeObject(body);
            StringContent content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

            HttpResponseMessage message = null;

            try
            {
                // Only exceptions thrown while sending are handled here; an error that comes back
                // as a response body reaches checkApiError in the caller instead.
                message = ApiResponse.GetResponseByMethodType(httpClient, uri, methodType, content);
            }
            catch (Exception ex)
            {
                // Any exception triggers the delay, not just one caused by a request limit; the
                // log text only states the suspicion.
                if (handleRequestLimit == true)
                {
                    var execTimeDelay = TimeSpan.FromSeconds(10);

                    var logNow = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " ==> ";
                    // The TimeSpan is interpolated with its default format, so the message reads
                    // "00:00:10 sekund" rather than "10 sekund".
                    var logMessage = $"{logNow}Wystąpił błąd żądania. Podejrzenie limitu żądań. Opóźnienie wykonania kolejnego żądania o {execTimeDelay} sekund.";

                    ToolsModel.SaveLog(logMessage, null, configAccount.Session, (int)LogHelper.LogsType.Conversion,
                        MethodBase.GetCurrentMethod().Name, ex);

                    // Blocks the calling thread for the whole ten seconds.
                    System.Threading.Thread.Sleep(execTimeDelay);
                    
                    // The retry passes false for handleRequestLimit, so a failing request is
                    // retried at most once and the second failure is thrown to the caller.
                    return makeRequest(configAccount, url, methodType, body, false);
                }
                // The bare throw keeps the original stack trace for the caller.
                throw;
            }

            // Reads the body synchronously via Result and returns it whatever the status code, so
            // callers must run checkApiError to detect an API error.
            return message.Content.ReadAsStringAsync().Result;
            
            #endregion
        }

        #endregion

        #region Setting

        public static List<ResponseWooCommerceSettingGetList> SettingGetList(ConfigAccount configAccount)
        {
            // Sends no query string, so only what the API returns by default comes back.
            string url = configAccount.ApiEntryPoint + SettingResource;

            string response = makeRequest(configAccount, url, ApiRequestSenderMethodType.Get);
            // Runs before deserializing, so an error body becomes a readable exception instead of
            // a failed list conversion.
            checkApiError(response);

            return JsonConvert.DeserializeObject<List<ResponseWooCommerceSettingGetList>>(response);
        }

        #endregion

        #region Category

        public static List<ResponseWooCommerceCategoryGetList> CategoryGetList(ConfigAccount configAccount, string parameters = null)
        {
            // The trailing "?" lets parameters be appended as "&...", e.g. "per_page=100" gives
            // "products/categories?&per_page=100"; with no parameters the URL just ends in "?".
            string url = configAccount.ApiEntryPoint + CategoryResource + "?";

            if (parameters != null)
                url += "&" + parameters;

            string response = makeRequest(configAccount, url, ApiRequestSenderMethodType.Get);
            checkApiError(response);

            var items = JsonConvert.DeserializeObject<List<ResponseWooCommerceCategoryGetList>>(response);

            // Sorting happens client-side and covers only the items in this one response, not the
            // whole catalogue.
            return items
                .OrderBy(c => c.name)
                .ToList();
        }

        public static string CategoryStoreOrUpdate(ConfigAccount configAccount, IInsertUpdate category, string category_id)
        {
            // A null or empty id means the category is new: it is POSTed to the collection;
            // otherwise it is PATCHed at "products/categories/{id}".
            bool isUpdate = !string.IsNullOrEmpty(category_id);

            ApiRequestSenderMethodType methodType = isUpdate ? ApiRequestSenderMethodType.Patch : ApiRequestSenderMethodType.Post;

            string url = configAccount.ApiEntryPoint + CategoryResource + (isUpdate ? "/" + category_id : "");

            string response = makeRequest(configAccount, url, methodType, category);
            // Passing tellatro_id puts the local id into any error message, so a failing record
            // can be traced.
            checkApiError(response, category.tellatro_id);

            // Returns the store's id, which for a new category is the id just assigned; callers
            // can keep it for later updates and deletes.
            return JsonConvert.DeserializeObject<ResponseWooCommerceCategoryGetList>(response).id;
        }

        public static void CategoryDelete(ConfigAccount configAccount, string category_id)
        {
            ApiRequestSenderMethodType methodType = ApiRequestSenderMethodType.Delete;

            // force=true asks the API to delete outright instead of moving the item to the trash.
            string url = $"{configAccount.ApiEntryPoint}{CategoryResource}/{category_id}?force=true";

            string response = makeRequest(configAccount, url, methodType);
            checkApiError(response);
        }

        #endregion

        #region Product

        public static List<ResponseWooCommerceProductGetList> ProductGetList(ConfigAccount configAccount, string parameters = null)
        {
            // Same URL pattern as CategoryGetList: a trailing "?" followed by "&" and the caller's
            // raw query text.
            string url = configAccount.ApiEntryPoint + ProductResource + "?";

            if (parameters != null)
                url += "&" + parameters;

            string response = makeRequest(configAccount, url, ApiRequestSenderMethodType.Get);
            checkApiError(response);

            var items = JsonConvert.DeserializeObject<List<ResponseWooCommerceProductGetList>>(response);

            return items
                .OrderBy(p => p.name)
                .ToList();
        }

        public static string ProductStoreOrUpdate(ConfigAccount configAccount, IInsertUpdate product, string product_id)
        {
            // Same create-or-update rule as for categories: an empty product_id means POST,
            // anything else means PATCH on that id.
            bool isUpdate = !string.IsNullOrEmpty(product_id);

            ApiRequestSenderMethodType methodType = isUpdate ? ApiRequestSenderMethodType.Patch : ApiRequestSenderMethodType.Post;

            string url = configAccount.ApiEntryPoint + ProductResource + (isUpdate ? "/" + product_id : "");

            string response = makeRequest(configAccount, url, methodType, product);
            checkApiError(response, product.tellatro_id);

            return JsonConvert.DeserializeObject<ResponseWooCommerceProductGetList>(response).id;
        }

        public static void ProductDelete(ConfigAccount configAccount, string product_id)
        {
            ApiRequestSenderMethodType methodType = ApiRequestSenderMethodType.Delete;

            // Permanent deletion through force=true, as for categories.
            string url = $"{configAccount.ApiEntryPoint}{ProductResource}/{product_id}?force=true";

            string response = makeRequest(configAccount, url, methodType);
            checkApiError(response);
        }

        /// <summary>
        /// The body is passed through as given, so the caller is responsible for its batch shape;
        /// the response is only checked for an error, not returned.
        /// </summary>
        public static void ProductsBatch(ConfigAccount configAccount, object body)
        {
            string url = configAccount.ApiEntryPoint + ProductsBatchResource;

            string response = makeRequest(configAccount, url, ApiRequestSenderMethodType.Put, body);
            checkApiError(response);
        }

        #endregion

        #region ProductVariation

        public static List<ResponseWooCommerceProductVariationGetList> ProductVariationGetList(ConfigAccount configAccount, string productId, string parameters = null)
        {
            // The parent product id goes into the path, so only that product's variations are
            // listed.
            string url = configAccount.ApiEntryPoint + string.Format(ProductVariationResource, productId) + "?";

            if (parameters != null)
                url += "&" + parameters;

            string response = makeRequest(configAccount, url, ApiRequestSenderMethodType.Get);
            checkApiError(response);

            var items = JsonConvert.DeserializeObject<List<ResponseWooCommerceProductVariationGetList>>(response);

            // If id is held as text, the order is lexical, e.g. "100" sorts before "25".
            return items
                .OrderBy(pv => pv.id)
                .ToList();
        }

        public static string ProductVariationStoreOrUpdate(ConfigAccount configAccount, IInsertUpdateVariant productVariation, string productVariationId)
        {
            bool isUpdate = !string.IsNullOrEmpty(productVariationId);

            ApiRequestSenderMethodType methodType = isUpdate ? ApiRequestSenderMethodType.Patch : ApiRequestSenderMethodType.Post;

            // The parent product id comes from the variation object itself, not from a separate
            // argument, so product_id must be set even for an update.
            string url = configAccount.ApiEntryPoint + string.Format(ProductVariationResource, productVariation.product_id) + (isUpdate ? "/" + productVariationId : "");

            string response = makeRequest(configAccount, url, methodType, productVariation);
            checkApiError(response, productVariation.tellatro_id);

            // Returns the variation's id so the caller can store it for later PATCH or DELETE
            // calls.
            return JsonConvert.DeserializeObject<ResponseWooCommerceProductVariationGetList>(response).id;
        }

        public static void ProductVariationDelete(ConfigAccount configAccount, string productId, string productVariationId)
        {
            ApiRequestSenderMethodType methodType = ApiRequestSenderMethodType.Delete;

            // Needs both the parent product id and the variation id, since the variation path is
            // nested under the product.
            string url = $"{configAccount.ApiEntryPoint}{string.Format(ProductVariationResource, productId)}/{productVariationId}?force=true";

            string response = makeRequest(configAccount, url, methodType);
            checkApiError(response);
        }

        #endregion

        #region ProductAttribute

        public static List<ResponseWooCommerceProductAttributeGetList> ProductAttributeGetList(ConfigAccount configAccount, string parameters = null)
        {
            string url = configAccount.ApiEntryPoint + ProductAttributeResource + "?";

            if (parameters != null)
                url += "&" + parameters;

            string response = makeRequest(configAccount, url, ApiRequestSenderMethodType.Get);
            checkApiError(response);

            var items = JsonConvert.DeserializeObject<List<ResponseWooCommerceProductAttributeGetList>>(response);

            // Attributes are sorted by name within the single page returned.
            return items
                .OrderBy(pa => pa.name)
                .ToList();
        }

        public static List<ResponseWooCommerceProductAttributeTermGetList> ProductAttributeTermGetList(ConfigAccount configAccount, string attributeId, string parameters = null)
        {
            // Terms are listed under one attribute, chosen by attributeId.
            string url = configAccount.ApiEntryPoint + string.Format(ProductAttributeTermResource, attributeId) + "?";

            if (parameters != null)
                url += "&" + parameters;

            string response = makeRequest(configAccount, url, ApiRequestSenderMethodType.Get);
            checkApiError(response);

            var items = JsonConvert.DeserializeObject<List<ResponseWooCommerceProductAttributeTermGetList>>(response);

            return items
                .OrderBy(pat => pat.name)
                .ToList();
        }

        /// <summary>
        /// Only creates terms; there is no update path here and the new term's id isn't returned.
        /// </summary>
        public static void ProductAttributeTermStore(ConfigAccount configAccount, InsertWooCommerceProductAttributeTerm productAttributeTerm, string attributeId)
        {
            string url = configAccount.ApiEntryPoint + string.Format(ProductAttributeTermResource, attributeId);

            string response = makeRequest(configAccount, url, ApiRequestSenderMethodType.Post, productAttributeTerm);
            checkApiError(response, productAttributeTerm.tellatro_id);
        }

        #endregion

        #region Order

        public static List<ResponseWooCommerceOrderGetList> OrderGetList(ConfigAccount configAccount, string parameters = null)
        {
            // Optional raw query text is appended after "?&", as in the other list methods.
            string url = configAccount.ApiEntryPoint + OrderResource + "?";

            if (parameters != null)
                url += "&" + parameters;

            string response = makeRequest(configAccount, url, ApiRequestSenderMethodType.Get);
            checkApiError(response);

            var items = JsonConvert.DeserializeObject<List<ResponseWooCommerceOrderGetList>>(response);

            // Orders come back sorted by id within this response only.
            return items
                .OrderBy(o => o.id)
                .ToList();
        }

        public static void OrderStatusSet(ConfigAccount configAccount, string orderId, string statusId)
        {
            string url = configAccount.ApiEntryPoint + OrderResource + "/" + orderId;

            // The anonymous object serializes to {"status": statusId}, so only the status field is
            // sent and the rest of the order is left as it is.
            string response = makeRequest(configAccount, url, ApiRequestSenderMethodType.Put, new { status = statusId });
            checkApiError(response);
        }

        #endregion

        #region Error handling 

        /// <summary>
        /// tellatroId 0 means no local id is known, and nothing is added to the message.
        /// </summary>
        private static void checkApiError(string response, int tellatroId = 0)
        {
            ResponseWooCommerceError possibleError = null;

            try
            {
                // A list response is a JSON array, which cannot become this object, so it throws
                // and is treated as no error; an object response passes unless it carries a
                // message property.
                possibleError = JsonConvert.DeserializeObject<ResponseWooCommerceError>(response);
            }
            catch
            {
                // json Api error has different response model then the http 
                possibleError = null;
            }

            // The exception text is the code, the message, the optional params_str and, when
            // tellatroId is not 0, the ERP id on a new line. For example:
            // "woocommerce_rest_invalid_id Invalid ID.\r\nTellatro ID: 42".
            if (possibleError?.message != null)
            {
                // params_str is appended with a leading space only when it holds text, so the
                // message has no trailing blank when it is missing.
                string paramsText = String.IsNullOrEmpty(possibleError.data?.params_str) ? "" : " " + possibleError.data?.params_str;
                // The general Exception type carries no status code; callers can only tell errors
                // apart by the text.
                throw new Exception(
                    possibleError.code + " " + possibleError.message + paramsText + (tellatroId == 0 ? "" : $"\r\nTellatro ID: {tellatroId}")                                        
                );
            }
        }

        #endregion
    }
}
