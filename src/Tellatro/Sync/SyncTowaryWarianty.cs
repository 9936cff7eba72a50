using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Handel;
using Soneta.Towary;
using System.Collections.Generic;
using telverio.EcommerceSync.UI.Models.Params;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Sync
{
    /// <summary>Creates a variant good of a main good (the "Utwórz wariant produktu" action).</summary>
    public static class SyncTowaryWarianty
    {
        /// <summary>The dialog for the good; on confirm the variant is created and linked to the good.</summary>
        public static object CreateTowarWariantowy(Towar towar, List<ConfigAccount> configAccounts)
        {
            if (towar == null)
            {
                return ToolsModel.GetMbox("Błąd", "Nie zaznaczono towaru.", MessageBoxInformationType.Error);
            }

            var qci = QueryContextInformation.Create<CreateTowarWariantowyParams>(args => createWariant(towar, configAccounts, args));
            qci.Context = Context.Empty.Clone(towar.Session).Set(towar);
            qci.Caption = "Utwórz wariant produktu";
            return qci;
        }

        /// <summary>
        /// Adds the variant good (the dialog's previewed code and name, the main good's VAT rate, the SKU in each
        /// account's SKU feature) in an editable session saved on its own, and links it to the main good: as the
        /// host's variant, or by the variant, main and code features.
        /// </summary>
        private static MessageBoxInformation createWariant(Towar towar, List<ConfigAccount> configAccounts, CreateTowarWariantowyParams args)
        {
            if (string.IsNullOrEmpty(args.WariantKod))
            {
                return ToolsModel.GetMbox("Utwórz wariant produktu", "Kod wariantu jest wymagany.", MessageBoxInformationType.Warning);
            }

            if (HandelModule.GetInstance(towar.Session).Towary.Towary.WgKodu[args.PodgladKod] != null)
            {
                return ToolsModel.GetMbox("Utwórz wariant produktu", $"Towar o kodzie '{args.PodgladKod}' już istnieje.", MessageBoxInformationType.Error);
            }

            SyncTools.SaveInEditSession(towar.Session, session =>
            {
                HandelModule hm = HandelModule.GetInstance(session);
                Towar glowny = hm.Towary.Towary[towar.ID];
                Towar wariant = hm.Towary.Towary.AddRow(new Towar
                {
                    Kod = args.PodgladKod,
                    Nazwa = args.PodgladNazwa,
                    DefinicjaStawki = glowny.DefinicjaStawki
                });

                if (TellatroConfig.GetWariantTellatroEnable(session))
                {
                    glowny.Wariantowy = true;
                    hm.Towary.WariantyTowaru.AddRow(new WariantTowaru { Towar = glowny, Wariant = wariant });
                }
                else
                {
                    string featureWariantowy = TellatroConfig.GetWariantFeatureWariantowy(session);
                    string featureGlowny = TellatroConfig.GetWariantFeatureGlowny(session);
                    string featureKod = TellatroConfig.GetWariantFeatureKod(session);
                    glowny.Features[featureWariantowy] = true;
                    glowny.Features[featureGlowny] = true;
                    wariant.Features[featureWariantowy] = true;
                    wariant.Features[featureGlowny] = false;
                    wariant.Features[featureKod] = args.ProduktGlownyWariantKod;
                }

                if (!string.IsNullOrEmpty(args.WariantSku))
                {
                    foreach (ConfigAccount configAccount in configAccounts)
                    {
                        if (!string.IsNullOrEmpty(configAccount.TowaryFeatureSku))
                        {
                            wariant.Features[configAccount.TowaryFeatureSku] = args.WariantSku;
                        }
                    }
                }
            });

            return ToolsModel.GetMbox("Sukces", $"Utworzono wariant '{args.PodgladKod}' towaru '{towar.Kod}'.", MessageBoxInformationType.Information);
        }
    }
}
