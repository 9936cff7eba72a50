// Stand-in for the host ERP's SDK: the host's own variants of goods (a main good and its variant goods).
using Soneta.Business;

namespace Soneta.Towary
{
    /// <summary>Links a variant good to its main good.</summary>
    public class WariantTowaru : Row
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
                WgWariant = new Key<WariantTowaru>(() => Rows, w => w.Wariant?.ID);
                WgTowar = new Relation<WariantTowaru, Towar>(() => Rows, w => w.Towar);
            }

            public Key<WariantTowaru> WgWariant { get; }
            public Relation<WariantTowaru, Towar> WgTowar { get; }
        }
    }
}
