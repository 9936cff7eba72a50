// Stand-in for the host ERP's SDK: print parameters of sales documents, read by the report service.
using Soneta.Business;

namespace Soneta.Handel
{
    /// <summary>Print parameters of an ASPX document template.</summary>
    public class ParametryWydrukuDokumentu
    {
        public ParametryWydrukuDokumentu(Context context) { }

        public bool Oryginał { get; set; } = true;
        public bool Duplikat { get; set; }
        public int IloscKopii { get; set; }
    }
}

namespace Soneta.Handel.Reports
{
    /// <summary>The sales printout template (Sprzedaz.repx) and its parameters.</summary>
    public class SprzedazSnippet
    {
        public class MyParametryWydruku
        {
            public MyParametryWydruku(Context context) { }

            public bool Duplikat { get; set; }
            public bool Rabat { get; set; }
            public bool WgCen { get; set; }
            public bool DrukujZmianyNabywcyOdbiorcy { get; set; }
        }
    }
}
