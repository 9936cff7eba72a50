/*
 * Renders a trade document to a PDF file in the temp folder using a configured print template.
 * GenerateDokumentPdf clones an empty context onto the document's session.
 * SetReportResultAndContextProperties then fills a PDF report request and places the document and
 * print parameters into that context. The session's report service renders the request to a
 * stream, which is copied to disk. The document and both parameter types are then removed from the
 * context, and the file path is returned.
 */
using System;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Handel;
using static Soneta.Handel.Reports.SprzedazSnippet;
using Microsoft.Extensions.DependencyInjection;
using System.IO;
using Soneta.Tools;

namespace telverio.EcommerceSync.UI.Models.Tellatro
{
    public class SyncDokHandloweHelpers
    {
        /// <summary>
        /// Both branches require AspxPath and throw if it is empty. The ASPX mechanism loads it as
        /// a template file and uses ParametryWydrukuDokumentu. Any other mechanism binds the
        /// template to DokumentHandlowy and sets MyParametryWydruku only in some cases.
        /// </summary>
        public static ReportResult SetReportResultAndContextProperties(DokumentHandlowy dok, ConfigAccount configAccount, Context context, ConfigExportFvTemplate template, bool silentProgress)
        {
            ReportResult reportResult = new ReportResult()
            {
                Format = ReportResultFormat.Pdf,
                SilentProgress = silentProgress
            };

            // Jeżeli mechanizm raportowania dla definicji dokumentu ustawiony jest na ASPX
            if (template.MechanizmRaportowania == ConfigExportFvTemplateType.ASPX)
            {
                if (String.IsNullOrEmpty(template.AspxPath))
                {
                    throw new Exception($"Szablon dla definicji dokumentu '{template.SymbolDokumentu}' nie ma uzupełnionego pola Ścieżka do szablonu.");
                }

                reportResult.TemplateFileSource = AspxSource.File;
                reportResult.TemplateFileName = template.AspxPath;

                // Ustawiamy wartości domyślne dla wydruku
                ParametryWydrukuDokumentu printParams = new ParametryWydrukuDokumentu(context)
                {
                    Oryginał = configAccount.ZoEksportFvPrintParamOryginal,
                    Duplikat = configAccount.ZoEksportFvPrintParamDuplikat,
                    IloscKopii = configAccount.ZoEksportFvPrintParamKopie
                };
                context.Set(printParams);
            }
            else
            {
                if (String.IsNullOrEmpty(template.AspxPath))
                {
                    throw new Exception($"Szablon dla definicji dokumentu '{template.SymbolDokumentu}' nie ma uzupełnionego pola Ścieżka do szablonu.");
                }

                reportResult.DataType = typeof(DokumentHandlowy);
                // The name check below is exact and case-sensitive, so a value with a folder or
                // different casing gets parameters only when SetDefaultSnippetParams is true.
                reportResult.TemplateFileName = template.AspxPath;

                // Szablon Sprzedaz.repx wymaga obiektu MyParametryWydruku 
                if (reportResult.TemplateFileName == "Sprzedaz.repx" || template.SetDefaultSnippetParams)
                {
                    // Ustawiamy wartości domyślne dla wydruku
                    MyParametryWydruku printParams = new MyParametryWydruku(context)
                    {
                        Duplikat = configAccount.ZoEksportFvPrintParamDuplikat,
                        Rabat = configAccount.ZoEksportFvPrintParamRabat,
                        WgCen = configAccount.ZoEksportFvPrintParamWgCen,
                        DrukujZmianyNabywcyOdbiorcy = configAccount.ZoEksportFvPrintParamDrukujZmianyNabywcyOdbiorcy
                    };
                    context.Set(printParams);
                }
            }

            // This happens in both branches, so the template can find the document in the context
            // whichever mechanism was chosen.
            context.Set(dok);
            reportResult.Context = context;

            return reportResult;
        }

        public static string GenerateDokumentPdf(DokumentHandlowy dokument, ConfigAccount configAccount, ConfigExportFvTemplate template, bool silentProgress)
        {
            // Only "/" is replaced, so a number like "FV/1/A" yields "FV-1-A-" plus a timestamp
            // down to hundredths of a second and ".pdf". This keeps the number from adding folder
            // levels to the path.
            string fileName = dokument.Numer.NumerPelny.Replace("/", "-") + "-" + DateTime.Now.ToString("yyyyMMddHHmmssff") + ".pdf";

            // Path.GetTempPath ends with a separator, so plain concatenation forms a valid path.
            string tempPath = Path.GetTempPath() + fileName;

            // Generujemy PDF z szablonu FV
            Context ctx = Context.Empty.Clone(dokument.Session);
            ReportResult reportResult = SetReportResultAndContextProperties(dokument, configAccount,
              ctx, template, silentProgress);
            // The session serves as the service provider, and GetRequiredService throws if no
            // report service is registered.
            IReportService reportService = ServiceProviderServiceExtensions
                 .GetRequiredService<IReportService>(dokument.Session);
            // The using block disposes the rendered stream once its contents are written to
            // tempPath.
            using (Stream result = reportService.GenerateReport(reportResult))
            {
                CoreTools.StreamCopyToFile(result, tempPath);
            }

            // Wyczyszczamy obiekty z kontekstu
            ctx.Remove(typeof(DokumentHandlowy));
            // Both parameter types are removed, although a given call sets at most one of them.
            ctx.Remove(typeof(ParametryWydrukuDokumentu));
            ctx.Remove(typeof(MyParametryWydruku));

            // The file stays in the temp folder, and only its path is returned.
            return tempPath;
        }
    }
}
