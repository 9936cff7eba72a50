/*
 * Kinds of export template the configuration can name: ASPX or XtraReports.
 */
using Soneta.Business;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum ConfigExportFvTemplateType
    {
        ASPX,
        XtraReports,
    }
}
