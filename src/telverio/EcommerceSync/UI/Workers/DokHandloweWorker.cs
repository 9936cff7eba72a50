/*
 * Adds e-commerce actions to trade documents: importing orders, invoices and receipts, exporting
 * selected orders and invoices, changing order status, pushing extra order fields, and opening a
 * document's page in the shop's web panel. The constructor loads the active account configurations
 * once and runs the licence check on them. Filtered views of that list decide which actions are
 * visible and which accounts each action may use. Most actions return a QueryContextInformation
 * whose lambda runs only after the user accepts the parameter dialog. Where a single account
 * leaves nothing to choose, the action returns a yes/no MessageBoxInformation instead, and the
 * work then goes to the SyncDokHandlowe methods.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tellatro.Config;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Tools;
using telverio.EcommerceSync.UI._licence;
using Newtonsoft.Json;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Commands;
using Soneta.CRM;
using Soneta.Handel;
using Soneta.Kasa;
using Soneta.Ksiega;
using Soneta.Towary;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

[assembly: Worker(typeof(telverio.EcommerceSync.UI.Workers.DokHandloweWorker), typeof(DokHandlowe))]
namespace telverio.EcommerceSync.UI.Workers
{
    /// <summary>
    /// Worker registered for trade documents. Every action and visibility check reads the
    /// ConfigAccounts list filled in the constructor, so that list is fixed for the life of the
    /// instance.
    /// </summary>
    public class DokHandloweWorker : ContextBase
    {
        public DokHandloweWorker(Context cx) : base(cx)
        {
            // The XML configuration is read through a separate session. The using block disposes
            // that session before the worker goes on, so it never mixes with the worker's own
            // Session.
            using (var session = Session.Login.CreateSession(true, false))
            {
                // Only accounts marked IsActive are kept, so every derived list below already
                // excludes inactive accounts.
                ConfigAccounts = ConfigAccount.GetFromXmlFile(session).Where(ca => ca.IsActive).ToList();
            }

            // The licence check runs in the constructor, so it runs before any action or IsVisible
            // method of this worker.
            LicenceChecker.CheckByAccountTypes(cx, ConfigAccounts);
        }

        /// <summary>
        /// The selected documents, or null when nothing is selected, because the context attribute
        /// is not required. Each consumer below handles the null case on its own.
        /// </summary>
        [ContextAttribute(Required = false)]
        public DokumentHandlowy[] Dokumenty { get; set; }

        private List<ConfigAccount> ConfigAccounts { get; set; }
        /// <summary>
        /// Each derived property runs its filter again on every access and returns a new List.
        /// Repeated reads inside loops and lambdas therefore always match the current
        /// ConfigAccounts.
        /// </summary>
        private List<ConfigAccount> ZoConfigAccounts => ConfigAccounts.Where(ca => ca.ZoCzySync).ToList();
        /// <summary>
        /// Limits the list to Baselinker accounts with order sync. It is the only account set
        /// offered for exporting extra order fields.
        /// </summary>
        private List<ConfigAccount> ZoBaselinkerConfigAccounts => ConfigAccounts.Where(ca => ca.Type == EcommerceType.Baselinker && ca.ZoCzySync).ToList();
        /// <summary>
        /// Built from ZoConfigAccounts, so an account needs both order sync and ZoCzyEksportFv to
        /// appear here.
        /// </summary>
        private List<ConfigAccount> ZoWithExportFvConfigAccounts => ZoConfigAccounts.Where(ca => ca.ZoCzyEksportFv).ToList();
        /// <summary>
        /// Built from ZoConfigAccounts, so an account needs order sync and ZoIsExportMode to appear
        /// here.
        /// </summary>
        private List<ConfigAccount> ZoWithExportZoConfigAccounts => ZoConfigAccounts.Where(ca => ca.ZoIsExportMode).ToList();
        /// <summary>
        /// An account qualifies when either invoice sync or receipt sync is on, so one import
        /// action serves both kinds of document.
        /// </summary>
        private List<ConfigAccount> FvParConfigAccounts => ConfigAccounts.Where(ca => ca.FvCzySync || ca.ParCzySync).ToList();

        /// <summary>
        /// The same getImportQci path serves this action and ImportInvoices. The callback passed in
        /// decides both the account list and the import that runs.
        /// </summary>
        [Action("e-commerce/Importuj zamówienia"
              , Priority = 90000
              , Icon = ActionIcon.Accept
              , Mode = ActionMode.SingleSession | ActionMode.ConfirmSave | ActionMode.Progress
              , CommandShortcut = CommandShortcut.CtrlShiftZ
              )]
        public object ImportOrders() => this.getImportQci(SyncDokHandlowe.ImportOrders);

        /// <summary>
        /// Visibility pair of ImportOrders: it is shown only while at least one active account
        /// syncs orders.
        /// </summary>
        public bool IsVisibleImportOrders() => ZoConfigAccounts.Count() > 0;

        [Action("e-commerce/Importuj faktury i paragony"
              , Priority = 90010
              , Icon = ActionIcon.Accept
              , Mode = ActionMode.SingleSession | ActionMode.ConfirmSave | ActionMode.Progress
              )]
        public object ImportInvoices() => this.getImportQci(SyncDokHandlowe.ImportInvoices);

        /// <summary>
        /// Shown when any active account syncs invoices or receipts.
        /// </summary>
        public bool IsVisibleImportInvoices() => FvParConfigAccounts.Count() > 0;

        /// <summary>
        /// Passes true for isOnlySelectedMode, so the export is limited to the selected Dokumenty.
        /// </summary>
        [Action("e-commerce/Eksportuj zamówienia (zaznaczone)"
              , Priority = 90015
              , Icon = ActionIcon.Accept
              , Mode = ActionMode.SingleSession | ActionMode.ConfirmSave | ActionMode.Progress
              )]
        public object ExportOrders() => this.getExportOrdersQci(true);

        /// <summary>
        /// Shown only when at least one order-syncing account is in export mode.
        /// </summary>
        public bool IsVisibleExportOrders() => ZoWithExportZoConfigAccounts.Count() > 0;

        [Action("e-commerce/Eksportuj faktury i paragony (zaznaczone)"
              , Priority = 90020
              , Icon = ActionIcon.Accept
              , Mode = ActionMode.SingleSession | ActionMode.ConfirmSave | ActionMode.Progress
              )]
        public object ExportInvoices() => this.getExportInvoicesQci(true);

        /// <summary>
        /// Shown only when at least one order-syncing account also exports invoices.
        /// </summary>
        public bool IsVisibleExportInvoices() => ZoWithExportFvConfigAccounts.Count() > 0;

        [Action("e-commerce/Zmień status zamówień (zaznaczone)"
              , Priority = 90040
              , Icon = ActionIcon.Accept
              , Mode = ActionMode.SingleSession | ActionMode.ConfirmSave | ActionMode.Progress
              )]
        public object ChangeOrdersStatus() => this.getChangeOrdersStatusQci();

        /// <summary>
        /// Shown whenever any order-syncing account exists. The dialog then restricts the choice to
        /// those accounts.
        /// </summary>
        public bool IsVisibleChangeOrdersStatus() => ZoConfigAccounts.Count() > 0;

        [Action("e-commerce/Eksportuj pola dodatkowe zamówień (zaznaczone)"
              , Priority = 90045
              , Icon = ActionIcon.Accept
              , Mode = ActionMode.SingleSession | ActionMode.ConfirmSave | ActionMode.Progress
              )]
        public object ExportOrdersExtraFields() => this.getExportOrdersExtraFieldsQci();

        /// <summary>
        /// Shown only for Baselinker order-syncing accounts, matching the account list the dialog
        /// receives.
        /// </summary>
        public bool IsVisibleExportOrdersExtraFields() => ZoBaselinkerConfigAccounts.Count() > 0;


        /// <summary>
        /// ConfirmSave is absent from this action's Mode because it only opens a browser and
        /// changes no data.
        /// </summary>
        [Action("e-commerce/Otwórz w przeglądarce"
              , Priority = 90050
              , Icon = ActionIcon.Accept
              , Mode = ActionMode.SingleSession | ActionMode.Progress
              )]
        public object OpenInBrowser()
        {
            // With null Dokumenty the null-conditional gives null, and null > 1 is false. A
            // missing selection therefore passes this check and is caught by the next one.
            if (Dokumenty?.Count() > 1)
            {
                return ToolsModel.GetMbox("Błąd", "Należy zaznaczyć tylko jeden dokument.", MessageBoxInformationType.Warning);
            }

            DokumentHandlowy firstDokument = Dokumenty.FirstOrDefault();
            if (firstDokument == null)
            {
                return ToolsModel.GetMbox("Błąd", "Należy zaznaczyć dokument.", MessageBoxInformationType.Warning);
            }

            // The names of the features that store a document's account type and account name come
            // from the database configuration, not from a ConfigAccount.
            string dokFeatureAccountType = TellatroConfig.GetDokFeatureAccountType(Session);
            string dokFeatureAccountName = TellatroConfig.GetDokFeatureAccountName(Session);
            string firstDokumentAccountTypeRaw = firstDokument.Features.GetString(dokFeatureAccountType);
            string firstDokumentAccountName = firstDokument.Features.GetString(dokFeatureAccountName);

            // An empty type feature falls back to Baselinker. A non-empty value that fails to
            // parse makes TryParse overwrite the variable with the enum's zero value, which need
            // not be Baselinker.
            EcommerceType firstDokumentAccountTypeParsed = EcommerceType.Baselinker;
            if (!string.IsNullOrEmpty(firstDokumentAccountTypeRaw))
            {
                Enum.TryParse(firstDokumentAccountTypeRaw, out firstDokumentAccountTypeParsed);
            }

            // The account must match both the parsed type and the stored name. A document from an
            // account that is now inactive or renamed ends in the error below.
            ConfigAccount configAccountFromXml = ConfigAccounts.Where(ca => ca.Type == firstDokumentAccountTypeParsed && ca.Name == firstDokumentAccountName).FirstOrDefault();
            if (configAccountFromXml == null)
            {
                return ToolsModel.GetMbox("Błąd", $"Nie znaleziono konta o typie '{firstDokumentAccountTypeParsed}' i nazwie '{firstDokumentAccountName}'.", MessageBoxInformationType.Error);
            }

            // Each account names its own feature for the external document ID, so the same
            // document could carry IDs for several accounts.
            string externalDocId = firstDokument.Features.GetString(configAccountFromXml.DokHandloweFeatureId);
            if (string.IsNullOrEmpty(externalDocId))
            {
                return ToolsModel.GetMbox("Błąd", $"Dokument ma pustą cechę z identyfikatorem ecommerce: '{configAccountFromXml.DokHandloweFeatureId}'.", MessageBoxInformationType.Error);
            }

            switch (configAccountFromXml.Type)
            {
                case EcommerceType.Baselinker:
                    // For Baselinker the page depends on the document kind. Each list holds the
                    // account's main symbol plus the symbols from every integration configuration.
                    List<string> zamowienieBkSymbole = new List<string>();
                    zamowienieBkSymbole.Add(configAccountFromXml.ZoSymbol);
                    zamowienieBkSymbole.AddRange(configAccountFromXml.ConfigBaselinkerIntegrationConfigurationsZo.Select(s => s.SymbolDokumentu).ToArray());

                    List<string> fakturaBkSymbole = new List<string>();
                    fakturaBkSymbole.Add(configAccountFromXml.FvSymbol);
                    fakturaBkSymbole.AddRange(configAccountFromXml.ConfigBaselinkerIntegrationConfigurationsFv.Select(s => s.SymbolDokumentu).ToArray());

                    // Receipt symbols come from the invoice integration configurations, through
                    // SymbolDokumentuPar.
                    List<string> paragonBkSymbole = new List<string>();
                    paragonBkSymbole.Add(configAccountFromXml.ParSymbol);
                    paragonBkSymbole.AddRange(configAccountFromXml.ConfigBaselinkerIntegrationConfigurationsFv.Select(s => s.SymbolDokumentuPar).ToArray());

                    string url = "https://panel-d.baselinker.com/";
                    // The lists are checked in order: orders, then invoices, then receipts. A
                    // symbol present both in the order list and in the invoice list opens the
                    // order page.
                    if (zamowienieBkSymbole.Contains(firstDokument.Definicja.Symbol))
                    {
                        // UseShellExecute = true makes the operating system open the URL in the
                        // default browser. Without it, Process.Start would try to run the URL as
                        // an executable.
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url + "orders.php#order:" + externalDocId) { UseShellExecute = true });
                    }
                    else if (fakturaBkSymbole.Contains(firstDokument.Definicja.Symbol))
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url + "orders_invoices_edit.php?id=" + externalDocId) { UseShellExecute = true });
                    }
                    else if (paragonBkSymbole.Contains(firstDokument.Definicja.Symbol))
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url + "orders_receipt_edit.php?id=" + externalDocId) { UseShellExecute = true });
                    }
                    else
                    {
                        // A Baselinker document whose definition symbol is in none of the three
                        // lists cannot be mapped to a panel page.
                        return ToolsModel.GetMbox("Błąd", $"Funkcja nie jest dostępna dla typu '{configAccountFromXml.Type}' i dokumentu '{firstDokument.Definicja.Symbol}'.", MessageBoxInformationType.Error);
                    }
                    break;
                case EcommerceType.Shoper:
                    // The shop root is derived from the API entry point. For an entry point whose
                    // path is /webapi/rest, that path is replaced by a single slash, leaving the
                    // scheme and host followed by a slash.
                    Uri uriShoper = new Uri(configAccountFromXml.ApiEntryPoint);
                    var shoperUrl = uriShoper.AbsoluteUri.Replace(uriShoper.AbsolutePath, "/");

                    // ApiAdminDirectory is appended directly after the root slash, so it is
                    // expected without a leading slash.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(shoperUrl + configAccountFromXml.ApiAdminDirectory + "/orders/view/id/" + externalDocId) { UseShellExecute = true });
                    break;
                case EcommerceType.PrestaShop:
                    Uri uriPrestaShop = new Uri(configAccountFromXml.ApiEntryPoint);
                    var prestaShopUrl = uriPrestaShop.AbsoluteUri.Replace(uriPrestaShop.AbsolutePath, "/");

                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(prestaShopUrl + configAccountFromXml.ApiAdminDirectory + "/index.php/sell/orders/" + externalDocId + "/view") { UseShellExecute = true });
                    break;
                case EcommerceType.WooCommerce:
                    Uri uriWooCommerce = new Uri(configAccountFromXml.ApiEntryPoint);
                    var wooCommerceUrl = uriWooCommerce.AbsoluteUri.Replace(uriWooCommerce.AbsolutePath, "/");

                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(wooCommerceUrl + configAccountFromXml.ApiAdminDirectory + "/post.php?post=" + externalDocId + "&action=edit") { UseShellExecute = true });
                    break;
                // Any other account type gets an error message instead of a browser page.
                default:
                    return ToolsModel.GetMbox("Błąd", $"Funkcja nie jest dostępna dla typu '{configAccountFromXml.Type}' i dokumentu '{firstDokument.Definicja.Symbol}'.", MessageBoxInformationType.Error);

            }

            // Null means no message box after the page has been opened.
            return null;
        }

        /// <summary>
        /// Requires a non-empty selection, while OpenInBrowser itself rejects more than one
        /// document.
        /// </summary>
        public bool IsVisibleOpenInBrowser() => Dokumenty != null && Dokumenty.Count() > 0;

        /// <summary>
        /// Picks the account list by comparing the callback with delegates for the known import
        /// methods. Delegates compare equal when they wrap the same method and target. Any other
        /// callback gets an empty list, so its dialog offers no accounts.
        /// </summary>
        private List<ConfigAccount> getConfigAccounts(Func<Session, ConfigAccount, ImportDocumentType, string, string, bool, MessageBoxInformation> callback)
        {
            if (callback == SyncDokHandlowe.ImportOrders)
            {
                return ZoConfigAccounts;
            }
            else if (callback == SyncDokHandlowe.ImportInvoices)
            {
                return FvParConfigAccounts;
            }
            else
            {
                return new List<ConfigAccount>();
            }
        }

        /// <summary>
        /// Returns a warning text, or null when the parameters are valid. Only the single-document
        /// mode has a requirement: it needs a document ID.
        /// </summary>
        private string validateParams(ChooseConfigAccountImportDocumentsParams args)
        {
            if (args.ImportDocumentType == ImportDocumentType.One && string.IsNullOrEmpty(args.DocumentId))
            {
                return "Dla pojedynczego trybu importu pole z ID dokumentu jest wymagane.";
            }

            return null;
        }

        /// <summary>
        /// Builds the import dialog. The lambda runs later, when the user accepts it, and the
        /// try/catch here covers only building the dialog. Exceptions thrown inside the lambda are
        /// not caught by this method.
        /// </summary>
        private object getImportQci(Func<Session, ConfigAccount, ImportDocumentType, string, string, bool, MessageBoxInformation> callback)
        {
            try
            {
                var qci = QueryContextInformation.Create<ChooseConfigAccountImportDocumentsParams>(args =>
                {
                    // The account list is computed again when the dialog is accepted, not captured
                    // from the build step below.
                    List<ConfigAccount> configAccounts = this.getConfigAccounts(callback);

                    // The 'Wszystkie' choice runs the import once for each account in the list and
                    // joins every result text into one information box.
                    if (args.AccountName == "Wszystkie")
                    {
                        string text = "";

                        foreach (var configAccount in configAccounts)
                        {
                            // The args are the same in every pass, so validation can fail only on
                            // the first account. With an empty list, nothing is validated and the
                            // box is empty.
                            string validationResults = this.validateParams(args);
                            if (!string.IsNullOrEmpty(validationResults))
                            {
                                return ToolsModel.GetMbox("Synchronizacja e-commerce...", validationResults, MessageBoxInformationType.Warning);
                            }

                            // Each account gets its own session, disposed after its import. The
                            // single-account branch uses the worker's Session instead.
                            using (var newSession = Session.Login.CreateSession(true, false))
                            {
                                // Result texts are joined with CRLF. With two accounts the box
                                // shows two lines, in list order.
                                text += callback.Invoke(newSession, configAccount, args.ImportDocumentType, args.DocumentId, null, false).Text + "\r\n";
                            }
                        }

                        return ToolsModel.GetMbox("Synchronizacja e-commerce...", text, MessageBoxInformationType.Information);
                    }
                    else
                    {
                        // The named account is looked up in the same callback-specific list the
                        // dialog was given.
                        var configAccount = configAccounts.Where(ca => ca.Name == args.AccountName).FirstOrDefault();
                        string validationResults = this.validateParams(args);
                        if (!string.IsNullOrEmpty(validationResults))
                        {
                            return ToolsModel.GetMbox("Synchronizacja e-commerce...", validationResults, MessageBoxInformationType.Warning);
                        }
                        else
                        {
                            return callback.Invoke(Session, configAccount, args.ImportDocumentType, args.DocumentId, null, false);
                        }
                    }
                });


                // The cloned context carries the matching account list into the parameter dialog
                // through context.Set.
                var accounts = getConfigAccounts(callback);
                var context = Context.Empty.Clone(Session);
                context.Set(accounts);
                qci.Context = context;
                qci.Caption = "Synchronizacja e-commerce...";
                return qci;
            }
            catch (Exception ex)
            {
                // The error is logged through SaveTellatroError before it is shown, so failures
                // while building the dialog are recorded.
                ToolsModel.SaveTellatroError(ex);
                return ToolsModel.GetMbox("Błąd", ex.Message, MessageBoxInformationType.Error);
            }
        }

        /// <summary>
        /// Chooses between a parameter dialog and a plain confirmation. The dialog is needed when
        /// there is a choice of accounts, or when a Baselinker account has to be given a numbering
        /// series by hand.
        /// </summary>
        private object getExportInvoicesQci(bool isOnlySelectedMode = false)
        {
            try
            {
                // FirstOrDefault only matters in the single-account case, where it is the account
                // named in the confirmation.
                var configAccount = ZoWithExportFvConfigAccounts.FirstOrDefault();

                // Example: one Baselinker account with ZoEksportFvCzyRozpoznajSerieNum false shows
                // the dialog so BaselinkerSerieId can be set. One account of another type, or a
                // Baselinker account that recognises the series itself, gets the confirmation.
                if (ZoWithExportFvConfigAccounts.Count() > 1 || (configAccount.Type == EcommerceType.Baselinker && !configAccount.ZoEksportFvCzyRozpoznajSerieNum))
                {
                    var qci = QueryContextInformation.Create<ChooseConfigAccountExportInvoicesParams>(args =>
                    {
                        if (args.AccountName == "Wszystkie")
                        {
                            string text = "";

                            // Every invoice-exporting account is exported in turn, each in its own
                            // disposed session, with the same series ID from the dialog.
                            foreach (var configAccountVar in ZoWithExportFvConfigAccounts)
                            {
                                using (var newSession = Session.Login.CreateSession(true, false))
                                {
                                    text += SyncDokHandlowe.ExportInvoices(newSession, configAccountVar, isOnlySelectedMode, Dokumenty, args.BaselinkerSerieId).Text + "\r\n";
                                }
                            }

                            return ToolsModel.GetMbox("Synchronizacja e-commerce...", text, MessageBoxInformationType.Information);
                        }
                        else
                        {
                            var configAccountVar = ZoWithExportFvConfigAccounts.Where(ca => ca.Name == args.AccountName).FirstOrDefault();

                            // The series ID from the dialog is passed on for the chosen account
                            // only.
                            return SyncDokHandlowe.ExportInvoices(Session, configAccountVar, isOnlySelectedMode, Dokumenty, args.BaselinkerSerieId);
                        }
                    });
                    // The dialog context receives the invoice-export account list, the same list
                    // the lambda iterates.
                    var context = Context.Empty.Clone(Session);
                    context.Set(ZoWithExportFvConfigAccounts);
                    qci.Context = context;
                    qci.Caption = "Synchronizacja e-commerce...";
                    return qci;
                }
                else
                {
                    // The confirmation runs the export through YesHandler only when the user
                    // answers yes.
                    return new MessageBoxInformation("Synchronizacja e-commerce...")
                    {
                        Text = $"Czy na pewno chcesz dokonać eksportu faktur z telverio do platformy e-commerce ({configAccount.Name})?",
                        Type = MessageBoxInformationType.Warning,
                        YesHandler = () =>
                        {
                            try
                            {
                                // No series ID is passed here; the parameter is optional.
                                return SyncDokHandlowe.ExportInvoices(Session, configAccount, isOnlySelectedMode, Dokumenty);
                            }
                            catch (Exception ex)
                            {
                                // YesHandler runs after this method has returned, so it needs its
                                // own try/catch. The outer catch cannot see errors raised inside
                                // it.
                                ToolsModel.SaveTellatroError(ex);
                                return ToolsModel.GetMbox("Synchronizacja e-commerce...", ex.Message, MessageBoxInformationType.Error);
                            }
                        }
                    };
                }
            }
            catch (Exception ex)
            {
                ToolsModel.SaveTellatroError(ex);
                return ToolsModel.GetMbox("Błąd", ex.Message, MessageBoxInformationType.Error);
            }
        }

        /// <summary>
        /// Orders need no series ID, so the dialog appears only when more than one account is in
        /// export mode. Otherwise a plain confirmation is shown.
        /// </summary>
        private object getExportOrdersQci(bool isOnlySelectedMode = false)
        {
            try
            {
                // With exactly one export-mode account, the confirmation branch below handles it
                // without asking for an account.
                if (ZoWithExportZoConfigAccounts.Count() > 1)
                {
                    var qci = QueryContextInformation.Create<ChooseConfigAccountParams>(args =>
                    {
                        if (args.AccountName == "Wszystkie")
                        {
                            string text = "";

                            // The 'Wszystkie' choice exports the selected orders to each
                            // export-mode account, each in a separate disposed session, and
                            // gathers the result texts.
                            foreach (var configAccountVar in ZoWithExportZoConfigAccounts)
                            {
                                using (var newSession = Session.Login.CreateSession(true, false))
                                {
                                    text += SyncDokHandlowe.ExportOrders(newSession, configAccountVar, isOnlySelectedMode, Dokumenty).Text + "\r\n";
                                }
                            }

                            return ToolsModel.GetMbox("Synchronizacja e-commerce...", text, MessageBoxInformationType.Information);
                        }
                        else
                        {
                            var configAccountVar = ZoWithExportZoConfigAccounts.Where(ca => ca.Name == args.AccountName).FirstOrDefault();

                            return SyncDokHandlowe.ExportOrders(Session, configAccountVar, isOnlySelectedMode, Dokumenty);
                        }
                    });
                    var context = Context.Empty.Clone(Session);
                    context.Set(ZoWithExportZoConfigAccounts);
                    qci.Context = context;
                    qci.Caption = "Synchronizacja e-commerce...";
                    return qci;
                }
                else
                {
                    // This branch is reached with one account, or with none, in which case
                    // FirstOrDefault gives null.
                    var configAccount = ZoWithExportZoConfigAccounts.FirstOrDefault();

                    return new MessageBoxInformation("Synchronizacja e-commerce...")
                    {
                        Text = $"Czy na pewno chcesz dokonać eksportu zamówień z telverio do platformy e-commerce ({configAccount.Name})?",
                        Type = MessageBoxInformationType.Warning,
                        YesHandler = () =>
                        {
                            try
                            {
                                // Exceptions from the export are caught inside the handler,
                                // because it runs after the outer try has finished.
                                return SyncDokHandlowe.ExportOrders(Session, configAccount, isOnlySelectedMode, Dokumenty);
                            }
                            catch (Exception ex)
                            {
                                ToolsModel.SaveTellatroError(ex);
                                return ToolsModel.GetMbox("Synchronizacja e-commerce...", ex.Message, MessageBoxInformationType.Error);
                            }
                        }
                    };
                }
            }
            catch (Exception ex)
            {
                ToolsModel.SaveTellatroError(ex);
                return ToolsModel.GetMbox("Błąd", ex.Message, MessageBoxInformationType.Error);
            }
        }

        /// <summary>
        /// Status changes always target one named account. The 'Wszystkie' choice is rejected
        /// instead of being looped over.
        /// </summary>
        private object getChangeOrdersStatusQci()
        {
            try
            {
                var qci = QueryContextInformation.Create<ChooseConfigAccountChangeOrdersStatusParams>(args =>
                {
                    if (args.AccountName == "Wszystkie")
                    {
                        return ToolsModel.GetMbox("Synchronizacja e-commerce...", "Wybranie konta z listy jest wymagane.", MessageBoxInformationType.Error);
                    }
                    else if (string.IsNullOrEmpty(args.SetStatusId))
                    {
                        return ToolsModel.GetMbox("Synchronizacja e-commerce...", "Wybranie nowego statusu jest wymagane.", MessageBoxInformationType.Error);
                    }
                    else
                    {
                        var configAccount = ZoConfigAccounts.Where(ca => ca.Name == args.AccountName).FirstOrDefault();

                        string dokFeatureAccountType = TellatroConfig.GetDokFeatureAccountType(Session);
                        string dokFeatureAccountName = TellatroConfig.GetDokFeatureAccountName(Session);
                        // Null Dokumenty becomes an empty array. A document is kept when its type
                        // and name features are empty or equal to the chosen account. Example: a
                        // document tagged Shoper is skipped for a Baselinker account, while an
                        // untagged document is sent.
                        DokumentHandlowy[] dokumenty = (Dokumenty ?? new DokumentHandlowy[0]).Where(d => 
                        (string.IsNullOrEmpty(d.Features.GetString(dokFeatureAccountType)) || d.Features.GetString(dokFeatureAccountType) == configAccount.Type.ToString())
                        &&
                        (string.IsNullOrEmpty(d.Features.GetString(dokFeatureAccountName)) || d.Features.GetString(dokFeatureAccountName) == configAccount.Name))
                            .ToArray();

                        // IsCheckIloscDostepna is passed through with the status ID from the
                        // dialog.
                        return SyncDokHandlowe.ChangeOrdersStatus(Session, configAccount, dokumenty, args.SetStatusId, args.IsCheckIloscDostepna);
                    }
                });
                // The context receives ZoConfigAccounts, so every order-syncing account can be
                // picked here.
                var context = Context.Empty.Clone(Session);
                context.Set(ZoConfigAccounts);
                qci.Context = context;
                qci.Caption = "Synchronizacja e-commerce...";
                return qci;
            }
            catch (Exception ex)
            {
                ToolsModel.SaveTellatroError(ex);
                return ToolsModel.GetMbox("Błąd", ex.Message, MessageBoxInformationType.Error);
            }
        }

        /// <summary>
        /// Same shape as the status dialog, but limited to Baselinker accounts and driven by three
        /// free-text fields.
        /// </summary>
        private object getExportOrdersExtraFieldsQci()
        {
            try
            {
                var qci = QueryContextInformation.Create<ChooseConfigAccountExportOrdersExtraFieldsParams>(args =>
                {
                    if (args.AccountName == "Wszystkie")
                    {
                        return ToolsModel.GetMbox("Synchronizacja e-commerce...", "Wybranie konta z listy jest wymagane.", MessageBoxInformationType.Error);
                    }
                    else if (string.IsNullOrEmpty(args.ExtraField1) && string.IsNullOrEmpty(args.ExtraField2) && string.IsNullOrEmpty(args.AdminComments))
                    {
                        return ToolsModel.GetMbox("Synchronizacja e-commerce...", "Należy wprowadzić wartość w przynajmniej jedno pole.", MessageBoxInformationType.Error);
                    }
                    else
                    {
                        // The account is looked up only among Baselinker order-syncing accounts,
                        // matching the list given to the dialog.
                        var configAccount = ZoBaselinkerConfigAccounts.Where(ca => ca.Name == args.AccountName).FirstOrDefault();

                        string dokFeatureAccountType = TellatroConfig.GetDokFeatureAccountType(Session);
                        string dokFeatureAccountName = TellatroConfig.GetDokFeatureAccountName(Session);
                        // Uses the same account-feature filter as the status change, so documents
                        // tagged for another account are left out.
                        DokumentHandlowy[] dokumenty = (Dokumenty ?? new DokumentHandlowy[0]).Where(d =>
                        (string.IsNullOrEmpty(d.Features.GetString(dokFeatureAccountType)) || d.Features.GetString(dokFeatureAccountType) == configAccount.Type.ToString())
                        &&
                        (string.IsNullOrEmpty(d.Features.GetString(dokFeatureAccountName)) || d.Features.GetString(dokFeatureAccountName) == configAccount.Name))
                            .ToArray();

                        // Unlike the other sync calls, this one receives no Session, only the
                        // account, the filtered documents and the field values.
                        return SyncDokHandlowe.ExportOrdersExtraFields(configAccount, dokumenty, args.ExtraField1, args.ExtraField2, args.AdminComments);
                    }
                });
                // The dialog context receives only Baselinker order-syncing accounts.
                var context = Context.Empty.Clone(Session);
                context.Set(ZoBaselinkerConfigAccounts);
                qci.Context = context;
                qci.Caption = "Synchronizacja e-commerce...";
                return qci;
            }
            catch (Exception ex)
            {
                ToolsModel.SaveTellatroError(ex);
                return ToolsModel.GetMbox("Błąd", ex.Message, MessageBoxInformationType.Error);
            }
        }
    }
}
