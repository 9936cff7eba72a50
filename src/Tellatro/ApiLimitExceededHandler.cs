/*
 * Reaction when an API limit is exceeded: abort (Przerwij) or delay (Opoznij).
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum ApiLimitExceededHandler
    {
        [Caption("Przerwij")]
        Przerwij,
        [Caption("Opóźnij")]
        Opoznij,
    }
}
