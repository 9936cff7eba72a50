// Stand-in for the host ERP's SDK: buyer and recipient data, delivery place, VAT rates and gross values of
// sales documents and their lines (Soneta.Handel). Values are computed from the lines.
using System;
using System.Linq;
using Soneta.Core;
using Soneta.CRM;
using Soneta.Towary;
using Soneta.Types;

namespace Soneta.Handel
{
    public partial class HandelModule
    {
        /// <summary>A party's data on a document: the party's current data.</summary>
        public class DaneKontrahentaRow
        {
            private readonly Func<Kontrahent> kontrahent;

            public DaneKontrahentaRow(Func<Kontrahent> kontrahent) { this.kontrahent = kontrahent; }

            public string Nazwa => kontrahent()?.Nazwa;
            public string NIP => kontrahent()?.NIP;
            /// <summary>EU VAT number of a foreign buyer.</summary>
            public string EuVAT { get; set; }
            public Adres Adres => kontrahent()?.Adres;

            public override string ToString() => Nazwa;
        }
    }

    public partial class DokumentHandlowy
    {
        private HandelModule.DaneKontrahentaRow daneKontrahenta;
        private HandelModule.DaneKontrahentaRow daneOdbiorcy;

        /// <summary>The recipient; null when the buyer (Kontrahent) is the recipient too.</summary>
        public Kontrahent Odbiorca { get; set; }

        /// <summary>The buyer's data.</summary>
        public HandelModule.DaneKontrahentaRow DaneKontrahenta => daneKontrahenta ??= new HandelModule.DaneKontrahentaRow(() => Kontrahent);

        /// <summary>The recipient's data (the buyer's when there is no other recipient).</summary>
        public HandelModule.DaneKontrahentaRow DaneOdbiorcy => daneOdbiorcy ??= new HandelModule.DaneKontrahentaRow(() => Odbiorca ?? Kontrahent);

        /// <summary>The recipient's delivery place (a location of a contractor), if chosen.</summary>
        public Lokalizacja OdbiorcaMiejsceDostawy { get; set; }

        /// <summary>Gross value: the sum of the lines, in the currency of the first line's price.</summary>
        public Currency BruttoCy => new Currency(Pozycje.Sum(p => p.BruttoCy.Value), Pozycje.FirstOrDefault()?.Cena.Symbol);
    }

    public partial class PozycjaDokHandlowego
    {
        private DefinicjaStawkiVat definicjaStawki;

        /// <summary>Gross unit price before the discount.</summary>
        public DoubleCy Cena { get; set; }

        public Percent Rabat { get; set; }

        /// <summary>The line's VAT rate: the good's rate unless the line has its own.</summary>
        public DefinicjaStawkiVat DefinicjaStawki { get => definicjaStawki ?? Towar?.DefinicjaStawki; set => definicjaStawki = value; }

        public DoubleCy CenaBruttoPoRabacie => new DoubleCy(Math.Round(Cena.Value * (1 - (double)Rabat.Value), 2), Cena.Symbol);

        /// <summary>Gross value of the line: discounted unit price times quantity, rounded to grosze.</summary>
        public Currency BruttoCy => new Currency(Math.Round((decimal)CenaBruttoPoRabacie.Value * (decimal)Ilosc.Value, 2), Cena.Symbol);
    }
}
