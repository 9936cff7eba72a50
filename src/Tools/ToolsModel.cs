/*
 * Shared helpers for the add-on: message boxes, timestamped lines appended to a log file, lenient
 * parsing of numbers and dates from text, street and NIP formatting, and the Basic authorization
 * value of an account. Every log writer here ends in appendLog, which picks the directory and
 * serialises the writes through one static lock. The parsers return 0 or Date.Empty for bad input
 * instead of throwing, so callers cannot tell a bad value from a real zero or an empty date.
 */
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Types;
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace telverio.EcommerceSync.UI.Models.Tools
{
    public static class ToolsModel
    {
        /// <summary>
        /// Shared by every appendLog call, so threads of this process do not interleave lines in
        /// the same file; it has no effect on other processes writing the same log.
        /// </summary>
        private static readonly object logLock = new object();

        public static MessageBoxInformation GetMbox(string caption, string text, MessageBoxInformationType type)
        {
            return new MessageBoxInformation(caption) { Text = text, Type = type };
        }

        public static void SaveTellatroError(Exception ex)
        {
            // Concatenation uses the exception's ToString, so the type, the message and the stack
            // trace all reach the log.
            SaveTellatroLog("BŁĄD: " + ex);
        }

        public static void SaveTellatroLog(string message)
        {
            appendLog("EcommerceSync.log", message);
        }

        /// <summary>
        /// Appends the message (or the error) to the log in the given logs directory, else in the one the
        /// add-on's settings give when logging is on, else in the temp directory.
        /// </summary>
        public static void SaveLog(string message, string logsPath, Session session, int logType, string methodName, Exception ex)
        {
            // The directory is chosen in this order: the given logsPath; then LogiDirPath, but
            // only when a session is given and LogiEnable reads "1"; otherwise null. A null or
            // empty result sends the log to the temp directory in appendLog.
            string dir = !string.IsNullOrEmpty(logsPath) ? logsPath : session != null && TellatroConfig.GetLogiEnable(session) ? TellatroConfig.GetLogiDirPath(session) : null;
            // For example, logType 2, methodName "Import", message "ok" and no exception give "[2]
            // Import: ok".
            string text = $"[{logType}] {methodName}: {message}{(ex != null ? " " + ex : "")}";
            appendLog("EcommerceSync.log", text, dir);
        }

        private static void appendLog(string fileName, string message, string dir = null)
        {
            dir = string.IsNullOrEmpty(dir) ? Path.GetTempPath() : dir;
            lock (logLock)
            {
                // CreateDirectory does nothing when the folder exists, so the first write to a
                // newly configured folder also works; I/O errors are not caught and reach the
                // caller.
                Directory.CreateDirectory(dir);
                // Each line starts with the local time as yyyy-MM-dd HH:mm:ss and ends with a
                // newline.
                File.AppendAllText(Path.Combine(dir, fileName), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
            }
        }

        public static int ParseStringToInt(string text)
        {
            // Trimmed and read with the invariant culture: " 42 " gives 42; null, "", "4.5" or a
            // value beyond the int range give 0.
            return int.TryParse(text?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
        }

        public static decimal ParseStringToDecimal(string text)
        {
            // Commas become dots, so "12,50" and "12.50" both give 12.50. A text holding both
            // signs, such as "1,234.5", becomes "1.234.5" and gives 0.
            return decimal.TryParse(text?.Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) ? value : 0m;
        }


        /// <summary>Reads a date such as "2024-05-01" or "2024-05-01 12:30:00"; empty or bad text gives Date.Empty.</summary>
        public static Date ParseStringToDate(string text)
        {
            return DateTime.TryParse(text?.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime value) ? new Date(value) : Date.Empty;
        }

        public static int ParseDateToUnixInt(DateTime date)
        {
            // The value is treated as local time whatever its Kind, so the seconds depend on the
            // machine's time zone; the long result is narrowed to int.
            return (int)new DateTimeOffset(DateTime.SpecifyKind(date, DateTimeKind.Local)).ToUnixTimeSeconds();
        }

        public static string ParseUlicaNrToString(string ulica, string nrDomu, string nrLokalu)
        {
            // For example, "Polna", "5" and "3" give "Polna 5/3", and no flat number gives "Polna
            // 5"; Trim drops the stray space when the street or the number is empty.
            string nr = string.IsNullOrEmpty(nrLokalu) ? nrDomu : $"{nrDomu}/{nrLokalu}";
            return $"{ulica} {nr}".Trim();
        }

        /// <summary>The NIP with only its digits and letters (country prefix kept).</summary>
        public static string ClearNip(string nip)
        {
            // For example, "PL 123-456-78-90" gives "PL1234567890"; null gives "".
            StringBuilder sb = new StringBuilder();
            foreach (char c in nip ?? "")
                if (char.IsLetterOrDigit(c))
                    sb.Append(c);
            return sb.ToString();
        }


        public static string GetBasicAuthBase64(Tellatro.ConfigAccount configAccount)
        {
            // The UTF-8 bytes of "clientId:secret" in Base64, the credential part of a Basic
            // Authorization header, without the "Basic " word.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes($"{configAccount.ApiClientId}:{configAccount.ApiClientSecret}"));
        }
    }

    public static class StringExtensions
    {
        /// <summary>True for null, "" and a text that reads as the number zero ("0", "0.00").</summary>
        public static bool IsNullOrEmptyOrZero(this string text)
        {
            // A whitespace-only or non-numeric text such as "abc" gives false; only texts that
            // parse to zero with the invariant culture give true.
            return string.IsNullOrEmpty(text) || decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) && value == 0m;
        }
    }
}
