/*
 * Helpers that every Sync class uses for its counters, result boxes and writes. A run starts with
 * NewCounters, increments keys while it goes, and ends with GetResultMbox; writes go through
 * SaveInEditSession so each one is committed and saved in its own session.
 */
using Soneta.Business;
using Soneta.Business.UI;
using System;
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
            // All five keys start at 0 so the ++ in the loops never meets a missing key, which
            // would throw.
            return new[] { SyncCounters.Total, SyncCounters.Added, SyncCounters.Updated, SyncCounters.Skipped, SyncCounters.Errors }.ToDictionary(c => c, c => 0);
        }

        public static MessageBoxInformation GetResultMbox(ConfigAccount configAccount, string operation, Dictionary<SyncCounters, int> counters)
        {
            string text = $"{operation} - konto '{configAccount.Name}': wszystkich: {counters[SyncCounters.Total]}, dodanych: {counters[SyncCounters.Added]}, zaktualizowanych: {counters[SyncCounters.Updated]}, pominiętych: {counters[SyncCounters.Skipped]}, błędów: {counters[SyncCounters.Errors]}.";
            // Only errors make the box a warning; skipped items still give an information box.
            return ToolsModel.GetMbox("Synchronizacja e-commerce...", text, counters[SyncCounters.Errors] > 0 ? MessageBoxInformationType.Warning : MessageBoxInformationType.Information);
        }

        /// <summary>Runs the writes in a separate editable session that is saved on its own, and returns their result.</summary>
        public static T SaveInEditSession<T>(Session session, Func<Session, T> write)
        {
            // The new session is disposed when the method ends, whether or not the write
            // succeeded.
            using (Session editSession = session.Login.CreateSession(false, false, "EcommerceSync"))
            {
                T result;
                using (ITransaction transaction = editSession.Logout(true))
                {
                    // If the write throws, Commit and Save are not reached and the exception goes
                    // to the caller.
                    result = write(editSession);
                    transaction.Commit();
                }
                // Saved only after the transaction is committed.
                editSession.Save();
                return result;
            }
        }

        public static void SaveInEditSession(Session session, Action<Session> write)
        {
            // Wraps the action to return a dummy value so both overloads share one path.
            SaveInEditSession(session, s => { write(s); return true; });
        }

        public static MessageBoxInformation GetNotAvailableMbox(ConfigAccount configAccount)
        {
            // The account's type is named in the message so the user sees which platform lacks the
            // function.
            return ToolsModel.GetMbox("Błąd", $"Funkcja nie jest dostępna dla typu '{configAccount.Type}'.", MessageBoxInformationType.Error);
        }
    }
}
