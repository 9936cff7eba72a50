// Stand-in for the host ERP's SDK: warehouses and stock (Soneta.Magazyny).
using Soneta.Business;

namespace Soneta.Magazyny
{
    public partial class Magazyn : Row
    {
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
        public override string ToString() => Symbol;
    }

    public partial class MagazynyModule
    {
        private MagazynyModule(Session session)
        {
            Session = session;
            Magazyny = new MagazynTable(session);
        }

        public static MagazynyModule GetInstance(Session session) => session.GetModule(s => new MagazynyModule(s));

        public Session Session { get; }
        public MagazynTable Magazyny { get; }

        public class MagazynTable : Table<Magazyn>
        {
            public MagazynTable(Session session) : base(session)
            {
                WgSymbol = new Key<Magazyn>(() => Rows, m => m.Symbol);
            }

            public Key<Magazyn> WgSymbol { get; }
        }
    }
}
