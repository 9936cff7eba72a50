using Soneta.Business.UI;
using System.Collections.Generic;
using System.Linq;
using telverio.EcommerceSync.UI.Models.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    /// <summary>Result boxes shared by the Sync classes: the run's counters and the "not available" error.</summary>
    public static class SyncTools
    {
        public static Dictionary<SyncCounters, int> NewCounters()
        {
            return new[] { SyncCounters.Total, SyncCounters.Added, SyncCounters.Updated, SyncCounters.Skipped, SyncCounters.Errors }.ToDictionary(c => c, c => 0);
        }

        public static MessageBoxInformation GetResultMbox(ConfigAccount configAccount, string operation, Dictionary<SyncCounters, int> counters)
        {
            string text = $"{operation} - konto '{configAccount.Name}': wszystkich: {counters[SyncCounters.Total]}, dodanych: {counters[SyncCounters.Added]}, zaktualizowanych: {counters[SyncCounters.Updated]}, pominiętych: {counters[SyncCounters.Skipped]}, błędów: {counters[SyncCounters.Errors]}.";
            return ToolsModel.GetMbox("Synchronizacja e-commerce...", text, counters[SyncCounters.Errors] > 0 ? MessageBoxInformationType.Warning : MessageBoxInformationType.Information);
        }

        public static MessageBoxInformation GetNotAvailableMbox(ConfigAccount configAccount)
        {
            return ToolsModel.GetMbox("Błąd", $"Funkcja nie jest dostępna dla typu '{configAccount.Type}'.", MessageBoxInformationType.Error);
        }
    }
}
