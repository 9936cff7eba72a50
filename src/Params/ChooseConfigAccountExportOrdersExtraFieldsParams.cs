/*
 * Adds three free-text strings to the inherited account choice. They are plain auto-properties, so
 * setting one raises no change notification, unlike AccountName.
 */
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Models.Tools;
using Soneta.Business;
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Params
{
    public class ChooseConfigAccountExportOrdersExtraFieldsParams : ChooseConfigAccountParams
    {
        public ChooseConfigAccountExportOrdersExtraFieldsParams(Context cx) : base(cx)
        {
        }

        public string ExtraField1 { get; set; }
        public string ExtraField2 { get; set; }
        public string AdminComments { get; set; }
    }
}
