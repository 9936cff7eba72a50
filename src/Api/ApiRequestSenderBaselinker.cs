using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.InsertUpdate;
using telverio.EcommerceSync.UI.Models.Responses;
using telverio.EcommerceSync.UI.Models.Responses.Baselinker;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace telverio.EcommerceSync.UI.Models.Api
{
    // https://api.baselinker.com/: one endpoint, the API method named in the form field "method" and its
    // parameters as JSON in "parameters"; the account's token in the header X-BLToken.
    public class ApiRequestSenderBaselinker
    {
        private static string ConnectorResource = "connector.php";

        private static string SerieGetListMethod = "getSeries";
        private static string OrderAddMethod = "addOrder";
        private static string InvoiceAddMethod = "addInvoice";
        private static string OrderFieldsSetMethod = "setOrderFields";

        /// <summary>
        /// Posts one API method with its parameters and returns the status and the body text.
        /// </summary>
        private static ApiResponse makeRequest(ConfigAccount configAccount, string method, object parameters)
        {
            using HttpClient httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Add("X-BLToken", configAccount.ApiToken);

            Uri requestUri = new Uri(configAccount.ApiEntryPoint + ConnectorResource);

            var requestBody = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["method"] = method,
                ["parameters"] = JsonConvert.SerializeObject(parameters ?? new object())
            });

            using HttpResponseMessage response = ApiResponse.GetResponseByMethodType(httpClient, requestUri, ApiRequestSenderMethodType.Post, requestBody);

            return new ApiResponse(response);
        }

        public static List<ResponseBaselinkerSerieGetListSerie> SerieGetList(ConfigAccount configAccount)
        {
            ApiResponse response = makeRequest(configAccount, SerieGetListMethod, null);

            checkApiError(response);

            return JsonConvert.DeserializeObject<ResponseBaselinkerSerieGetList>(response.response).series;
        }

        /// <summary>
        /// Adds the order and returns its Baselinker id.
        /// </summary>
        public static string OrderAdd(ConfigAccount configAccount, IInsertUpdate order)
        {
            ApiResponse response = makeRequest(configAccount, OrderAddMethod, order);

            checkApiError(response, order.tellatro_id);

            return JsonConvert.DeserializeObject<ResponseBaselinkerOrderAdd>(response.response).order_id;
        }

        /// <summary>
        /// Issues the invoice of an order and returns its Baselinker id.
        /// </summary>
        public static string InvoiceAdd(ConfigAccount configAccount, IInsertUpdate invoice)
        {
            ApiResponse response = makeRequest(configAccount, InvoiceAddMethod, invoice);

            checkApiError(response, invoice.tellatro_id);

            return JsonConvert.DeserializeObject<ResponseBaselinkerInvoiceAdd>(response.response).invoice_id;
        }

        public static void OrderFieldsSet(ConfigAccount configAccount, IInsertUpdate orderFields)
        {
            ApiResponse response = makeRequest(configAccount, OrderFieldsSetMethod, orderFields);

            checkApiError(response, orderFields.tellatro_id);
        }

        /// <summary>
        /// Baselinker answers errors with status "ERROR", its code and message; the text thrown adds the
        /// tellatro id when it is not 0. A body that is not such an answer throws with the HTTP status.
        /// </summary>
        private static void checkApiError(ApiResponse response, int tellatroId = 0)
        {
            ResponseBaselinker model = null;

            try
            {
                model = JsonConvert.DeserializeObject<ResponseBaselinker>(response.response);
            }
            catch
            {
                model = null;
            }

            if (model?.status == "ERROR")
            {
                throw new Exception(model.error_code + " " + model.error_message + (tellatroId == 0 ? "" : $"\r\nTellatro ID: {tellatroId}"));
            }

            if (!response.isSuccessStatusCode || model?.status != "SUCCESS")
            {
                throw new Exception($"Wystąpił błąd żądania do serwera. Status: {response.statusCode}.");
            }
        }
    }
}
