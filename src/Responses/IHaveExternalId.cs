/*
 * Contract for any response object that exposes an external_id string.
 */
namespace telverio.EcommerceSync.UI.Models.Responses
{
    public interface IHaveExternalId
    {
        string external_id { get; }
    }
}
