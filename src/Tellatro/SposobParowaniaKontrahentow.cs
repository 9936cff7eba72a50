/*
 * Customer matching key: by ID, by external ID, or by NIP number.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum SposobParowaniaKontrahentow
    {
        [Caption("Po ID")]
        ID,
        [Caption("Po zewnętrzym ID")]
        ExternalId,
        [Caption("Po NIPie")]
        NIP
    }
}
