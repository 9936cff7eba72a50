// Stand-in for the host ERP's SDK: the country table of the core module (Soneta.Core).
using Soneta.Business;

namespace Soneta.Core
{
    /// <summary>A country of the country table: its code and whether it is in the EU.</summary>
    public partial class KrajTbl : Row
    {
        public string Kod { get; set; }
        public bool UE { get; set; }

        public override string ToString() => Kod;
    }
}
