/*
 * DokHandlowe import mode: Handel or Ewidencja, with values pinned at 0 and 1.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public enum DokHandloweImportMode
    {
        [Caption("Handel")]
        Handel = 0,
        [Caption("Ewidencja")]
        Ewidencja = 1,
    }
}
