// Stand-in for the host ERP's SDK: variants of goods (Soneta.Towary): a good attached to a main good.
using Soneta.Business;

namespace Soneta.Towary
{
    /// <summary>The good Wariant is a variant of the main good Towar.</summary>
    public partial class WariantTowaru : Row
    {
        public Towar Towar { get; set; }
        public Towar Wariant { get; set; }
    }

    public partial class TowaryModule
    {
        private WariantTowaruTable wariantyTowaru;

        public WariantTowaruTable WariantyTowaru => wariantyTowaru ??= new WariantTowaruTable(Session);

        public class WariantTowaruTable : Table<WariantTowaru>
        {
            public WariantTowaruTable(Session session) : base(session)
            {
                WgWariant = new Relation<WariantTowaru, Towar>(() => Rows, w => w.Wariant);
            }

            public Relation<WariantTowaru, Towar> WgWariant { get; }
        }
    }
}
