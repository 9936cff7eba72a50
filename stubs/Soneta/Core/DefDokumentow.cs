// Stand-in for the host ERP's SDK: document definitions of the core module (Soneta.Core).
using Soneta.Business;

namespace Soneta.Core
{
    /// <summary>Kind of a document definition; only the kinds that the add-on asks for.</summary>
    public enum TypDokumentu
    {
        SprzedażEwidencja = 1201
    }

    /// <summary>A document definition of the core module: its symbol, name and kind.</summary>
    public partial class DefinicjaDokumentu : Row
    {
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
        public TypDokumentu Typ { get; set; }

        public override string ToString() => Symbol;
    }

    public partial class CoreModule
    {
        private DefinicjaDokumentuTable defDokumentow;

        public DefinicjaDokumentuTable DefDokumentow => defDokumentow ??= new DefinicjaDokumentuTable(Session);

        public class DefinicjaDokumentuTable : Table<DefinicjaDokumentu>
        {
            public DefinicjaDokumentuTable(Session session) : base(session)
            {
                WgSymbolu = new Key<DefinicjaDokumentu>(() => Rows, d => d.Symbol);
            }

            public Key<DefinicjaDokumentu> WgSymbolu { get; }
        }
    }
}
