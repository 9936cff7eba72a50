using Soneta.Business;
using System;
using System.Collections.Generic;
using System.Linq;
using telverio.EcommerceSync.UI.Models.Tellatro;

namespace telverio.EcommerceSync.UI._licence
{
    public static class LicenceChecker
    {
        public const string Product = "EcommerceSync";

        /// <summary>
        /// Asks the licence server whether the add-on is licensed for the types of the given accounts
        /// (for the add-on itself when the list is null) and throws when it is not.
        /// </summary>
        public static void CheckByAccountTypes(Context cx, List<ConfigAccount> configAccounts)
        {
            List<string> modules = configAccounts == null
                ? new List<string> { Product }
                : configAccounts.Select(ca => ca.Type.ToString()).Distinct().ToList();
            string database = cx?.Session?.Database.Name;
            if (!LicenceServer.LicenceServerClient.IsLicensed(Product, database, modules))
            {
                throw new Exception($"Brak licencji na dodatek {Product} dla: {string.Join(", ", modules)}. Skontaktuj się z dostawcą dodatku.");
            }
        }
    }
}
