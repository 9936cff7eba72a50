using Soneta.Business;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Config
{
    /// <summary>
    /// Symbol of the order documents (SymbolDokumentu) of the integration's orders.
    /// </summary>
    public class ConfigBaselinkerIntegrationConfigurationZo : ConfigBaselinkerIntegrationConfiguration
    {
        public ConfigBaselinkerIntegrationConfigurationZo(Session session) : base(session)
        {
        }
    }
}
