/*
 * Base for the account-choice parameters: it takes the configured accounts from the context and
 * offers their names for AccountName. With one account that name is fixed; otherwise a leading
 * "Wszystkie" entry is added and chosen first.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using Soneta.Business;
using Soneta.Types;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Params
{
    public class ChooseConfigAccountParams : ContextBase
    {
        protected List<ConfigAccount> configAccounts;

        public ChooseConfigAccountParams(Context cx) : base(cx)
        {
            // A context without an account list gives an empty list, so later Count and Select
            // calls never see null.
            configAccounts = (List<ConfigAccount>)cx[typeof(List<ConfigAccount>)] ?? new List<ConfigAccount>();
            // Defaults to the single account's name, or to "Wszystkie" in every other case,
            // including when there is no account.
            AccountName = GetListAccountName().FirstOrDefault();
        }

        private string _accountName;
        [Caption("Konto e-commerce")]
        public string AccountName
        {
            get
            {
                return _accountName;
            }
            set
            {
                _accountName = value;
                OnChanged();
            }
        }
        public string[] GetListAccountName()
        {
            // With zero accounts the list holds only "Wszystkie"; with three it holds four names.
            // IsReadOnlyAccountName uses the same count of one.
            if (configAccounts.Count == 1)
            {
                return (configAccounts.Select(ca => ca.Name).ToArray());
            }
            else
            {
                List<string> names = new List<string>();
                names.Add("Wszystkie");
                names.AddRange(configAccounts.Select(ca => ca.Name));
                return names.ToArray();
            }
        }

        public bool IsReadOnlyAccountName()
        {
            return configAccounts.Count == 1;
        }
    }
}
