using Soneta.Business;
using System.Collections.Generic;
using telverio.EcommerceSync.UI._licence;
using telverio.EcommerceSync.UI.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;

[assembly: Service(typeof(IEcommerceSyncApi), typeof(EcommerceSyncApi))]
namespace telverio.EcommerceSync.UI.Api
{
    /// <summary>
    /// The web API that the host publishes, created by the host with its session. Each method checks the
    /// licence for the account it uses (the add-on itself where it uses none), then does its work in
    /// EcommerceSyncApiTools.
    /// </summary>
    public class EcommerceSyncApi : IEcommerceSyncApi
    {
        private readonly Session session;

        public EcommerceSyncApi(Session session)
        {
            this.session = session;
        }

        public string ImportOrders(string accountName, string orderId)
        {
            checkLicence(accountName);
            return EcommerceSyncApiTools.ImportOrders(session, accountName, orderId);
        }

        public string InvoiceStore(string accountName, string orderId)
        {
            checkLicence(accountName);
            return EcommerceSyncApiTools.InvoiceStore(session, accountName, orderId);
        }

        public string InvoiceStoreByCodeFile(int codeFileId, string codeFileMethodName, string accountName, string orderId)
        {
            checkLicence(accountName);
            return EcommerceSyncApiTools.InvoiceStoreByCodeFile(session, codeFileId, codeFileMethodName, accountName, orderId);
        }

        public List<object> InvoiceGetList(string symbols = null, string dateFrom = null, string dateTo = null, string withFeatures = null)
        {
            checkLicence(null);
            return EcommerceSyncApiTools.InvoiceGetList(session, symbols, dateFrom, dateTo, withFeatures);
        }

        /// <summary>An unknown account name is checked as the add-on itself; the work then answers that it is unknown.</summary>
        private void checkLicence(string accountName)
        {
            var configAccount = accountName == null ? null : EcommerceSyncApiTools.FindConfigAccount(session, accountName);
            LicenceChecker.CheckByAccountTypes(Context.Empty.Clone(session), configAccount == null ? null : new List<ConfigAccount> { configAccount });
        }
    }
}
