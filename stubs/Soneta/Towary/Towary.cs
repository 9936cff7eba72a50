// Stand-in for the host ERP's SDK: goods, their prices, VAT rates and variants (Soneta.Towary).
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Types;

namespace Soneta.Towary
{
    public enum TypTowaru
    {
        Towar,
        Usługa,
        /// <summary>A subordinate card of another good.</summary>
        KartaPodrzedna
    }

    public partial class Towar : TowaryModule.TowarRow
    {
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        public string EAN { get; set; }
        public TypTowaru Typ { get; set; }
        public bool Blokada { get; set; }
        public bool Wariantowy { get; set; }
        public Jednostka Jednostka { get; set; } = new Jednostka("szt");
        public DefinicjaStawkiVat DefinicjaStawki { get; set; } = DefinicjaStawkiVat.Podstawowa;
        public Percent ProcentVAT => DefinicjaStawki?.Stawka.Procent ?? Percent.Zero;

        /// <summary>Prices of the good by price definition.</summary>
        public CenyTowaru Ceny { get; }

        public List<Attachment> Attachments => BusinessModule.GetInstance(Session).Attachments.WgParent(this).ToList();

        public Towar() { Ceny = new CenyTowaru(); }

        public override string ToString() => Kod;
    }

    public class Jednostka
    {
        public Jednostka(string kod) { Kod = kod; }
        public string Kod { get; set; }
    }

    public class StawkaVat
    {
        public StawkaVat(Percent procent) { Procent = procent; }
        public Percent Procent { get; }
    }

    public class DefinicjaStawkiVat
    {
        public static readonly DefinicjaStawkiVat Podstawowa = new DefinicjaStawkiVat("23%", 0.23m);

        public DefinicjaStawkiVat(string kod, decimal procent)
        {
            Kod = kod;
            Stawka = new StawkaVat(new Percent(procent));
        }

        public string Kod { get; }
        public StawkaVat Stawka { get; }
        public override string ToString() => Kod;
    }

    public partial class DefinicjaCeny : Row
    {
        public string Nazwa { get; set; }
        public override string ToString() => Nazwa;
    }

    /// <summary>A price of a good in one price definition.</summary>
    public class Cena
    {
        public DoubleCy Netto { get; set; }
        public DoubleCy Brutto { get; set; }
    }

    public class CenyTowaru
    {
        private readonly Dictionary<DefinicjaCeny, Cena> ceny = new Dictionary<DefinicjaCeny, Cena>();

        public Cena this[DefinicjaCeny definicja]
        {
            get
            {
                if (!ceny.TryGetValue(definicja, out Cena cena))
                    ceny[definicja] = cena = new Cena();
                return cena;
            }
        }
    }

    public class Towary : TowaryModule.TowarTable
    {
        public Towary(Session session) : base(session) { }
    }

    public partial class TowaryModule
    {
        private TowaryModule(Session session)
        {
            Session = session;
            Towary = new Towary(session);
            DefinicjeCen = new DefinicjaCenyTable(session);
        }

        public static TowaryModule GetInstance(Session session) => session.GetModule(s => new TowaryModule(s));

        public Session Session { get; }
        public Towary Towary { get; }
        public DefinicjaCenyTable DefinicjeCen { get; }

        public abstract class TowarRow : Row { }

        public class TowarTable : Table<Towar>
        {
            public TowarTable(Session session) : base(session)
            {
                WgKodu = new Key<Towar>(() => Rows, t => t.Kod);
                WgNazwy = new Key<Towar>(() => Rows, t => t.Nazwa);
                WgEAN = new NonUniqueKey<Towar>(() => Rows, t => t.EAN);
            }

            public Key<Towar> WgKodu { get; }
            public Key<Towar> WgNazwy { get; }
            public NonUniqueKey<Towar> WgEAN { get; }
        }

        public class DefinicjaCenyTable : Table<DefinicjaCeny>
        {
            public DefinicjaCenyTable(Session session) : base(session) { }

            public DefinicjaCeny this[string nazwa] => Rows.FirstOrDefault(d => d.Nazwa == nazwa);
        }
    }
}
