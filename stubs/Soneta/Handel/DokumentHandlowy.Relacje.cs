// Stand-in for the host ERP's SDK: relations between trade documents (e.g. the invoice issued to an order),
// with a plain conversion that issues the related document.
using System.Linq;
using System.Collections.Generic;
using Soneta.Business;

namespace Soneta.Handel
{
    /// <summary>A parent document (e.g. an order) and a document issued from it (e.g. its invoice).</summary>
    public class RelacjaHandlowa : Row
    {
        public DokumentHandlowy Nadrzedny { get; set; }
        public DokumentHandlowy Podrzedny { get; set; }
    }

    public partial class DokumentHandlowy
    {
        public IEnumerable<DokumentHandlowy> Podrzedne => HandelModule.GetInstance(Session).RelacjeHandlowe.WgNadrzedny[this].Select(r => r.Podrzedny).ToList();
    }

    public partial class HandelModule
    {
        private RelacjaHandlowaTable relacjeHandlowe;

        public RelacjaHandlowaTable RelacjeHandlowe => relacjeHandlowe ??= new RelacjaHandlowaTable(Session);

        /// <summary>
        /// Issues a document of the given definition from the parent: its contractor, warehouse and
        /// lines (every public field copied), numbered when added and related to the parent.
        /// </summary>
        public DokumentHandlowy NowyPodrzedny(DokumentHandlowy nadrzedny, DefDokHandlowego definicja)
        {
            DokumentHandlowy dokument = DokHandlowe.AddRow(new DokumentHandlowy
            {
                Definicja = definicja,
                Kontrahent = nadrzedny.Kontrahent,
                Magazyn = nadrzedny.Magazyn
            });
            var pola = typeof(PozycjaDokHandlowego).GetProperties().Where(p => p.GetSetMethod() != null && p.Name != nameof(PozycjaDokHandlowego.Dokument)).ToList();
            foreach (PozycjaDokHandlowego pozycja in nadrzedny.Pozycje)
            {
                PozycjaDokHandlowego kopia = new PozycjaDokHandlowego { Dokument = dokument };
                pola.ForEach(p => p.SetValue(kopia, p.GetValue(pozycja)));
                PozycjeDokHan.AddRow(kopia);
            }
            RelacjeHandlowe.AddRow(new RelacjaHandlowa { Nadrzedny = nadrzedny, Podrzedny = dokument });
            return dokument;
        }

        public class RelacjaHandlowaTable : Table<RelacjaHandlowa>
        {
            public RelacjaHandlowaTable(Session session) : base(session)
            {
                WgNadrzedny = new Relation<RelacjaHandlowa, DokumentHandlowy>(() => Rows, r => r.Nadrzedny);
            }

            public Relation<RelacjaHandlowa, DokumentHandlowy> WgNadrzedny { get; }
        }
    }
}
