using Soneta.Business;
using Soneta.Business.UI;
using Soneta.CRM;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public static class SyncKontrahenci
    {
        // PLACEHOLDER: written in the contractors issue.
        public static MessageBoxInformation Export(Kontrahent[] kontrahenci, Session session, ConfigAccount configAccount)
        {
            configAccount.Session = session;
            return SyncTools.GetNotAvailableMbox(configAccount);
        }
    }
}
