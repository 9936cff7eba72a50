// Stand-in for the host ERP's SDK: net and gross totals of trade documents and their lines, and the
// line's description (Soneta.Handel), as the import of shop orders and invoices writes and reads them.
using System;
using System.Linq;

namespace Soneta.Handel
{
    /// <summary>Net and gross amounts of a line or of a whole document.</summary>
    public class SumaVAT
    {
        public SumaVAT(decimal netto, decimal brutto)
        {
            Netto = netto;
            Brutto = brutto;
        }

        public decimal Netto { get; }
        public decimal Brutto { get; }
    }

    public partial class DokumentHandlowy
    {
        public SumaVAT Suma => new SumaVAT(Pozycje.Sum(p => p.Suma.Netto), Pozycje.Sum(p => p.Suma.Brutto));
    }

    public partial class PozycjaDokHandlowego
    {
        /// <summary>Text of the line (e.g. the shop's product name when the good stands for a missing one).</summary>
        public string Opis { get; set; }

        /// <summary>The gross value (gross price × quantity) and the net value that follows from the VAT rate.</summary>
        public SumaVAT Suma
        {
            get
            {
                decimal brutto = BruttoCy.Value;
                return new SumaVAT(Math.Round(brutto / (1m + (DefinicjaStawki?.Stawka.Procent.Value ?? 0m)), 2), brutto);
            }
        }
    }
}
