/*
 * Source of the Base64 photo data: attachments or URLs, per the captions.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum TowaryPhotosBase64Mode
    {
        [Caption("Z załączników")]
        Attachments,
        [Caption("Z URLi")]
        Urls
    }
}
