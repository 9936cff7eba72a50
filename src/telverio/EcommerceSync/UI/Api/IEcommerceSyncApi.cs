using System.Collections.Generic;
using Soneta.Types.DynamicApi;

namespace telverio.EcommerceSync.UI.Api
{
    /// <summary>
    /// Web API surface of the add-on; each method is exposed as a POST endpoint, and the string
    /// results carry whatever text the implementation returns.
    /// </summary>
    public interface IEcommerceSyncApi
    {
        /// <summary>
        /// import listy zamówień lub pojedynczego zamówienia z ecommerce do telverio
        /// </summary>
        [DynamicApiMethod("POST", "ImportOrders", Summary = "import listy zamówień lub pojedynczego zamówienia z ecommerce do telverio")]
        string ImportOrders(string accountName, string orderId);

        /// <summary>
        /// wystawienie dokumentu sprzedaży do zamówienia w telverio
        /// </summary>
        [DynamicApiMethod("POST", "InvoiceStore", Summary = "wystawienie dokumentu sprzedaży do zamówienia w telverio")]
        string InvoiceStore(string accountName, string orderId);

        /// <summary>
        /// wystawienie dokumentu sprzedaży do zamówienia w telverio za pomocą kodu dodatkowego
        /// </summary>
        [DynamicApiMethod("POST", "InvoiceStoreByCodeFile", Summary = "wystawienie dokumentu sprzedaży do zamówienia w telverio za pomocą kodu dodatkowego")]
        string InvoiceStoreByCodeFile(int codeFileId, string codeFileMethodName, string accountName, string orderId);

        /// <summary>
        /// pobranie listy dokumentów sprzedaży
        /// </summary>
        [DynamicApiMethod("POST", "InvoiceGetList", Summary = "pobranie listy dokumentów sprzedaży")]
        List<object> InvoiceGetList(string symbols = null, string dateFrom = null, string dateTo = null, string withFeatures = null);
    }
}
