// Stand-in for the host ERP's SDK: the buyer and recipient data, delivery place and amounts of sales
// documents and their lines (Soneta.Handel), as the order export reads them.
using System.Linq;
using Soneta.Core;
using Soneta.CRM;
using Soneta.Towary;
using Soneta.Types;

namespace Soneta.Handel
{
    /// <summary>Buyer or recipient data kept on a document.</summary>
    public class DaneKontrahenta : HandelModule.DaneKontrahentaRow
    {
        public string Nazwa { get; set; }
        public string NIP { get; set; }
        public string EuVAT { get; set; }
    }

    public partial class HandelModule
    {
        public abstract class DaneKontrahentaRow
        {
            public Adres Adres { get; set; } = new Adres();
        }
    }

    public partial class DokumentHandlowy
    {
        public DaneKontrahenta DaneKontrahenta { get; set; } = new DaneKontrahenta();
        public DaneKontrahenta DaneOdbiorcy { get; set; } = new DaneKontrahenta();
        public Lokalizacja OdbiorcaMiejsceDostawy { get; set; }

        /// <summary>Gross value: the sum of the lines.</summary>
        public Currency BruttoCy => new Currency(Pozycje.Sum(p => p.BruttoCy.Value));
    }

    public partial class PozycjaDokHandlowego
    {
        private DefinicjaStawkiVat definicjaStawki;

        /// <summary>Gross value of the line.</summary>
        public Currency BruttoCy { get; set; }
        public DoubleCy CenaBruttoPoRabacie { get; set; }

        /// <summary>VAT rate of the line; the good's rate unless set.</summary>
        public DefinicjaStawkiVat DefinicjaStawki
        {
            get => definicjaStawki ?? Towar?.DefinicjaStawki;
            set => definicjaStawki = value;
        }
    }
}
