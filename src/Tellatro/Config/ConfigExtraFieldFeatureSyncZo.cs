using Soneta.Business;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Config
{
    /// <summary>
    /// Shop extra field of an order mapped to the features of the order document.
    /// </summary>
    public class ConfigExtraFieldFeatureSyncZo : ConfigExtraFieldFeatureSync
    {
        public ConfigExtraFieldFeatureSyncZo(Session session) : base(session)
        {
        }
    }
}
