// Stand-in for the host ERP's SDK: progress of a running action (Soneta.Tools). Here it only keeps the last values.
using Soneta.Types;

namespace Soneta.Tools
{
    public static class TraceInfo
    {
        public static string LastProgress { get; private set; }
        public static Percent LastProgressBar { get; private set; }

        public static void WriteProgress(string text) => LastProgress = text;

        public static void SetProgressBar(Percent percent) => LastProgressBar = percent;
    }
}
