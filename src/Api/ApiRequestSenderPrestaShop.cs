using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.InsertUpdate.PrestaShop;
using telverio.EcommerceSync.UI.Models.Responses;
using telverio.EcommerceSync.UI.Models.Responses.PrestaShop;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace telverio.EcommerceSync.UI.Models.Api
{
    /// <summary>
    /// PrestaShop webservice client. ApiEntryPoint is the webservice root ending in "/" (e.g.
    /// "https://shop/api/"); the webservice key is the account's ApiToken, sent as the Basic user
    /// with an empty password. Answers are asked for as JSON; bodies are sent as XML.
    /// </summary>
    public class ApiRequestSenderPrestaShop
    {
        private static string StockAvailableResource = "stock_availables";

        private static ApiResponse makeRequest(ConfigAccount configAccount, string resource, ApiRequestSenderMethodType methodType, string xmlBody = null)
        {
            if (string.IsNullOrEmpty(configAccount.ApiEntryPoint) || string.IsNullOrEmpty(configAccount.ApiToken))
            {
                throw new Exception("Nie podano danych do API.");
            }

            using HttpClient httpClient = new HttpClient(new HttpClientHandler());
            httpClient.DefaultRequestHeaders.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(configAccount.ApiToken + ":")));

            // output_format=JSON also makes the errors come as JSON.
            Uri requestUri = new Uri(configAccount.ApiEntryPoint + resource + (resource.Contains("?") ? "&" : "?") + "output_format=JSON");
            var requestBody = new StringContent(xmlBody ?? "", Encoding.UTF8, "text/xml");

            using HttpResponseMessage response = ApiResponse.GetResponseByMethodType(httpClient, requestUri, methodType, requestBody);

            return new ApiResponse(response);
        }

        /// <summary>
        /// Stock records matching the filter, e.g. "filter[id_product]=[5]&amp;filter[id_product_attribute]=[0]",
        /// with all their fields.
        /// </summary>
        public static List<ResponsePrestaShopStockAvailableGetListStockAvailable> StockAvailableGetList(ConfigAccount configAccount, string filter)
        {
            ApiResponse response = makeRequest(
                configAccount,
                ApiRequestSenderPrestaShop.StockAvailableResource + "?display=full&" + filter,
                ApiRequestSenderMethodType.Get
                );

            checkApiError(response);

            // No match comes as an empty JSON array instead of an object.
            if (response.response.TrimStart().StartsWith("["))
            {
                return new List<ResponsePrestaShopStockAvailableGetListStockAvailable>();
            }

            return JsonConvert.DeserializeObject<ResponsePrestaShopStockAvailableGetList>(response.response)?.stock_availables ?? new List<ResponsePrestaShopStockAvailableGetListStockAvailable>();
        }

        /// <summary>
        /// Creates (POST) or, with an id, replaces (PUT stock_availables/{id}) a stock record with
        /// the body's full XML.
        /// </summary>
        public static void StockAvailableStoreOrUpdate(ConfigAccount configAccount, InsertUpdatePrestaShopStockAvailable stockAvailable, string id)
        {
            bool isUpdate = !string.IsNullOrEmpty(id);

            ApiResponse response = makeRequest(
                configAccount,
                ApiRequestSenderPrestaShop.StockAvailableResource + (isUpdate ? "/" + id : ""),
                isUpdate ? ApiRequestSenderMethodType.Put : ApiRequestSenderMethodType.Post,
                stockAvailable.fullXml
                );

            checkApiError(response, stockAvailable.tellatro_id);
        }

        /// <summary>
        /// Any status outside 2xx throws with the shop's messages, or with the status when the body
        /// is not an error of the shop.
        /// </summary>
        private static void checkApiError(ApiResponse response, int tellatroId = 0)
        {
            if (!response.isSuccessStatusCode)
            {
                ResponsePrestaShopError model = null;

                try
                {
                    model = JsonConvert.DeserializeObject<ResponsePrestaShopError>(response.response);
                }
                catch
                {
                    model = null;
                }

                string tellatroIdText = tellatroId == 0 ? "" : $"\r\nTellatro ID: {tellatroId}";

                if (model?.errors != null && model.errors.Count > 0)
                {
                    throw new Exception(model.GetMessages() + tellatroIdText);
                }

                throw new Exception($"Wystąpił błąd żądania do serwera. Status: {(int)response.statusCode} {response.statusCode}." + tellatroIdText);
            }
        }
    }
}
