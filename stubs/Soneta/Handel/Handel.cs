// Stand-in for the host ERP's SDK: trade documents and their lines (Soneta.Handel).
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Core;
using Soneta.CRM;
using Soneta.Magazyny;
using Soneta.Towary;
using Soneta.Types;

namespace Soneta.Handel
{
    public enum StanDokumentuHandlowego
    {
        Bufor,
        Zatwierdzony,
        Zablokowany,
        Anulowany
    }

    /// <summary>A document definition: its symbol ("ZO", "FV", "PAR") and name.</summary>
    public partial class DefDokHandlowego : Row
    {
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
        public override string ToString() => Symbol;
    }

    public class NumerDokumentu
    {
        public string NumerPelny { get; set; }
        public override string ToString() => NumerPelny;
    }

    public partial class DokumentHandlowy : HandelModule.DokumentHandlowyRow
    {
        public DefDokHandlowego Definicja { get; set; }
        public NumerDokumentu Numer { get; } = new NumerDokumentu();
        public Date Data { get; set; } = Date.Today;
        public Kontrahent Kontrahent { get; set; }
        public Magazyn Magazyn { get; set; }
        public string Opis { get; set; }

        public IEnumerable<PozycjaDokHandlowego> Pozycje => HandelModule.GetInstance(Session).PozycjeDokHan.WgDokument[this];

        public override string ToString() => Numer.NumerPelny;
    }

    public partial class PozycjaDokHandlowego : HandelModule.PozycjaDokHandlowegoRow
    {
        public DokumentHandlowy Dokument { get; set; }
        public Towar Towar { get; set; }
        public Quantity Ilosc { get; set; }
        public int Lp { get; set; }
    }

    public class DokHandlowe : HandelModule.DokumentHandlowyTable
    {
        public DokHandlowe(Session session) : base(session) { }
    }

    public partial class HandelModule
    {
        private HandelModule(Session session)
        {
            Session = session;
            DokHandlowe = new DokHandlowe(session);
            PozycjeDokHan = new PozycjaDokHandlowegoTable(session);
            DefDokHandlowych = new DefDokHandlowegoTable(session);
        }

        public static HandelModule GetInstance(Session session) => session.GetModule(s => new HandelModule(s));

        public Session Session { get; }
        public DokHandlowe DokHandlowe { get; }
        public PozycjaDokHandlowegoTable PozycjeDokHan { get; }
        public DefDokHandlowegoTable DefDokHandlowych { get; }
        public TowaryModule Towary => TowaryModule.GetInstance(Session);
        public MagazynyModule Magazyny => MagazynyModule.GetInstance(Session);

        public abstract class DokumentHandlowyRow : Row { }

        public abstract class PozycjaDokHandlowegoRow : Row { }

        public class DokumentHandlowyTable : Table<DokumentHandlowy>
        {
            public DokumentHandlowyTable(Session session) : base(session)
            {
                WgDaty = new Key<DokumentHandlowy>(() => Rows, d => d.Data.ToString());
            }

            public Key<DokumentHandlowy> WgDaty { get; }

            /// <summary>Adds the document and, as the host does, numbers it "symbol/ID/year" when it has no number yet.</summary>
            public override DokumentHandlowy AddRow(DokumentHandlowy dokument)
            {
                base.AddRow(dokument);
                dokument.Numer.NumerPelny ??= $"{dokument.Definicja?.Symbol}/{dokument.ID}/{dokument.Data.Year}";
                return dokument;
            }
        }

        public class PozycjaDokHandlowegoTable : Table<PozycjaDokHandlowego>
        {
            public PozycjaDokHandlowegoTable(Session session) : base(session)
            {
                WgTowar = new Relation<PozycjaDokHandlowego, Towar>(() => Rows, p => p.Towar);
                WgDokument = new Relation<PozycjaDokHandlowego, DokumentHandlowy>(() => Rows, p => p.Dokument);
            }

            public Relation<PozycjaDokHandlowego, Towar> WgTowar { get; }
            public Relation<PozycjaDokHandlowego, DokumentHandlowy> WgDokument { get; }
        }

        public class DefDokHandlowegoTable : Table<DefDokHandlowego>
        {
            public DefDokHandlowegoTable(Session session) : base(session)
            {
                WgSymbolu = new Key<DefDokHandlowego>(() => Rows, d => d.Symbol);
            }

            public Key<DefDokHandlowego> WgSymbolu { get; }
        }
    }
}
