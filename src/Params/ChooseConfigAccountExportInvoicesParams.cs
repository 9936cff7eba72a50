using telverio.EcommerceSync.UI.Models.Api;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Responses.Baselinker;
using telverio.EcommerceSync.UI.Models.Tools;
using Soneta.Business;
using Soneta.Kasa;
using Soneta.Types;
using System.Collections.Generic;
using System.Linq;

namespace telverio.EcommerceSync.UI.Models.Params
{
    /// <summary>
    /// Dialog parameters for exporting invoices. The invoice series picker applies only to a
    /// Baselinker account that does not recognise the numbering series itself.
    /// </summary>
    public class ChooseConfigAccountExportInvoicesParams : ChooseConfigAccountParams
    {
        public ChooseConfigAccountExportInvoicesParams(Context cx) : base(cx)
        {
        }

        /// <summary>
        /// Null unless the selected account is Baselinker with ZoEksportFvCzyRozpoznajSerieNum off.
        /// This null also hides the series picker.
        /// </summary>
        private ConfigAccount baselinkerConfigAccount
        {
            get
            {
                return configAccounts.Where(ca =>
                    ca.Type == EcommerceType.Baselinker
                    && ca.Name == AccountName
                    && !ca.ZoEksportFvCzyRozpoznajSerieNum
                ).FirstOrDefault();
            }
        }

        public string BaselinkerSerieId { get; set; }

        // The account whose series BaselinkerSerieId holds.
        private string baselinkerSerieAccountName;

        public ResponseBaselinkerSerieGetListSerie BaselinkerSerie
        {
            get
            {
                // Picks a default series lazily on first read and again after the account changes.
                // It falls back to "0" when the account has no invoice series.
                if ((string.IsNullOrEmpty(BaselinkerSerieId) || baselinkerSerieAccountName != AccountName) && baselinkerConfigAccount != null)
                {
                    // Once set to "0", the id is non-empty, so the lookup runs only once per
                    // account. Later reads return null because no series has id "0".
                    BaselinkerSerieId = GetListBaselinkerSerie()?.FirstOrDefault()?.id ?? "0";
                    baselinkerSerieAccountName = AccountName;
                }

                return !string.IsNullOrEmpty(BaselinkerSerieId) ?
                    GetListBaselinkerSerie().Where(s => s.id == BaselinkerSerieId).FirstOrDefault() : null;
            }
            set
            {
                BaselinkerSerieId = value?.id;
                baselinkerSerieAccountName = AccountName;
                Session.InvokeChanged();
            }
        }

        public List<ResponseBaselinkerSerieGetListSerie> GetListBaselinkerSerie()
        {
            // Any API failure yields an empty list, so the dialog still opens with no series to
            // choose from.
            try
            {
                return ApiRequestSenderBaselinker.SerieGetList(baselinkerConfigAccount)
                    .Where(s => s.type == "INVOICE").ToList();
            }
            catch { }
            return new List<ResponseBaselinkerSerieGetListSerie>();
        }

        public bool IsVisibleBaselinkerSerie()
        {
            return baselinkerConfigAccount != null;
        }
    }
}
