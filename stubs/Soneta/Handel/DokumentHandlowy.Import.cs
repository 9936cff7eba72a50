// Stand-in for the host ERP's SDK: prices, VAT rates and totals of trade documents and their lines
// (Soneta.Handel), as the import of shop orders and invoices writes them.
using System;
using System.Linq;
using Soneta.Towary;
using Soneta.Types;

namespace Soneta.Handel
{
    /// <summary>Whether the prices of a document's lines are net (VAT added) or gross (VAT included).</summary>
    public enum SposobLiczeniaVAT
    {
        OdNetto,
        OdBrutto
    }

    /// <summary>Net, VAT and gross amounts of a line or of a whole document.</summary>
    public class SumaVAT
    {
        public SumaVAT(decimal netto, decimal brutto)
        {
            Netto = netto;
            Brutto = brutto;
        }

        public decimal Netto { get; }
        public decimal Brutto { get; }
        public decimal VAT => Brutto - Netto;
    }

    public partial class DokumentHandlowy
    {
        public SposobLiczeniaVAT LiczonaOd { get; set; }

        public SumaVAT Suma => new SumaVAT(Pozycje.Sum(p => p.Suma.Netto), Pozycje.Sum(p => p.Suma.Brutto));
    }

    public partial class PozycjaDokHandlowego
    {
        private DefinicjaStawkiVat definicjaStawki;

        /// <summary>Unit price, net or gross as the document's LiczonaOd says.</summary>
        public DoubleCy Cena { get; set; }

        /// <summary>VAT rate of the line; the good's rate unless set.</summary>
        public DefinicjaStawkiVat DefinicjaStawki
        {
            get => definicjaStawki ?? Towar?.DefinicjaStawki;
            set => definicjaStawki = value;
        }

        public string Opis { get; set; }

        /// <summary>Price × quantity is the net or the gross value; the other one follows from the VAT rate.</summary>
        public SumaVAT Suma
        {
            get
            {
                decimal wartosc = Math.Round((decimal)Cena.Value * (decimal)Ilosc.Value, 2);
                decimal stawka = DefinicjaStawki?.Stawka.Procent.Value ?? 0m;
                return Dokument?.LiczonaOd == SposobLiczeniaVAT.OdNetto
                    ? new SumaVAT(wartosc, Math.Round(wartosc * (1m + stawka), 2))
                    : new SumaVAT(Math.Round(wartosc / (1m + stawka), 2), wartosc);
            }
        }
    }
}
