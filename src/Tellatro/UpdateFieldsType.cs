/*
 * Meaning of the field list: update only those listed, or all except them.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum UpdateFieldsType
    {
        [Caption("Tylko te z listy")]
        TylkoTeZListy,
        [Caption("Oprócz tych z listy")]
        OproczTychZListy
    }
}
