using Soneta.Towary;
using System.Collections.Generic;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Sync
{
    public static class SyncTowaryWarianty
    {
        // PLACEHOLDER: written in the goods issue.
        public static object CreateTowarWariantowy(Towar towar, List<ConfigAccount> configAccounts)
        {
            return null;
        }
    }
}
