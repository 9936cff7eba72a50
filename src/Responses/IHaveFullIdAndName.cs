/*
 * Response contract exposing a full_id and a name, both strings.
 */
namespace telverio.EcommerceSync.UI.Models.Responses
{
    public interface IHaveFullIdAndName
    {
        string full_id { get; }
        string name { get; }
    }
}
