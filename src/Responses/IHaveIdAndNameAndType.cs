/*
 * Response contract exposing a string id, name and type for one item.
 */
namespace telverio.EcommerceSync.UI.Models.Responses
{
    public interface IHaveIdAndNameAndType
    {
        string id { get; }
        string name { get; }
        string type { get; }
    }
}
