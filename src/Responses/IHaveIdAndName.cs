/*
 * Response contract exposing a string id and a display name.
 */
namespace telverio.EcommerceSync.UI.Models.Responses
{
    public interface IHaveIdAndName
    {
        string id { get; }
        string name { get; }
    }
}
