using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Responses;
using telverio.EcommerceSync.UI.Models.Responses.Magento;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;

namespace telverio.EcommerceSync.UI.Models.Api
{
    /// <summary>
    /// Magento REST client. ApiEntryPoint is the REST root ending in "/" (e.g.
    /// "https://shop/rest/V1/"), and every call sends "Authorization: Bearer" with the account's
    /// ApiToken (the integration's access token).
    /// </summary>
    public class ApiRequestSenderMagento
    {
        private static string ProductAttributeResource = "products/attributes";

        private static ApiResponse makeRequest(ConfigAccount configAccount, string resource, ApiRequestSenderMethodType methodType, object body = null)
        {
            if (string.IsNullOrEmpty(configAccount.ApiEntryPoint) || string.IsNullOrEmpty(configAccount.ApiToken))
            {
                throw new Exception("Nie podano danych do API.");
            }

            using HttpClient httpClient = new HttpClient(new HttpClientHandler());
            httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + configAccount.ApiToken);
            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");

            Uri requestUri = new Uri(configAccount.ApiEntryPoint + resource);
            var requestBody = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

            using HttpResponseMessage response = ApiResponse.GetResponseByMethodType(httpClient, requestUri, methodType, requestBody);

            return new ApiResponse(response);
        }

        /// <summary>
        /// One page of product attributes; parameters is the searchCriteria query, e.g.
        /// "searchCriteria[pageSize]=100&amp;searchCriteria[currentPage]=1".
        /// </summary>
        public static ResponseMagentoProductAttributeSearchResult ProductAttributeGetList(ConfigAccount configAccount, string parameters)
        {
            ApiResponse response = makeRequest(
                configAccount,
                ApiRequestSenderMagento.ProductAttributeResource + "?" + parameters,
                ApiRequestSenderMethodType.Get
                );

            checkApiError(response);

            return JsonConvert.DeserializeObject<ResponseMagentoProductAttributeSearchResult>(response.response);
        }

        /// <summary>
        /// Any status outside 2xx throws with the shop's message, or with the status when the body
        /// is not an error of the shop.
        /// </summary>
        private static void checkApiError(ApiResponse response)
        {
            if (!response.isSuccessStatusCode)
            {
                ResponseMagentoError model = null;

                try
                {
                    model = JsonConvert.DeserializeObject<ResponseMagentoError>(response.response);
                }
                catch
                {
                    model = null;
                }

                if (!string.IsNullOrEmpty(model?.message))
                {
                    throw new Exception(model.GetMessage());
                }

                throw new Exception($"Wystąpił błąd żądania do serwera. Status: {(int)response.statusCode} {response.statusCode}.");
            }
        }
    }
}
