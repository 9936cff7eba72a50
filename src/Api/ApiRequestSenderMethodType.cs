/*
 * HTTP verbs a request sender can use, from Get to Patch.
 */
namespace telverio.EcommerceSync.UI.Models.Api
{
    public enum ApiRequestSenderMethodType
    {
        Get,
        Post,
        Put,
        Delete,
        Patch
    }
}
