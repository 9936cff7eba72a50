/*
 * Adds an "e-commerce" menu of actions to the goods (Towar) list. From it a user can flag, export,
 * import, deactivate and clear e-commerce identifiers for the selected goods, across the active
 * shop accounts read from the XML configuration. The constructor loads those accounts once and
 * checks the licence, and the filtered account properties built on that list decide which actions
 * are visible and which accounts each action offers. Most actions share one shape: with more than
 * one matching account they return a parameter form where the user picks one account or
 * "Wszystkie", otherwise a warning box whose Yes handler acts on the single account. Feature edits
 * reload each good by ID in a new session and save it there, while export, import and deactivation
 * hand the work to SyncTowary.
 */
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Business.UI;
using Soneta.Commands;
using Soneta.Core;
using Soneta.Towary;
using Soneta.Types;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tellatro.Sync;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Tools;
using Soneta.Handel;
using System;
using System.Collections.Generic;
using System.Linq;

[assembly: Worker(typeof(telverio.EcommerceSync.UI.Workers.TowaryWorker), typeof(Towary))]
namespace telverio.EcommerceSync.UI.Workers
{
    /// <summary>
    /// Worker bound to the goods list; each Action method is paired with an IsVisible method of the
    /// same name that returns true only when the accounts or settings the action needs are present.
    /// </summary>
    public class TowaryWorker : ContextBase
    {
        public TowaryWorker(Context cx) : base(cx)
        {
            // The account list is read in a short-lived session of its own that is disposed
            // straight after, so ConfigAccounts is a snapshot taken when the worker is created;
            // inactive accounts are dropped here and never reach any later filter.
            using (Session session = base.Session.Login.CreateSession(true, false))
            {
                ConfigAccounts = ConfigAccount.GetFromXmlFile(session).Where(ca => ca.IsActive).ToList();
            }

            // The licence check runs against the already filtered active accounts, after the
            // reading session has been closed.
            _licence.LicenceChecker.CheckByAccountTypes(cx, ConfigAccounts);
        }

        /// <summary>
        /// Goods selected in the list, supplied through the context; every feature-editing method
        /// below iterates over all of them.
        /// </summary>
        [Context]
        public Towar[] Towary { get; set; }

        /// <summary>
        /// Active accounts only. Every property below filters this list again on each read and
        /// returns a new list, so each Count check in an IsVisible method repeats the filtering.
        /// </summary>
        private List<ConfigAccount> ConfigAccounts { get; set; }

        /// <summary>
        /// Accounts with goods export enabled; base list for the flag actions and for every
        /// export-type filter below.
        /// </summary>
        private List<ConfigAccount> ExportConfigAccounts
        {
            get
            {
                return ConfigAccounts
                    .Where(ca => ca.TowaryCzySyncExport)
                    .ToList();
            }
        }

        /// <summary>
        /// Accounts with goods import enabled; used by the import action and its visibility check.
        /// </summary>
        private List<ConfigAccount> ImportConfigAccounts
        {
            get
            {
                return ConfigAccounts
                    .Where(ca => ca.TowaryCzySyncImport)
                    .ToList();
            }
        }

        /// <summary>
        /// Shoper accounts regardless of their export or import flags; only the deactivation action
        /// uses them.
        /// </summary>
        private List<ConfigAccount> ShoperConfigAccounts
        {
            get
            {
                return ConfigAccounts
                    .Where(ca => ca.Type == EcommerceType.Shoper)
                    .ToList();
            }
        }

        /// <summary>
        /// Export accounts other than Baselinker; the AKTYWNY flag actions use it only for
        /// visibility, while setFeatureOrShowParams itself works over ExportConfigAccounts.
        /// </summary>
        private List<ConfigAccount> ExportNotBaselinkerConfigAccounts
        {
            get
            {
                return ExportConfigAccounts
                    .Where(ca => ca.Type != EcommerceType.Baselinker)
                    .ToList();
            }
        }

        /// <summary>
        /// Quantity export: a Baselinker account takes part only when BaselinkerIsProductNewApi is
        /// set. For example a Shoper account with quantity export on is included, while a
        /// Baselinker account with quantity export on but that flag off is left out.
        /// </summary>
        private List<ConfigAccount> ExportIloscConfigAccounts
        {
            get
            {
                return ExportConfigAccounts
                    .Where(ca => ca.TowaryCzySyncExportIlosc && (ca.Type != EcommerceType.Baselinker || ca.BaselinkerIsProductNewApi))
                    .ToList();
            }
        }

        /// <summary>
        /// Same Baselinker rule as for quantities, and Magento accounts are always left out of
        /// price export even when the price flag is set.
        /// </summary>
        private List<ConfigAccount> ExportCenaConfigAccounts
        {
            get
            {
                return ExportConfigAccounts
                    .Where(ca => ca.TowaryCzySyncExportCena && ca.Type != EcommerceType.Magento && (ca.Type != EcommerceType.Baselinker || ca.BaselinkerIsProductNewApi))
                    .ToList();
            }
        }

        /// <summary>
        /// Accounts with photo export enabled, with no restriction by platform type.
        /// </summary>
        private List<ConfigAccount> ExportZdjeciaConfigAccounts
        {
            get
            {
                return ExportConfigAccounts
                    .Where(ca => ca.TowaryCzySyncExportZdjecia)
                    .ToList();
            }
        }

        /// <summary>
        /// The path puts the item under "e-commerce"; Priority values from 90000 upward order the
        /// items in that menu.
        /// </summary>
        [Action("e-commerce/Zaznacz e-SKLEP", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90000)]
        public object SetSynchrWarKonFeature()
        {
            // true turns the e-SKLEP flag on for the selected goods, using each account's own
            // feature name.
            return setFeatureOrShowParams(TowaryWorkerSetFeature.SynchrWarKon, true, "Zaznacz e-SKLEP");
        }

        public bool IsVisibleSetSynchrWarKonFeature()
        {
            return ExportConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Zaznacz AKTYWNY na e-sklep", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90010)]
        public object SetIsActiveFeature()
        {
            return setFeatureOrShowParams(TowaryWorkerSetFeature.IsActive, true, "Zaznacz AKTYWNY na e-sklep");
        }

        /// <summary>
        /// Visible only with a non-Baselinker export account, although the flag is then written for
        /// every export account chosen.
        /// </summary>
        public bool IsVisibleSetIsActiveFeature()
        {
            return ExportNotBaselinkerConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Zaznacz DO EKSPORTU", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90020)]
        public object SetSynchrWarDostFeature()
        {
            return setFeatureOrShowParams(TowaryWorkerSetFeature.SynchrWarDost, true, "Zaznacz DO EKSPORTU");
        }

        public bool IsVisibleSetSynchrWarDostFeature()
        {
            return ExportConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Odznacz e-SKLEP", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90030)]
        public object UnsetSynchrWarKonFeature()
        {
            // Passing false clears the flag; unlike setting DO EKSPORTU, clearing is applied to
            // every selected good with no e-SKLEP precondition.
            return setFeatureOrShowParams(TowaryWorkerSetFeature.SynchrWarKon, false, "Odznacz e-SKLEP");
        }

        public bool IsVisibleUnsetSynchrWarKonFeature()
        {
            return ExportConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Odznacz AKTYWNY na e-sklep", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90040)]
        public object UnsetIsActiveFeature()
        {
            return setFeatureOrShowParams(TowaryWorkerSetFeature.IsActive, false, "Odznacz AKTYWNY na e-sklep");
        }


        public bool IsVisibleUnsetIsActiveFeature()
        {
            return ExportNotBaselinkerConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Odznacz DO EKSPORTU", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90050)]
        public object UnsetSynchrWarDostFeature()
        {
            return setFeatureOrShowParams(TowaryWorkerSetFeature.SynchrWarDost, false, "Odznacz DO EKSPORTU");
        }

        public bool IsVisibleUnsetSynchrWarDostFeature()
        {
            return ExportConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Eksportuj towary", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90060)]
        public object ExportTowary()
        {
            // Full export goes to any export account, with none of the per-type restrictions used
            // by the quantity, price and photo actions.
            return getExportTowaryQci(ExportMode.Towary, ExportConfigAccounts);
        }

        public bool IsVisibleExportTowary()
        {
            return ExportConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Eksportuj tylko ilości (zaznaczone)", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90063)]
        public object ExportTowaryIlościZaznaczone()
        {
            // The "zaznaczone" variant leaves withoutExportFeatureCheck false, so the
            // export-feature check stays in force for the goods sent.
            return getExportTowaryQci(ExportMode.Ilosci, ExportIloscConfigAccounts);
        }

        public bool IsVisibleExportTowaryIlościZaznaczone()
        {
            return ExportIloscConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Eksportuj tylko ilości (wszystkie)", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, CommandShortcut = CommandShortcut.CtrlShiftS, Priority = 90064)]
        public object ExportTowaryIlościWszystkie()
        {
            // The "wszystkie" variant passes true so the export-feature check is skipped; this
            // item is also bound to Ctrl+Shift+S.
            return getExportTowaryQci(ExportMode.Ilosci, ExportIloscConfigAccounts, true);
        }

        public bool IsVisibleExportTowaryIlościWszystkie()
        {
            return ExportIloscConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Eksportuj tylko ceny (zaznaczone)", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90065)]
        public object ExportTowaryCenyZaznaczone()
        {
            return getExportTowaryQci(ExportMode.Ceny, ExportCenaConfigAccounts);
        }

        public bool IsVisibleExportTowaryCenyZaznaczone()
        {
            return ExportCenaConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Eksportuj tylko ceny (wszystkie)", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, CommandShortcut = CommandShortcut.CtrlShiftC, Priority = 90066)]
        public object ExportTowaryCenyWszystkie()
        {
            // Price export without the export-feature check, bound to Ctrl+Shift+C.
            return getExportTowaryQci(ExportMode.Ceny, ExportCenaConfigAccounts, true);
        }

        public bool IsVisibleExportTowaryCenyWszystkie()
        {
            return ExportCenaConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Eksportuj tylko zdjęcia", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90070)]
        public object ExportTowaryZdjecia()
        {
            return getExportTowaryQci(ExportMode.Zdjecia, ExportZdjeciaConfigAccounts);
        }

        public bool IsVisibleExportTowaryZdjecia()
        {
            return ExportZdjeciaConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Importuj", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90080)]
        public object Import()
        {
            // Import always goes through a parameter form, even with a single account.
            return getImportTowaryQci();
        }

        public bool IsVisibleImport()
        {
            return ImportConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Dezaktywuj w ecommerce niepowiązane produkty", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90090)]
        public object DeactivateNotConnectedProducts()
        {
            return getDeactivateNotConnectedProductsQci();
        }

        public bool IsVisibleDeactivateNotConnectedProducts()
        {
            // Shown only to the service operator and only when at least one Shoper account exists.
            return TellatroConfig.IsServiceOperator(base.Session) && ShoperConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Wyczyść ID produktu i wariantu", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90100)]
        public object ClearIdFeatures()
        {
            return clearIdFeaturesOrShowParams();
        }

        public bool IsVisibleClearIdFeatures()
        {
            // Shown only to the service operator when any active account exists.
            return TellatroConfig.IsServiceOperator(base.Session) && ConfigAccounts.Count > 0;
        }

        [Action("e-commerce/Utwórz wariant produktu", Mode = ActionMode.ReadOnlySession | ActionMode.Progress, Icon = ActionIcon.CurrencyStore, Priority = 90110)]
        public object CreateVariant()
        {
            // Only the first selected good is used; with nothing selected, null is passed on.
            return SyncTowaryWarianty.CreateTowarWariantowy(Towary.FirstOrDefault(), ConfigAccounts);
        }


        public bool IsVisibleCreateVariant()
        {
            // Visibility depends only on the variant setting, not on any account.
            return TellatroConfig.GetWariantEnable(base.Session);
        }

        /// <summary>
        /// Sets or clears one of three bool features on the selected goods: caption titles the form
        /// or box, featureType chooses the feature, and flag is the value written.
        /// </summary>
        private object setFeatureOrShowParams(TowaryWorkerSetFeature featureType, bool flag, string caption)
        {
            try
            {
                // With more than one export account a form is returned instead of acting at once;
                // the delegate runs only after the user submits it.
                if (ExportConfigAccounts.Count > 1)
                {
                    var qci = QueryContextInformation.Create<ChooseConfigAccountParams>(delegate (ChooseConfigAccountParams args)
                    {
                        // "Wszystkie" applies the flag to each export account in turn, each with
                        // its own feature name taken from getFeatureName.
                        if (args.AccountName == "Wszystkie")
                        {
                            foreach (ConfigAccount ca in ExportConfigAccounts)
                            {
                                setBoolFeature(ca, getFeatureName(ca, featureType), flag);
                            }
                        }
                        else
                        {
                            // The lookup by Name takes the first match, so two accounts sharing a
                            // name both resolve to the first one.
                            ConfigAccount configAccount = ExportConfigAccounts
                                .Where(ca => ca.Name == args.AccountName)
                                .FirstOrDefault();
                            setBoolFeature(configAccount, getFeatureName(configAccount, featureType), flag);
                        }

                        return ToolsModel.GetMbox("Sukces", "Wartość cechy została zmieniona.", MessageBoxInformationType.Information);
                    });
                    // The form gets a context holding the export account list, built on a clone of
                    // the empty context for this session.
                    qci.Context = Context.Empty.Clone(base.Session).Set(ExportConfigAccounts);
                    qci.Caption = caption;
                    return qci;
                }

                // Single-account case: the action is visible only when ExportConfigAccounts is
                // non-empty, so here it holds exactly one account.
                MessageBoxInformation mbox = new MessageBoxInformation(caption)
                {
                    Text = $"Czy na pewno chcesz zmienić flagę dla zaznaczonych towarów?",
                    YesHandler = delegate ()
                    {
                        // YesHandler runs after this method has returned and outside the outer
                        // try, so it needs its own catch to log the error and show it.
                        try
                        {
                            ConfigAccount ca = ExportConfigAccounts.FirstOrDefault();
                            setBoolFeature(ca, getFeatureName(ca, featureType), flag);

                            return ToolsModel.GetMbox("Sukces", "Wartość cechy została zmieniona.", MessageBoxInformationType.Information);
                        }
                        catch (Exception ex)
                        {
                            ToolsModel.SaveTellatroError(ex);
                            return ToolsModel.GetMbox("Synchronizacja e-commerce...", ex.Message, MessageBoxInformationType.Error);
                        }
                    }
                };
                mbox.Type = MessageBoxInformationType.Warning;

                return mbox;
            }
            catch (Exception ex)
            {
                // Catches errors raised while the form or box is being built, logs them and
                // returns an error box rather than letting them reach the UI.
                ToolsModel.SaveTellatroError(ex);
                return ToolsModel.GetMbox("Błąd", ex.Message, MessageBoxInformationType.Error);
            }
        }


        /// <summary>
        /// Maps the chosen flag to the feature name configured on the account; any other enum value
        /// yields an empty name.
        /// </summary>
        private string getFeatureName(ConfigAccount configAccount, TowaryWorkerSetFeature featureType)
        {
            switch (featureType)
            {
                case TowaryWorkerSetFeature.SynchrWarKon:
                    return configAccount.TowaryFeatureSynchrWarKon;

                case TowaryWorkerSetFeature.SynchrWarDost:
                    return configAccount.TowaryFeatureSynchrWarDost;

                case TowaryWorkerSetFeature.IsActive:
                    return configAccount.TowaryFeatureIsActive;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Writes flag into the named bool feature of every selected good inside one editable
        /// session: each good is edited in its own transaction and the session is saved once after
        /// the loop.
        /// </summary>
        public void setBoolFeature(ConfigAccount configAccount, string featureName, bool flag)
        {
            using (Session newSession = base.Context.Login.CreateSession(false, false))
            {
                HandelModule inst = HandelModule.GetInstance(newSession);

                foreach (Towar towar in this.Towary)
                {
                    using (ITransaction t = newSession.Logout(true))
                    {
                        // Reloads the good by ID within newSession so the change is made on that
                        // session's copy, not on the object from the action's read-only session.
                        Towar editableTowar = inst.Towary.Towary[towar.ID];

                        // Setting DO EKSPORTU requires e-SKLEP: a good whose e-SKLEP feature is
                        // false is skipped and its transaction ends without Commit. For example,
                        // with three goods selected and two marked e-SKLEP, setting DO EKSPORTU
                        // changes two of them, while clearing it changes all three.
                        if(flag && featureName == configAccount.TowaryFeatureSynchrWarDost && !editableTowar.Features.GetBool(configAccount.TowaryFeatureSynchrWarKon))
                        {
                            continue;
                        }

                        editableTowar.Features[featureName] = flag;

                        // Commit is reached only for goods that were actually changed.
                        t.Commit();
                    }
                }
                // A single Save covers all goods; an exception inside the loop leaves this line
                // unreached.
                newSession.Save();
            }
        }

        /// <summary>
        /// Builds the export form or confirmation: exportMode selects what SyncTowary.Export sends,
        /// configAccounts are the accounts offered, and withoutExportFeatureCheck is passed through
        /// unchanged.
        /// </summary>
        private object getExportTowaryQci(ExportMode exportMode, List<ConfigAccount> configAccounts, bool withoutExportFeatureCheck = false)
        {
            try
            {
                // logsDir is null when logging is disabled, and the same value goes to every
                // SyncTowary call below.
                string logsDir = TellatroConfig.GetLogiEnable(base.Session) ? TellatroConfig.GetLogiDirPath(base.Session) : null;

                if (configAccounts.Count > 1)
                {
                    var qci = QueryContextInformation.Create<ChooseConfigAccountParams>(delegate (ChooseConfigAccountParams args)
                    {
                        if (args.AccountName == "Wszystkie")
                        {
                            string mess = "";
                            // Under "Wszystkie" each account is exported in its own new session,
                            // disposed after the call, and the result texts are joined into one
                            // box; for example two accounts give "textA\r\ntextB\r\n".
                            foreach (ConfigAccount ca in configAccounts)
                            {
                                using (Session newSession = base.Session.Login.CreateSession(true, false))
                                {
                                    mess += SyncTowary.Export(newSession, ca, exportMode, withoutExportFeatureCheck, logsDir).Text + "\r\n";
                                }
                            }

                            return ToolsModel.GetMbox("Synchronizacja e-commerce...", mess, MessageBoxInformationType.Information);
                        }

                        ConfigAccount configAccount = configAccounts
                            .Where(ca => ca.Name == args.AccountName)
                            .FirstOrDefault();

                        // A single chosen account runs in the worker's own session, and its result
                        // object is returned directly instead of being wrapped in a summary box.
                        return SyncTowary.Export(base.Session, configAccount, exportMode, withoutExportFeatureCheck, logsDir);
                    });
                    qci.Context = Context.Empty.Clone(base.Session).Set(configAccounts);
                    qci.Caption = "Synchronizacja e-commerce...";
                    return qci;
                }

                // Visibility checks keep the list non-empty, so config is the one account here;
                // its Name is used in the question below.
                ConfigAccount config = configAccounts.FirstOrDefault();

                // The question names the account and says "wszystkich" or "zaznaczonych" according
                // to withoutExportFeatureCheck.
                MessageBoxInformation mbox = new MessageBoxInformation("Synchronizacja e-commerce...")
                {
                    Text = $"Czy na pewno chcesz dokonać eksportu do platformy e-commerce ({config.Name}) {(withoutExportFeatureCheck ? "wszystkich" : "zaznaczonych")} towarów z telverio?",
                    YesHandler = delegate ()
                    {
                        try
                        {
                            return SyncTowary.Export(base.Session, config, exportMode, withoutExportFeatureCheck, logsDir);
                        }
                        catch (Exception ex)
                        {
                            ToolsModel.SaveTellatroError(ex);
                            return ToolsModel.GetMbox("Synchronizacja e-commerce...", ex.Message, MessageBoxInformationType.Error);
                        }
                    }
                };
                mbox.Type = MessageBoxInformationType.Warning;

                return mbox;
            }
            catch (Exception ex)
            {
                ToolsModel.SaveTellatroError(ex);
                return ToolsModel.GetMbox("Błąd", ex.Message, MessageBoxInformationType.Error);
            }
        }

        /// <summary>
        /// Import always returns the form, because the import type, product ID and insert mode come
        /// from ChooseConfigAccountImportParams.
        /// </summary>
        private object getImportTowaryQci()
        {
            try
            {
                string logsDir = TellatroConfig.GetLogiEnable(base.Session) ? TellatroConfig.GetLogiDirPath(base.Session) : null;

                var qci = QueryContextInformation.Create<ChooseConfigAccountImportParams>(delegate (ChooseConfigAccountImportParams args)
                {
                    if (args.AccountName == "Wszystkie")
                    {
                        string mess = "";
                        foreach (ConfigAccount ca in ImportConfigAccounts)
                        {
                            // Each account is validated just before its import. The first failing
                            // account ends the run with a warning, accounts before it are already
                            // imported, and their collected texts are not shown. For example, with
                            // OnlyActive chosen, a Shoper account listed before a Baselinker one
                            // is imported, then the Baselinker account stops the loop.
                            string validationMess = validateParams(ca, args);
                            if (!string.IsNullOrEmpty(validationMess))
                            {
                                return ToolsModel.GetMbox("Synchronizacja e-commerce...", validationMess, MessageBoxInformationType.Warning);
                            }

                            using (Session newSession = base.Session.Login.CreateSession(true, false))
                            {
                                // The current selection Towary is passed to every import call.
                                mess += SyncTowary.Import(newSession, ca, args.ImportType, args.ProductId, args.InsertModeByImportType, logsDir, Towary).Text + "\r\n";
                            }
                        }

                        return ToolsModel.GetMbox("Synchronizacja e-commerce...", mess, MessageBoxInformationType.Information);
                    }

                    ConfigAccount configAccount = ImportConfigAccounts
                        .Where(ca => ca.Name == args.AccountName)
                        .FirstOrDefault();

                    // The chosen account is validated before anything is imported.
                    string validationResult = validateParams(configAccount, args);
                    if (!string.IsNullOrEmpty(validationResult))
                    {
                        return ToolsModel.GetMbox("Synchronizacja e-commerce...", validationResult, MessageBoxInformationType.Warning);
                    }

                    return SyncTowary.Import(base.Session, configAccount, args.ImportType, args.ProductId, args.InsertModeByImportType, logsDir, Towary);
                });
                qci.Context = Context.Empty.Clone(base.Session).Set(ImportConfigAccounts);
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
        /// Returns a warning text for a parameter combination that cannot run on the account, or
        /// null when the import may go ahead; callers test it with IsNullOrEmpty.
        /// </summary>
        private string validateParams(ConfigAccount configAccount, ChooseConfigAccountImportParams args)
        {
            // Baselinker products have no activity flag, so the OnlyActive mode is rejected for
            // them.
            if (args.ImportType == ImportType.OnlyActive && configAccount.Type == EcommerceType.Baselinker)
            {
                return "Towary w platformie Baselinker nie posiadają flagi aktywności. Należy wybrać inny tryb importu.";
            }

            // Single-product mode needs a non-empty ProductId.
            if (args.ImportType == ImportType.One && string.IsNullOrEmpty(args.ProductId))
            {
                return "Dla pojedynczego trybu importu pole z ID produktu jest wymagane.";
            }

            return null;
        }

        /// <summary>
        /// Same form-or-confirmation shape as setFeatureOrShowParams, but it works over all active
        /// accounts rather than only export ones.
        /// </summary>
        private object clearIdFeaturesOrShowParams()
        {
            try
            {
                if (ConfigAccounts.Count > 1)
                {
                    var qci = QueryContextInformation.Create<ChooseConfigAccountParams>(delegate (ChooseConfigAccountParams args)
                    {
                        if (args.AccountName == "Wszystkie")
                        {
                            foreach (ConfigAccount ca in ConfigAccounts)
                            {
                                clearIdFeatures(ca);
                            }
                        }
                        else
                        {
                            ConfigAccount configAccount = ConfigAccounts
                                .Where(ca => ca.Name == args.AccountName)
                                .FirstOrDefault();
                            clearIdFeatures(configAccount);
                        }

                        return ToolsModel.GetMbox("Sukces", "Wartości cech zostały wyczyszczone.", MessageBoxInformationType.Information);
                    });
                    qci.Context = Context.Empty.Clone(base.Session).Set(ConfigAccounts);
                    qci.Caption = "Wyczyść ID produktu i wariantu";
                    return qci;
                }

                MessageBoxInformation mbox = new MessageBoxInformation("Wyczyść ID produktu i wariantu")
                {
                    Text = $"Czy na pewno chcesz wyczyścić ID produktu i wariantu dla zaznaczonych towarów?",
                    YesHandler = delegate ()
                    {
                        try
                        {
                            // Visibility needs at least one account, so FirstOrDefault yields the
                            // only one here.
                            clearIdFeatures(ConfigAccounts.FirstOrDefault());

                            return ToolsModel.GetMbox("Sukces", "Wartości cech zostały wyczyszczone.", MessageBoxInformationType.Information);
                        }
                        catch (Exception ex)
                        {
                            ToolsModel.SaveTellatroError(ex);
                            return ToolsModel.GetMbox("Synchronizacja e-commerce...", ex.Message, MessageBoxInformationType.Error);
                        }
                    }
                };
                mbox.Type = MessageBoxInformationType.Warning;

                return mbox;
            }
            catch (Exception ex)
            {
                ToolsModel.SaveTellatroError(ex);
                return ToolsModel.GetMbox("Błąd", ex.Message, MessageBoxInformationType.Error);
            }
        }

        /// <summary>
        /// Clears the stored product, variant and photo IDs of the account on every selected good.
        /// Unlike setBoolFeature it opens and saves a new session for each good, so if a later good
        /// fails, the earlier ones stay cleared.
        /// </summary>
        public void clearIdFeatures(ConfigAccount configAccount)
        {
            foreach (Towar towar in this.Towary)
            {
                using (Session newSession = base.Context.Login.CreateSession(false, false))
                {
                    HandelModule inst = HandelModule.GetInstance(newSession);

                    using (ITransaction t = newSession.Logout(true))
                    {
                        // The good is reloaded by ID so it can be edited in this session.
                        Towar editableTowar = inst.Towary.Towary[towar.ID];
                        // The product ID feature is always blanked.
                        editableTowar.Features[configAccount.TowaryFeatureId] = string.Empty;

                        // The variant ID is blanked only when the account configures a variant ID
                        // feature.
                        if (!string.IsNullOrEmpty(configAccount.WariantyFeatureId))
                        {
                            editableTowar.Features[configAccount.WariantyFeatureId] = string.Empty;
                        }

                        // In Base64 photo mode the photo ID feature is cleared on each attachment
                        // that TowaryTools selects by the configured name prefix; goods with no
                        // attachments are skipped.
                        if(configAccount.TowaryPhotosMode == TowaryPhotosMode.Base64 && !string.IsNullOrEmpty(configAccount.TowaryPhotosFeatureId))
                        {
                            if(editableTowar.Attachments.Count > 0)
                            {
                                Attachment[] attachments = TowaryTools.GetZdjeciaAttachments(editableTowar, configAccount.TowaryPhotosBasePrefixName);

                                foreach (Attachment attachment in attachments)
                                {
                                    attachment.Features[configAccount.TowaryPhotosFeatureId] = string.Empty;
                                }
                            }
                        }
                        else if(configAccount.TowaryPhotosMode == TowaryPhotosMode.Url && !string.IsNullOrEmpty(configAccount.TowaryFeaturePhotosUrls) && !string.IsNullOrEmpty(editableTowar.Features.GetString(configAccount.TowaryFeaturePhotosUrls)))
                        {
                            // In URL mode, reached only when the good's URL feature holds text,
                            // the URL list is read back and, if non-empty, written again through
                            // SaveToXmlFile with false as its last argument.
                            List<ZdjeciaTowaruUrl> zdjeciaTowaruUrls = ZdjeciaTowaruUrl.GetFromXmlFile(editableTowar, configAccount);
                            if(zdjeciaTowaruUrls.Count > 0)
                            {
                                ZdjeciaTowaruUrl.SaveToXmlFile(editableTowar, configAccount, zdjeciaTowaruUrls, false);
                            }

                        }

                        // Commits this good's edits before the session is saved.
                        t.Commit();
                    }

                    newSession.Save();
                }
            }
        }

        /// <summary>
        /// Deactivation works on Shoper accounts only and follows the same form-or-confirmation
        /// shape as export.
        /// </summary>
        private object getDeactivateNotConnectedProductsQci()
        {
            try
            {
                string logsDir = TellatroConfig.GetLogiEnable(base.Session) ? TellatroConfig.GetLogiDirPath(base.Session) : null;

                if (ShoperConfigAccounts.Count > 1)
                {
                    var qci = QueryContextInformation.Create<ChooseConfigAccountParams>(delegate (ChooseConfigAccountParams args)
                    {
                        if (args.AccountName == "Wszystkie")
                        {
                            string mess = "";
                            foreach (ConfigAccount ca in ShoperConfigAccounts)
                            {
                                using (Session newSession = base.Session.Login.CreateSession(true, false))
                                {
                                    // Each account is processed in its own new session under
                                    // "Wszystkie", with the result texts joined into one summary
                                    // box.
                                    mess += SyncTowary.Deactivate(newSession, ca, logsDir).Text + "\r\n";
                                }
                            }

                            return ToolsModel.GetMbox("Synchronizacja e-commerce...", mess, MessageBoxInformationType.Information);
                        }

                        ConfigAccount configAccount = ShoperConfigAccounts
                            .Where(ca => ca.Name == args.AccountName)
                            .FirstOrDefault();

                        // A single chosen account runs in the worker's own session, and its result
                        // is returned directly.
                        return SyncTowary.Deactivate(base.Session, configAccount, logsDir);
                    });
                    qci.Context = Context.Empty.Clone(base.Session).Set(ShoperConfigAccounts);
                    qci.Caption = "Synchronizacja e-commerce...";
                    return qci;
                }

                MessageBoxInformation mbox = new MessageBoxInformation("Synchronizacja e-commerce...")
                {
                    Text = $"Czy na pewno chcesz dezaktywować produkty w e-commerce, które nie mają powiązania z żadnym z towarów w telverio?",
                    YesHandler = delegate ()
                    {
                        try
                        {
                            // Visibility requires a Shoper account, so FirstOrDefault yields the
                            // only one in this branch.
                            return SyncTowary.Deactivate(base.Session, ShoperConfigAccounts.FirstOrDefault(), logsDir);
                        }
                        catch (Exception ex)
                        {
                            ToolsModel.SaveTellatroError(ex);
                            return ToolsModel.GetMbox("Synchronizacja e-commerce...", ex.Message, MessageBoxInformationType.Error);
                        }
                    }
                };
                mbox.Type = MessageBoxInformationType.Warning;

                return mbox;
            }
            catch (Exception ex)
            {
                ToolsModel.SaveTellatroError(ex);
                return ToolsModel.GetMbox("Błąd", ex.Message, MessageBoxInformationType.Error);
            }
        }
    }
}
