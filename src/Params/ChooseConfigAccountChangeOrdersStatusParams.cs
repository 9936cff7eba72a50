using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Responses;
using Soneta.Business;
using Soneta.Types;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Params
{
    /// <summary>
    /// Dialog parameters for changing order statuses. Adds a target status and an
    /// available-quantity check on top of the chosen shop account.
    /// </summary>
    public class ChooseConfigAccountChangeOrdersStatusParams : ChooseConfigAccountParams
    {
        public ChooseConfigAccountChangeOrdersStatusParams(Context cx) : base(cx)
        {
        }

        /// <summary>
        /// Resolves the account by the selected name. It is null when the name matches no account,
        /// for example the "Wszystkie" entry.
        /// </summary>
        private ConfigAccount configAccount
        {
            get
            {
                return configAccounts.Where(ca => ca.Name == AccountName).FirstOrDefault();
            }
        }

        public string SetStatusId { get; set; }

        /// <summary>
        /// Exposes the stored id as a list item. It returns null when no id is set, when no single
        /// account is selected or when the id is not in the current account's status list.
        /// </summary>
        public IHaveIdAndName SetStatus
        {
            get
            {
                return !string.IsNullOrEmpty(SetStatusId) ?
                    GetListSetStatus()?.Where(s => s.id == SetStatusId).FirstOrDefault() : null;
            }
            set
            {
                SetStatusId = value?.id;
                // Notifies the session so the dialog refreshes the fields that depend on this one.
                Session.InvokeChanged();
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when no single account is selected. Callers and the
        /// status getter must cope with that.
        /// </summary>
        public List<IHaveIdAndName> GetListSetStatus()
        {
            if(configAccount != null)
            {
                return ConfigOrderStatus.GetStatusesListByType(configAccount);
            }
            return null;
        }

        private bool _isCheckIloscDostepna;
        /// <summary>
        /// Raises OnChanged on every set so the dialog re-evaluates the fields that depend on this
        /// flag.
        /// </summary>
        public bool IsCheckIloscDostepna
        {
            get
            {
                return this._isCheckIloscDostepna;
            }
            set
            {
                this._isCheckIloscDostepna = value;
                this.OnChanged();
            }
        }
    }
}
