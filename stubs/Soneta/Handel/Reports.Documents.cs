// Stand-in for the host ERP's SDK: the sales reports namespace that the order body imports.
namespace Soneta.Handel.Reports
{
    internal static class ReportsNamespace { }
}
