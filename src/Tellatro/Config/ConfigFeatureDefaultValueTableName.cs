/*
 * Table names that a feature default value can target: DokHandlowe, Kontrahenci, PozycjeDokHan and
 * Towary, each captioned with its own member name.
 */
using Soneta.Types;

namespace telverio.EcommerceSync.UI.Models.Tellatro.Config
{
    public enum ConfigFeatureDefaultValueTableName
    {
        [Caption("DokHandlowe")]
        DokHandlowe, 
        [Caption("Kontrahenci")]
        Kontrahenci, 
        [Caption("PozycjeDokHan")]
        PozycjeDokHan,
        [Caption("Towary")]
        Towary
    }
}
