/*
 * How products get added: not at all, all of them, or only those that have an ID.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum SposobDodawaniaTowarow
    {
        [Caption("Nie dodawaj")]
        NieDodawaj,

        [Caption("Dodawaj wszystkie")]
        DodawajWszystkie,

        [Caption("Dodawaj tylko z ID")]
        DodawajTylkoId,
    }
}
