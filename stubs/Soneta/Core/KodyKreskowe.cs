// Stand-in for the host ERP's SDK: barcodes of records (Soneta.Core), e.g. the extra EAN codes of goods.
using Soneta.Business;

namespace Soneta.Core
{
    /// <summary>Kind of the record that a barcode belongs to.</summary>
    public enum PodTypKodu
    {
        Towary
    }

    /// <summary>A barcode of a record (Zapis).</summary>
    public partial class KodKreskowy : Row
    {
        public string Kod { get; set; }
        public Row Zapis { get; set; }
        public PodTypKodu PodTypKodu { get; set; }

        public override string ToString() => Kod;
    }

    public partial class CoreModule
    {
        private KodKreskowyTable kodyKreskowe;

        public KodKreskowyTable KodyKreskowe => kodyKreskowe ??= new KodKreskowyTable(Session);

        public class KodKreskowyTable : Table<KodKreskowy>
        {
            public KodKreskowyTable(Session session) : base(session)
            {
                WgKodu = new Key<KodKreskowy>(() => Rows, k => k.Kod);
            }

            public Key<KodKreskowy> WgKodu { get; }
        }
    }
}
