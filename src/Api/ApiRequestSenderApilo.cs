using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.InsertUpdate;
using telverio.EcommerceSync.UI.Models.InsertUpdate.Apilo;
using telverio.EcommerceSync.UI.Models.Responses;
using telverio.EcommerceSync.UI.Models.Responses.Apilo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace telverio.EcommerceSync.UI.Models.Api
{
    /// <summary>
    /// Apilo REST client. Every call sends "Authorization: Bearer" with the account's stored OAuth
    /// access token (ApiAccessTokenOAuth2) to ApiEntryPoint + resource, so ApiEntryPoint must end in
    /// "/".
    /// </summary>
    public class ApiRequestSenderApilo
    {
        private static string ProductResource = "rest/api/warehouse/product/";
        private static string ProductAttributesResource = "rest/api/warehouse/product/attributes/";
        private static string ProductMediaResource = "rest/api/warehouse/product/{0}/media/";
        private static string AttributeResource = "rest/api/warehouse/attribute/";
        private static string CategoryResource = "rest/api/warehouse/category/";
        private static string MediaResource = "rest/api/media/";
        private static string OrderResource = "rest/api/orders/";
        private static string OrderDocumentResource = "rest/api/orders/{0}/documents/";

        /// <summary>
        /// The shop's page size limit for lists and bulk updates.
        /// </summary>
        private const int Limit = 512;

        /// <summary>
        /// Sends one request and returns the status and the body text. A byte array body goes out as
        /// is with the given content type (a file upload); any other body is sent as JSON.
        /// </summary>
        private static ApiResponse makeRequest(ConfigAccount configAccount, string resource, ApiRequestSenderMethodType methodType, object body = null, string contentType = null)
        {
            string accessToken = configAccount.ApiAccessTokenOAuth2?.accessToken;
            // A missing token fails before any network call.
            if (string.IsNullOrEmpty(configAccount.ApiEntryPoint) || string.IsNullOrEmpty(accessToken))
            {
                throw new Exception("Nie podano danych do API (adres API lub token dostępu Apilo).");
            }

            using HttpClient httpClient = new HttpClient(new HttpClientHandler());
            httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + accessToken);
            httpClient.DefaultRequestHeaders.Add("Accept", "application/json");

            Uri requestUri = new Uri(configAccount.ApiEntryPoint + resource);

            HttpContent requestBody;
            if (body is byte[] bytes)
            {
                requestBody = new ByteArrayContent(bytes);
                requestBody.Headers.ContentType = new MediaTypeHeaderValue(contentType ?? "application/octet-stream");
            }
            else
            {
                requestBody = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }

            using HttpResponseMessage response = ApiResponse.GetResponseByMethodType(httpClient, requestUri, methodType, requestBody);

            return new ApiResponse(response);
        }

        #region Warehouse product

        /// <summary>
        /// Creates the product (POST) when it has no shop id yet, else updates it (PUT), and returns
        /// the product's shop id. The fields sent are those that the body serializes.
        /// </summary>
        public static string ProductStoreOrUpdate(ConfigAccount configAccount, IInsertUpdate product)
        {
            bool isUpdate = !string.IsNullOrEmpty(product.ecommerce_id);

            ApiResponse response = makeRequest(
                configAccount,
                ApiRequestSenderApilo.ProductResource,
                isUpdate ? ApiRequestSenderMethodType.Put : ApiRequestSenderMethodType.Post,
                new[] { product }
                );

            checkApiError(response, product.tellatro_id);

            return JsonConvert.DeserializeObject<ResponseApiloWarehouseProductGetList>(response.response)?.products?.FirstOrDefault()?.id;
        }

        /// <summary>
        /// Sends the product's images (PUT of the product with its id and the images), e.g. the body
        /// of InsertUpdateApiloWarehouseProductImages.
        /// </summary>
        public static void ProductImagesUpdate(ConfigAccount configAccount, IInsertUpdate productImages)
        {
            ApiResponse response = makeRequest(
                configAccount,
                ApiRequestSenderApilo.ProductResource,
                ApiRequestSenderMethodType.Put,
                new[] { productImages }
                );

            checkApiError(response, productImages.tellatro_id);
        }

        /// <summary>
        /// Updates quantities and/or prices of existing products (PATCH), in batches of the shop's
        /// limit, and returns the number of products updated. An empty list sends nothing.
        /// </summary>
        public static int ProductsQuantitiesPricesUpdate(ConfigAccount configAccount, List<UpdateApiloMassiveWarehouseProductQuantityPrice> products)
        {
            int updates = 0;

            foreach (var batch in products.Chunk(Limit))
            {
                ApiResponse response = makeRequest(
                    configAccount,
                    ApiRequestSenderApilo.ProductResource,
                    ApiRequestSenderMethodType.Patch,
                    batch
                    );

                checkApiError(response);

                updates += JsonConvert.DeserializeObject<ResponseApiloWarehouseProductUpdates>(response.response)?.updates ?? 0;
            }

            return updates;
        }

        /// <summary>
        /// Sets the attribute values of products (PUT).
        /// </summary>
        public static void ProductAttributesUpdate(ConfigAccount configAccount, UpdateApiloWarehouseProductAttributes productAttributes)
        {
            ApiResponse response = makeRequest(
                configAccount,
                ApiRequestSenderApilo.ProductAttributesResource,
                ApiRequestSenderMethodType.Put,
                productAttributes
                );

            checkApiError(response);
        }

        /// <summary>
        /// Attaches an uploaded media (its uuid) to the product given by the media's product_id, as
        /// one of the product's images, and returns the id of the product image.
        /// </summary>
        public static string ProductMediaStore(ConfigAccount configAccount, InsertApiloMedia media, string mediaUuid)
        {
            ApiResponse response = makeRequest(
                configAccount,
                string.Format(ApiRequestSenderApilo.ProductMediaResource, media.product_id),
                ApiRequestSenderMethodType.Post,
                new { uuid = mediaUuid }
                );

            checkApiError(response, media.tellatro_id);

            return JsonConvert.DeserializeObject<ResponseApiloStore>(response.response)?.id;
        }

        #endregion

        #region Attribute and category

        /// <summary>
        /// All product attributes of the shop with their predefined values, read page by page.
        /// </summary>
        public static List<ResponseApiloWarehouseAttributeGetListAttribute> AttributeGetList(ConfigAccount configAccount)
        {
            List<ResponseApiloWarehouseAttributeGetListAttribute> attributes = new();

            while (true)
            {
                ApiResponse response = makeRequest(
                    configAccount,
                    ApiRequestSenderApilo.AttributeResource + $"?offset={attributes.Count}&limit={Limit}",
                    ApiRequestSenderMethodType.Get
                    );

                checkApiError(response);

                var model = JsonConvert.DeserializeObject<ResponseApiloWarehouseAttributeGetList>(response.response);
                var page = model?.attributes ?? new List<ResponseApiloWarehouseAttributeGetListAttribute>();
                attributes.AddRange(page);

                // An empty page also stops, so a wrong total cannot loop for ever.
                if (page.Count == 0 || attributes.Count >= model.totalCount)
                {
                    return attributes;
                }
            }
        }

        /// <summary>
        /// Creates the category (POST) and returns its shop id.
        /// </summary>
        public static string CategoryStore(ConfigAccount configAccount, IInsertUpdate category)
        {
            ApiResponse response = makeRequest(
                configAccount,
                ApiRequestSenderApilo.CategoryResource,
                ApiRequestSenderMethodType.Post,
                new[] { category }
                );

            checkApiError(response, category.tellatro_id);

            return JsonConvert.DeserializeObject<ResponseApiloWarehouseCategoryGetList>(response.response)?.categories?.FirstOrDefault()?.id;
        }

        #endregion

        #region Media

        /// <summary>
        /// Uploads the media's bytes as a file of the given content type (e.g. "application/pdf",
        /// "image/jpeg") and returns the uuid that the shop gives the file.
        /// </summary>
        public static string MediaStore(ConfigAccount configAccount, InsertApiloMedia media, string contentType)
        {
            ApiResponse response = makeRequest(
                configAccount,
                ApiRequestSenderApilo.MediaResource,
                ApiRequestSenderMethodType.Post,
                media.bytes_array,
                contentType
                );

            checkApiError(response, media.tellatro_id);

            return JsonConvert.DeserializeObject<ResponseApiloMediaStore>(response.response)?.uuid;
        }

        #endregion

        #region Order

        /// <summary>
        /// Creates the order (POST) and returns its shop id.
        /// </summary>
        public static string OrderStore(ConfigAccount configAccount, IInsertUpdate order)
        {
            ApiResponse response = makeRequest(
                configAccount,
                ApiRequestSenderApilo.OrderResource,
                ApiRequestSenderMethodType.Post,
                order
                );

            checkApiError(response, order.tellatro_id);

            return JsonConvert.DeserializeObject<ResponseApiloStore>(response.response)?.id;
        }

        /// <summary>
        /// Attaches an uploaded media (e.g. the PDF of an invoice) to the order as a document with
        /// the given number and the shop's document type, and returns the document's shop id. The
        /// document's ERP id is sent as its external id.
        /// </summary>
        public static string OrderDocumentStore(ConfigAccount configAccount, string orderId, InsertApiloMedia document, string mediaUuid, string number, int type)
        {
            ApiResponse response = makeRequest(
                configAccount,
                string.Format(ApiRequestSenderApilo.OrderDocumentResource, orderId),
                ApiRequestSenderMethodType.Post,
                new { idExternal = document.tellatro_id.ToString(), number = number, type = type, media = mediaUuid }
                );

            checkApiError(response, document.tellatro_id);

            return JsonConvert.DeserializeObject<ResponseApiloStore>(response.response)?.id;
        }

        #endregion

        /// <summary>
        /// Any status outside 2xx throws. A readable error body gives the shop's message and its
        /// field errors; otherwise only the status is reported. The ERP id is added when non-zero.
        /// </summary>
        private static void checkApiError(ApiResponse response, int tellatroId = 0)
        {
            if (!response.isSuccessStatusCode)
            {
                ResponseApiloError model = null;

                try
                {
                    model = JsonConvert.DeserializeObject<ResponseApiloError>(response.response);
                }
                catch
                {
                    model = null;
                }

                string tellatroIdText = tellatroId == 0 ? "" : $"Tellatro ID: {tellatroId}";

                if (!string.IsNullOrEmpty(model?.message))
                {
                    throw new Exception(model.message + "\r\n" + model.GetMessages() + tellatroIdText);
                }

                throw new Exception($"Wystąpił błąd żądania do serwera. Status: {(int)response.statusCode} {response.statusCode}." + (tellatroIdText == "" ? "" : "\r\n" + tellatroIdText));
            }
        }
    }
}
