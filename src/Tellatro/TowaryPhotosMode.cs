/*
 * Format used to send photos: as a URL or as Base64 content.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum TowaryPhotosMode
    {
        [Caption("URL")]
        Url,
        [Caption("Base64")]
        Base64,
    }
}
