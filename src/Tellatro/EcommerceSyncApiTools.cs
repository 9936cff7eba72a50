using Soneta.Business;
using Soneta.Handel;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using telverio.EcommerceSync.UI.Models.Exceptions;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>
    /// The work behind the web API (IEcommerceSyncApi), after its licence check: one method per API method,
    /// run in the session the host gives the API. Errors are thrown with a text for the caller.
    /// </summary>
    public static class EcommerceSyncApiTools
    {
        /// <summary>The active account of that name, or null; loaded as the workers load them.</summary>
        public static ConfigAccount FindConfigAccount(Session session, string accountName)
        {
            using (Session readSession = session.Login.CreateSession(true, false))
            {
                return ConfigAccount.GetFromXmlFile(readSession).FirstOrDefault(ca => ca.IsActive && ca.Name == accountName);
            }
        }

        public static string ImportOrders(Session session, string accountName, string orderId)
        {
            var configAccount = getConfigAccount(session, accountName);
            var importDocumentType = string.IsNullOrEmpty(orderId) ? ImportDocumentType.All : ImportDocumentType.One;
            return SyncDokHandlowe.ImportOrders(session, configAccount, importDocumentType, orderId, null, true).Text;
        }

        /// <summary>Issues the sales invoice (FvSymbol) to the imported order and returns its number; an order that has its invoice returns that one.</summary>
        public static string InvoiceStore(Session session, string accountName, string orderId)
        {
            var configAccount = getConfigAccount(session, accountName);
            return SyncTools.SaveInEditSession(session, editSession =>
            {
                var handelModule = HandelModule.GetInstance(editSession);
                var zamowienie = getZamowienie(editSession, configAccount, orderId);
                var faktura = zamowienie.Podrzedne.FirstOrDefault(d => d.Definicja?.Symbol == configAccount.FvSymbol);
                if (faktura == null)
                {
                    var definicja = handelModule.DefDokHandlowych.WgSymbolu[configAccount.FvSymbol]
                        ?? throw new ExceptionWithoutStack($"Nie znaleziono definicji dokumentu '{configAccount.FvSymbol}'.");
                    faktura = handelModule.NowyPodrzedny(zamowienie, definicja);
                }
                return faktura.Numer.NumerPelny;
            });
        }

        /// <summary>The user's code file method issues the invoice: a public static method taking the order (DokumentHandlowy); its result is returned as text.</summary>
        public static string InvoiceStoreByCodeFile(Session session, int codeFileId, string codeFileMethodName, string accountName, string orderId)
        {
            var configAccount = getConfigAccount(session, accountName);
            return SyncTools.SaveInEditSession(session, editSession =>
            {
                var zamowienie = getZamowienie(editSession, configAccount, orderId);
                return CodeFilesTools.InvokeMethod<object>(editSession, codeFileId, codeFileMethodName, new object[] { zamowienie }, true)?.ToString();
            });
        }

        /// <summary>Sales documents of the given symbols (comma-separated; all when empty) dated within the range (either end may be empty).</summary>
        public static List<object> InvoiceGetList(Session session, string symbols, string dateFrom, string dateTo, string withFeatures)
        {
            var symbole = (symbols ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            Date odDaty = ToolsModel.ParseStringToDate(dateFrom);
            Date doDaty = ToolsModel.ParseStringToDate(dateTo);
            bool cechy = withFeatures == "1" || string.Equals(withFeatures, "true", StringComparison.OrdinalIgnoreCase);

            RowCondition condition = RowCondition.Empty;
            if (symbole.Length > 0)
                condition &= new FieldCondition.In("Definicja.Symbol", symbole);
            if (!odDaty.IsEmpty)
                condition &= new FieldCondition.GreaterEqual("Data", odDaty);
            if (!doDaty.IsEmpty)
                condition &= new FieldCondition.LessEqual("Data", doDaty);

            return HandelModule.GetInstance(session).DokHandlowe.WgDaty[condition]
                .Select(d => (object)new EcommerceSyncApiDokument
                {
                    Numer = d.Numer.NumerPelny,
                    Data = d.Data.ToString(),
                    Kontrahent = d.Kontrahent?.Kod,
                    Netto = d.Suma.Netto,
                    Brutto = d.Suma.Brutto,
                    Cechy = cechy ? d.Features.ToDictionary(f => f.Key, f => f.Value) : null
                })
                .ToList();
        }

        private static ConfigAccount getConfigAccount(Session session, string accountName)
        {
            var configAccount = FindConfigAccount(session, accountName)
                ?? throw new ExceptionWithoutStack($"Nie znaleziono aktywnego konta e-commerce o nazwie '{accountName}'.");
            configAccount.Session = session;
            return configAccount;
        }

        /// <summary>The order (ZoSymbol) imported from the account whose shop id feature is orderId.</summary>
        private static DokumentHandlowy getZamowienie(Session session, ConfigAccount configAccount, string orderId)
        {
            return DokHandloweTools.FindByEcommerceId(session, configAccount, new[] { configAccount.ZoSymbol }, orderId)
                ?? throw new ExceptionWithoutStack($"Nie znaleziono zamówienia o ID '{orderId}' z konta e-commerce '{configAccount.Name}'.");
        }

    }

    /// <summary>A sales document as InvoiceGetList returns it.</summary>
    public class EcommerceSyncApiDokument
    {
        public string Numer { get; set; }
        public string Data { get; set; }
        public string Kontrahent { get; set; }
        public decimal Netto { get; set; }
        public decimal Brutto { get; set; }
        public Dictionary<string, object> Cechy { get; set; }
    }
}
