// Stand-in for the host ERP's SDK: addresses and the core module (Soneta.Core).
using Soneta.Business;

namespace Soneta.Core
{
    public class Adres
    {
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }
        public string KodPocztowyS { get; set; }
        public string Poczta { get; set; }
        public string Miejscowosc { get; set; }
        public string KodKraju { get; set; } = "PL";
        public string Telefon { get; set; }

        public string Linia1 => string.IsNullOrEmpty(NrLokalu) ? $"{Ulica} {NrDomu}".Trim() : $"{Ulica} {NrDomu}/{NrLokalu}".Trim();

        public override string ToString() => $"{Linia1}, {KodPocztowyS} {Poczta}".Trim(' ', ',');
    }

    public partial class CoreModule
    {
        private CoreModule(Session session) { Session = session; }

        public static CoreModule GetInstance(Session session) => session.GetModule(s => new CoreModule(s));

        public Session Session { get; }
    }
}
