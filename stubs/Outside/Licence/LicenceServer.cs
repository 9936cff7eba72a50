// Stand-in for the maker's licence server, which can't be had here. It always refuses:
// no key, setting or date makes it grant a licence.
using System.Collections.Generic;

namespace LicenceServer
{
    public static class LicenceServerClient
    {
        /// <summary>Asks whether the product is licensed for the given modules (account types). Always false.</summary>
        public static bool IsLicensed(string product, string database, IEnumerable<string> modules)
        {
            return false;
        }
    }
}
