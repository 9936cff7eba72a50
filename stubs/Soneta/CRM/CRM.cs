// Stand-in for the host ERP's SDK: contractors and their locations (Soneta.CRM).
using Soneta.Business;
using Soneta.Core;

namespace Soneta.CRM
{
    public partial class Kontrahent : CRMModule.KontrahentRow
    {
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        public string NIP { get; set; }
        public string EMAIL { get; set; }
        public Adres Adres { get; set; } = new Adres();

        public override string ToString() => Kod;
    }

    public partial class Lokalizacja : CRMModule.LokalizacjaRow
    {
        public Kontrahent Kontrahent { get; set; }
    }

    public class Kontrahenci : CRMModule.KontrahentTable
    {
        public Kontrahenci(Session session) : base(session) { }
    }

    public partial class CRMModule
    {
        private CRMModule(Session session)
        {
            Session = session;
            Kontrahenci = new Kontrahenci(session);
        }

        public static CRMModule GetInstance(Session session) => session.GetModule(s => new CRMModule(s));

        public Session Session { get; }
        public Kontrahenci Kontrahenci { get; }

        public abstract class KontrahentRow : Row { }

        public abstract class LokalizacjaRow : Row
        {
            public string Nazwa { get; set; }
            public Adres Adres { get; set; } = new Adres();
        }

        public class KontrahentTable : Table<Kontrahent>
        {
            public KontrahentTable(Session session) : base(session)
            {
                WgNIP = new Key<Kontrahent>(() => Rows, k => k.NIP);
            }

            public Key<Kontrahent> WgNIP { get; }
        }
    }
}
