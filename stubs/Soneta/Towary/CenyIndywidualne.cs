// Stand-in for the host ERP's SDK: individual prices and group discounts of contractors (Soneta.Towary).
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.CRM;
using Soneta.Types;

namespace Soneta.Towary
{
    /// <summary>A contractor's own price of a good: a defined net price, or else a discount.</summary>
    public partial class CenaIndywidualna : Row
    {
        public Kontrahent Kontrahent { get; set; }
        public Towar Towar { get; set; }
        public bool Zdefiniowana { get; set; }
        public DoubleCy Netto { get; set; }
        public Percent Rabat { get; set; }
    }

    /// <summary>A contractor's discount on a group of goods (a dictionary item).</summary>
    public partial class CenaGrupowa : Row
    {
        public Kontrahent Kontrahent { get; set; }
        public DictionaryItem GrupaTowarowa { get; set; }
        public Percent Rabat { get; set; }
    }

    public partial class TowaryModule
    {
        private CenaIndywidualnaTable cenyIndywidualne;
        private CenaGrupowaTable cenyGrupowe;

        public CenaIndywidualnaTable CenyIndywidualne => cenyIndywidualne ??= new CenaIndywidualnaTable(Session);

        public CenaGrupowaTable CenyGrupowe => cenyGrupowe ??= new CenaGrupowaTable(Session);

        public class CenaIndywidualnaTable : Table<CenaIndywidualna>
        {
            public CenaIndywidualnaTable(Session session) : base(session)
            {
                WgKontrahent = new Relation<CenaIndywidualna, Kontrahent>(() => Rows, c => c.Kontrahent);
            }

            public Relation<CenaIndywidualna, Kontrahent> WgKontrahent { get; }
        }

        public class CenaGrupowaTable : Table<CenaGrupowa>
        {
            public CenaGrupowaTable(Session session) : base(session)
            {
                WgKontrahent = new Relation<CenaGrupowa, Kontrahent>(() => Rows, c => c.Kontrahent);
            }

            public Relation<CenaGrupowa, Kontrahent> WgKontrahent { get; }
        }
    }
}
