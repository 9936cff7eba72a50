// Stand-in for the host ERP's SDK: progress of a running action (Soneta.Tools). The host shows it in its
// progress window; this stand-in has no window, so it shows nothing.
using Soneta.Types;

namespace Soneta.Tools
{
    public static class TraceInfo
    {
        public static void WriteProgress(string text) { }

        public static void SetProgressBar(Percent percent) { }
    }
}
