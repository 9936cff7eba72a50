// Stand-in for the host ERP's SDK: stock of goods in warehouses (Soneta.Magazyny). The host computes stock
// from its warehouse documents; the stand-in keeps it per warehouse as set by the caller.
using System.Collections.Generic;
using Soneta.Towary;
using Soneta.Types;

namespace Soneta.Magazyny
{
    public partial class Magazyn
    {
        /// <summary>Stock of goods in this warehouse, by good's ID.</summary>
        public Dictionary<int, double> Stany { get; } = new Dictionary<int, double>();
    }

    /// <summary>The stock of one good in one warehouse.</summary>
    public class StanMagazynuWorker
    {
        public Towar Towar { get; set; }
        public Magazyn Magazyn { get; set; }

        public Quantity StanRazem => new Quantity(Magazyn != null && Towar != null && Magazyn.Stany.TryGetValue(Towar.ID, out double stan) ? stan : 0, Towar?.Jednostka?.Kod ?? "szt");
    }
}
