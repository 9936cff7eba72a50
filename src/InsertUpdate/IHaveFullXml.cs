/*
 * Contract for any object that can expose its complete XML as text.
 */
namespace telverio.EcommerceSync.UI.Models.InsertUpdate
{
    public interface IHaveFullXml
    {
        string fullXml { get; }
    }
}
