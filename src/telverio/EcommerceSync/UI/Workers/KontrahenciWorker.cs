/*
 * Adds an action to the Kontrahenci list that exports individual price lists for the selected
 * contractors to e-commerce accounts. The constructor reads active accounts from the XML
 * configuration and runs the licence check against them. The action keeps only PridarexB2B
 * accounts with product and price export enabled. With one such account it asks for confirmation,
 * and with several it opens a dialog to pick one account or "Wszystkie". Every path ends in
 * SyncKontrahenci.Export, and errors are logged through ToolsModel.SaveTellatroError and shown in
 * a message box.
 */
using telverio.EcommerceSync.UI._licence;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Tools;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.CRM;
using System;
using System.Collections.Generic;
using System.Linq;

[assembly: Worker(typeof(telverio.EcommerceSync.UI.Workers.KontrahenciWorker), typeof(Kontrahenci))]
namespace telverio.EcommerceSync.UI.Workers
{
    public class KontrahenciWorker : ContextBase
    {
        public KontrahenciWorker(Context cx) : base(cx)
        {
            // A separate session is used only to read the configuration and is disposed before the
            // licence check runs.
            using (Session session = base.Session.Login.CreateSession(true, false))
            {
                ConfigAccounts = ConfigAccount.GetFromXmlFile(session).Where(ca => ca.IsActive).ToList();
            }
            
            LicenceChecker.CheckByAccountTypes(cx, this.ConfigAccounts);
        }

        [Context]
        public Kontrahent[] Kontrahenci { get; set; }

        /// <summary>
        /// Set once in the constructor and holds active accounts only; B2BExportCenaConfigAccounts
        /// filters it again on every read.
        /// </summary>
        private List<ConfigAccount> ConfigAccounts { get; set; }

        /// <summary>
        /// An account qualifies only when it is of type PridarexB2B and has both product export and
        /// price export switched on.
        /// </summary>
        private List<ConfigAccount> B2BExportCenaConfigAccounts => ConfigAccounts.Where(ca => ca.Type == EcommerceType.PridarexB2B && ca.TowaryCzySyncExport && ca.TowaryCzySyncExportCena).ToList();

        [Action("e-commerce/Eksportuj cenniki indywidualne", Mode = ActionMode.SingleSession | ActionMode.Progress | ActionMode.Silent, Icon = ActionIcon.EDIT, Priority = 90000)]
        public object ExportCennikiIndywidualne()
        {
            return getExportCennikiIndywidualneQci(B2BExportCenaConfigAccounts);
        }

        /// <summary>
        /// The action is hidden when no account qualifies, so the single-account branch below
        /// expects at least one account.
        /// </summary>
        public bool IsVisibleExportCennikiIndywidualne()
        {
            return B2BExportCenaConfigAccounts.Count > 0;
        }

        private object getExportCennikiIndywidualneQci(List<ConfigAccount> configAccounts)
        {
            try
            {
                if (configAccounts.Count > 1)
                {
                    var qci = QueryContextInformation.Create<ChooseConfigAccountParams>(args =>
                    {
                        // For "Wszystkie", each account is exported in its own new session, and
                        // the result texts are joined with line breaks into one information box.
                        if (args.AccountName == "Wszystkie")
                        {
                            var text = "";

                            foreach (var configAccount in configAccounts)
                            {
                                using (Session exportSession = base.Session.Login.CreateSession(true, false))
                                {
                                    text = text + SyncKontrahenci.Export(Kontrahenci, exportSession, configAccount).Text + "\r\n";
                                }
                            }

                            return ToolsModel.GetMbox($"Synchronizacja e-commerce...", text, MessageBoxInformationType.Information);
                        }

                        // For a named account, the export runs in the current session, and its
                        // result is returned directly as the dialog's answer.
                        var activeConfigAccount = configAccounts.Where(ca => ca.Name == args.AccountName).FirstOrDefault();

                        return SyncKontrahenci.Export(Kontrahenci, base.Session, activeConfigAccount);
                    });

                    // The dialog context is cloned from an empty context on the current session
                    // and carries the filtered account list.
                    var cx = Context.Empty.Clone(base.Session);
                    cx.Set(configAccounts);
                    qci.Context = cx;
                    qci.Caption = $"Synchronizacja e-commerce...";
                    return qci;
                }
                else
                {
                    // With one account, the user confirms in a Yes/No box before the export
                    // starts.
                    var configAccount = configAccounts.FirstOrDefault();

                    return new MessageBoxInformation($@"Synchronizacja e-commerce...")
                    {
                        Text = $@"Czy na pewno chcesz dokonać eksportu cenników indywidualnych do platformy e-commerce ({configAccount.Name}) na podstawie zaznaczonych kontrahentów z telverio?",
                        YesHandler = () =>
                        {
                            // The handler runs after this method has returned, outside the outer
                            // try, so it needs its own logging and error box.
                            try
                            {
                                return SyncKontrahenci.Export(Kontrahenci, base.Session, configAccount);
                            }
                            catch (Exception ex)
                            {
                                ToolsModel.SaveTellatroError(ex);

                                return ToolsModel.GetMbox($"Synchronizacja e-commerce...", ex.Message, MessageBoxInformationType.Error);
                            }
                        },
                        Type = MessageBoxInformationType.Question
                    };
                }
            }
            catch (Exception ex)
            {
                // Catches failures while the dialog or question box is being built, not failures
                // during the export.
                ToolsModel.SaveTellatroError(ex);

                return ToolsModel.GetMbox($"Błąd", ex.Message, MessageBoxInformationType.Error);
            }
        }
    }
}
