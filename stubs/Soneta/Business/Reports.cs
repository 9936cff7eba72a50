// Stand-in for the host ERP's SDK: the report service that prints a row (here: a sales document) to a
// file. It renders a small but valid PDF of the document in the report's context: its number, date,
// buyer, recipient and lines with the gross total.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Soneta.Handel;

namespace Soneta.Business.UI
{
    public enum ReportResultFormat
    {
        Pdf
    }

    /// <summary>Where an ASPX template is read from.</summary>
    public enum AspxSource
    {
        File
    }

    /// <summary>What to print and how: the template, the format and the context holding the printed row.</summary>
    public class ReportResult
    {
        public ReportResultFormat Format { get; set; }
        public bool SilentProgress { get; set; }
        public AspxSource TemplateFileSource { get; set; }
        public string TemplateFileName { get; set; }
        /// <summary>Type of the printed row (XtraReports templates).</summary>
        public Type DataType { get; set; }
        public Context Context { get; set; }
    }

    public interface IReportService
    {
        /// <summary>The printout as a stream positioned at its start.</summary>
        Stream GenerateReport(ReportResult reportResult);
    }

    /// <summary>The session's report service: prints the DokumentHandlowy of the report's context to a PDF.</summary>
    public class ReportService : IReportService
    {
        public Stream GenerateReport(ReportResult reportResult)
        {
            if (reportResult == null)
                throw new ArgumentNullException(nameof(reportResult));
            if (reportResult.Format != ReportResultFormat.Pdf)
                throw new NotSupportedException($"Format wydruku '{reportResult.Format}' nie jest obsługiwany.");
            if (string.IsNullOrEmpty(reportResult.TemplateFileName))
                throw new InvalidOperationException("Nie podano szablonu wydruku.");
            if (!(reportResult.Context?[typeof(DokumentHandlowy)] is DokumentHandlowy dokument))
                throw new InvalidOperationException("Kontekst wydruku nie zawiera dokumentu handlowego.");

            // The template named in reportResult is only checked for being set and is never read:
            // this stub always lays out the printout the same way, while a real report service
            // builds the printout from the given template.
            return new MemoryStream(SimplePdf.Write(GetLines(dokument, reportResult.Context)));
        }

        private static List<string> GetLines(DokumentHandlowy dokument, Context context)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            bool duplikat = (context[typeof(ParametryWydrukuDokumentu)] as ParametryWydrukuDokumentu)?.Duplikat == true
                || (context[typeof(Soneta.Handel.Reports.SprzedazSnippet.MyParametryWydruku)] as Soneta.Handel.Reports.SprzedazSnippet.MyParametryWydruku)?.Duplikat == true;

            var lines = new List<string>
            {
                $"{dokument.Definicja?.Nazwa ?? dokument.Definicja?.Symbol ?? "Dokument"} {dokument.Numer.NumerPelny}",
                duplikat ? "DUPLIKAT" : "ORYGINAŁ",
                $"Data: {dokument.Data}",
                ""
            };
            lines.AddRange(Party("Nabywca", dokument.DaneKontrahenta));
            if (dokument.OdbiorcaMiejsceDostawy != null)
                lines.Add($"Miejsce dostawy: {dokument.OdbiorcaMiejsceDostawy.Nazwa}, {dokument.OdbiorcaMiejsceDostawy.Adres}");
            else if (dokument.Odbiorca != null && dokument.Odbiorca != dokument.Kontrahent)
                lines.AddRange(Party("Odbiorca", dokument.DaneOdbiorcy));
            lines.Add("");

            string header = $"{"Lp",-4}{"Kod",-14}{"Nazwa",-32}{"Ilość",10}{"Cena brutto",14}{"Wartość brutto",16}";
            lines.Add(header);
            lines.Add(new string('-', header.Length));
            int lp = 0;
            foreach (PozycjaDokHandlowego pozycja in dokument.Pozycje)
            {
                lp++;
                string nazwa = pozycja.Towar?.Nazwa ?? "";
                lines.Add($"{lp,-4}{Cut(pozycja.Towar?.Kod, 13),-14}{Cut(nazwa, 31),-32}" +
                    $"{(pozycja.Ilosc.Value.ToString("0.###", ci) + " " + pozycja.Ilosc.Symbol).Trim(),10}" +
                    $"{pozycja.CenaBruttoPoRabacie.Value.ToString("0.00", ci),14}{pozycja.BruttoCy.Value.ToString("0.00", ci),16}");
            }
            lines.Add(new string('-', header.Length));
            lines.Add($"Razem brutto: {dokument.BruttoCy}");
            return lines;
        }

        private static IEnumerable<string> Party(string caption, HandelModule.DaneKontrahentaRow dane)
        {
            yield return $"{caption}: {dane?.Nazwa}";
            if (!string.IsNullOrEmpty(dane?.NIP))
                yield return $"  NIP: {dane.NIP}";
            if (dane?.Adres != null)
                yield return $"  {dane.Adres}";
        }

        private static string Cut(string text, int length) => text == null ? "" : text.Length <= length ? text : text.Substring(0, length);
    }

    /// <summary>Writes lines of text to a PDF (A4 pages, Courier, WinAnsi; letters outside it lose their marks).</summary>
    internal static class SimplePdf
    {
        private const int LinesPerPage = 64;

        public static byte[] Write(IList<string> lines)
        {
            var pages = lines.Chunk(LinesPerPage).ToList();
            if (pages.Count == 0)
                pages.Add(Array.Empty<string>());

            // 1 catalog, 2 page tree, 3 font, then a page and its content for each page.
            var objects = new List<byte[]>
            {
                Bytes("<< /Type /Catalog /Pages 2 0 R >>"),
                Bytes($"<< /Type /Pages /Kids [{string.Join(" ", pages.Select((_, i) => $"{4 + 2 * i} 0 R"))}] /Count {pages.Count} >>"),
                Bytes("<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>")
            };
            for (int i = 0; i < pages.Count; i++)
            {
                var content = new StringBuilder("BT\n/F1 9 Tf\n12 TL\n40 800 Td\n");
                foreach (string line in pages[i])
                    content.Append('(').Append(Escape(line)).Append(") Tj T*\n");
                content.Append("ET");
                byte[] stream = Bytes(content.ToString());
                objects.Add(Bytes($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {5 + 2 * i} 0 R >>"));
                objects.Add(Bytes($"<< /Length {stream.Length} >>\nstream\n").Concat(stream).Concat(Bytes("\nendstream")).ToArray());
            }

            using var pdf = new MemoryStream();
            void Put(byte[] b) => pdf.Write(b, 0, b.Length);
            Put(Bytes("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n"));
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Position);
                Put(Bytes($"{i + 1} 0 obj\n"));
                Put(objects[i]);
                Put(Bytes("\nendobj\n"));
            }
            long xref = pdf.Position;
            var table = new StringBuilder($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                table.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            table.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            Put(Bytes(table.ToString()));
            return pdf.ToArray();
        }

        private static string Escape(string line)
        {
            var sb = new StringBuilder();
            foreach (char c in Plain(line ?? ""))
            {
                if (c == '\\' || c == '(' || c == ')')
                    sb.Append('\\');
                sb.Append(c < 32 || c > 126 ? '?' : c);
            }
            return sb.ToString();
        }

        /// <summary>"Zażółć" → "Zazolc": marks dropped, ł/Ł as l/L.</summary>
        private static string Plain(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text.Replace('ł', 'l').Replace('Ł', 'L').Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            return sb.ToString();
        }

        private static byte[] Bytes(string text) => Encoding.Latin1.GetBytes(text);
    }
}
