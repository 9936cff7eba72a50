/*
 * Reads and updates products and product stocks in a Shoper shop through its REST API. Every call
 * goes through makeRequest. On first use, makeRequest gets a bearer token by posting the account's
 * credentials to the auth resource and stores it in ApiAccessTokenShoper, so later calls on the
 * same ConfigAccount reuse it. List reads go through getAllPages, which follows the page count the
 * shop reports. Updates send the IInsertUpdate object as a JSON body with PUT. checkApiError turns
 * any answer outside 2xx into an exception, adding the record's ids for updates.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.InsertUpdate;
using telverio.EcommerceSync.UI.Models.Responses;
using telverio.EcommerceSync.UI.Models.Responses.Shoper;
using telverio.EcommerceSync.UI.Models.Tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace telverio.EcommerceSync.UI.Models.Api
{
    /// <summary>Shoper REST API (resources under webapi/rest/ of the shop's address).</summary>
    public class ApiRequestSenderShoper
    {
        private static string LoginResource = "webapi/rest/auth";
        private static string ProductResource = "webapi/rest/products";
        private static string ProductStockResource = "webapi/rest/product-stocks";

        /// <summary>
        /// One request with the bearer token (fetched with the login and password when none is cached; the
        /// login request itself goes with Basic authentication), returning the status and the body text.
        /// </summary>
        private static ApiResponse makeRequest(ConfigAccount configAccount, string resource, ApiRequestSenderMethodType methodType, object body = null, bool isLoginRequest = false)
        {
            using HttpClient httpClient = new HttpClient();

            // The login request must skip the bearer branch. getAccessToken calls back into this
            // method, and without the flag the call would find no token and ask for one again,
            // without end.
            if (isLoginRequest)
            {
                httpClient.DefaultRequestHeaders.Add("Authorization", "Basic " + ToolsModel.GetBasicAuthBase64(configAccount));
            }
            else
            {
                // A token already on the account is reused as it is. A new one is fetched only
                // when the field is null or empty.
                if (string.IsNullOrEmpty(configAccount.ApiAccessTokenShoper))
                {
                    configAccount.ApiAccessTokenShoper = getAccessToken(configAccount);
                }

                httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + configAccount.ApiAccessTokenShoper);
            }

            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");

            Uri requestUri = new Uri(configAccount.ApiEntryPoint + resource);
            // The body is serialized even for GET, and a null body becomes the JSON text null.
            var requestBody = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

            using HttpResponseMessage response = ApiResponse.GetResponseByMethodType(httpClient, requestUri, methodType, requestBody);

            return new ApiResponse(response);
        }

        private static string getAccessToken(ConfigAccount configAccount)
        {
            // These settings are checked before any request is sent, so a missing one fails with a
            // clear message instead of a failed login.
            if (string.IsNullOrEmpty(configAccount.ApiEntryPoint) || string.IsNullOrEmpty(configAccount.ApiClientId) || string.IsNullOrEmpty(configAccount.ApiClientSecret))
            {
                throw new Exception("Nie podano danych do API.");
            }

            // This request is sent with Basic authentication, so it never needs the token it is
            // fetching.
            ApiResponse response = makeRequest(configAccount, LoginResource, ApiRequestSenderMethodType.Post, isLoginRequest: true);

            checkApiError(response);

            // A missing access_token property gives null, which leaves the field empty, so the
            // next call fetches a token again.
            return (string)JObject.Parse(response.response)["access_token"];
        }

        public static List<ResponseShoperProductGetListProduct> ProductGetList(ConfigAccount configAccount)
        {
            // Passing null filters adds no filters parameter at all.
            return getAllPages<ResponseShoperProductGetListProduct>(configAccount, ProductResource, null);
        }

        /// <summary>The shop's stocks; filters is a Shoper filter object, e.g. {"extended":1} for the variants.</summary>
        public static List<ResponseShoperProductStockGetListProductStock> ProductStockGetList(ConfigAccount configAccount, object filters)
        {
            return getAllPages<ResponseShoperProductStockGetListProductStock>(configAccount, ProductStockResource, filters);
        }

        public static void ProductUpdate(ConfigAccount configAccount, IInsertUpdate product, string product_id)
        {
            ApiResponse response = makeRequest(configAccount, ProductResource + "/" + product_id, ApiRequestSenderMethodType.Put, product);

            // Both ids are passed so that an error message names the product in both systems.
            checkApiError(response, product.tellatro_id, product_id);
        }

        public static void ProductStockUpdate(ConfigAccount configAccount, IInsertUpdate stock, string stock_id)
        {
            ApiResponse response = makeRequest(configAccount, ProductStockResource + "/" + stock_id, ApiRequestSenderMethodType.Put, stock);

            checkApiError(response, stock.tellatro_id, stock_id);
        }

        /// <summary>Every page of a list, 50 items a page.</summary>
        private static List<T> getAllPages<T>(ConfigAccount configAccount, string resource, object filters)
        {
            List<T> items = new List<T>();
            // The filters are sent as URL-escaped JSON. For example, {"extended":1} becomes
            // &filters=%7B%22extended%22%3A1%7D.
            string filtersQuery = filters == null ? "" : "&filters=" + Uri.EscapeDataString(JsonConvert.SerializeObject(filters));
            // The count starts at 1 so the first page is always requested. Each answer then
            // replaces it with the shop's page count.
            int pages = 1;

            for (int page = 1; page <= pages; page++)
            {
                ApiResponse response = makeRequest(configAccount, resource + $"?limit=50&page={page}" + filtersQuery, ApiRequestSenderMethodType.Get);

                checkApiError(response);

                var model = JsonConvert.DeserializeObject<ResponseShoperGetList<T>>(response.response);
                items.AddRange(model.list);
                // With pages = 3, the loop asks for pages 1, 2 and 3. A count of 0 in the first
                // answer ends the loop after page 1.
                pages = model.pages;
            }

            return items;
        }

        /// <summary>
        /// A status outside 2xx throws with the shop's error description, the shop id and the ERP id when
        /// known; a body that is not the shop's error gives the status only.
        /// </summary>
        private static void checkApiError(ApiResponse response, int tellatroId = 0, string ecommerceId = null)
        {
            if (response.isSuccessStatusCode)
            {
                return;
            }

            ResponseShoperError model = null;

            try
            {
                model = JsonConvert.DeserializeObject<ResponseShoperError>(response.response);
            }
            catch
            {
                model = null;
            }

            // For example, ecommerceId "15" and tellatroId 42 give "\r\nID: 15\r\nTellatro ID:
            // 42". The defaults (null and 0) add nothing, as happens for list reads and the login.
            string ids = (string.IsNullOrEmpty(ecommerceId) ? "" : $"\r\nID: {ecommerceId}") + (tellatroId == 0 ? "" : $"\r\nTellatro ID: {tellatroId}");

            if (model?.error != null)
            {
                // The description is preferred, with the bare error code as the fallback.
                throw new Exception((model.error_description ?? model.error) + ids);
            }

            throw new Exception($"Wystąpił błąd żądania do serwera. Status: {response.statusCode}." + ids);
        }
    }
}
