/*
 * Checks that the document worker opens the shop's page for a commercial document by recording the
 * URL the browser launcher receives. Each case configures one account of a given platform and tags
 * a document with that account's type, name and shop ID. It builds the worker without its
 * constructor and puts a shell script named xdg-open first on PATH, which writes its first
 * argument to a file.
 */
using System;
using System.IO;
using System.Threading;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Handel;
using telverio.EcommerceSync.UI.Models.Tellatro;
using telverio.EcommerceSync.UI.Workers;
using Xunit;

namespace EcommerceSync.Tests
{
    /// <summary>The document's shop page opened in the browser (a stand-in xdg-open records the URL).</summary>
    [Collection(nameof(OpenInBrowserTests))]
    [CollectionDefinition(nameof(OpenInBrowserTests), DisableParallelization = true)]
    public class OpenInBrowserTests
    {
        /// <summary>
        /// The collection has parallelization off because PATH is changed for the whole process.
        /// The test runs only off Windows because it needs a shell script and Unix file modes.
        /// </summary>
        [Theory]
        [InlineData("Baselinker", "ZO", "https://panel-d.baselinker.com/orders.php#order:77")]
        [InlineData("Baselinker", "FV", "https://panel-d.baselinker.com/orders_invoices_edit.php?id=77")]
        [InlineData("Shoper", "ZO", "http://127.0.0.1:5000/panel/orders/view/id/77")]
        [InlineData("Apilo", "ZO", null)]
        [System.Runtime.Versioning.UnsupportedOSPlatform("windows")]
        public void OpensTheShopPageOfTheDocumentOrAnswersNotAvailable(string type, string symbol, string expectedUrl)
        {
            using var host = new TestHost();
            // These global settings name the document features through which the worker finds the
            // document's account, filled in below with the type and Sklep.
            host.SetConfig("DokFeatureAccountType", "KONTO TYP");
            host.SetConfig("DokFeatureAccountName", "KONTO");
            host.SetAccounts(new[] { ("Name", "Sklep"), ("Type", type), ("IsActive", "1"), ("ApiEntryPoint", "http://127.0.0.1:5000/webapi/rest/"),
                ("ApiAdminDirectory", "panel"), ("ZoSymbol", "ZO"), ("FvSymbol", "FV"), ("DokHandloweFeatureId", "SHOP ID") });
            DokumentHandlowy dokument = host.AddDokument(symbol, host.AddKontrahent("K"));
            dokument.Features["KONTO TYP"] = type;
            dokument.Features["KONTO"] = "Sklep";
            dokument.Features["SHOP ID"] = "77";

            // AfterConstructor skips the constructor and sets only the context and the loaded
            // account, so the worker knows account Sklep.
            var worker = TestHost.AfterConstructor<DokHandloweWorker>(Context.Empty.Clone(host.Session), host.LoadAccount("Sklep"));
            worker.Dokumenty = new[] { dokument };

            string dir = Directory.CreateTempSubdirectory().FullName, opened = Path.Combine(dir, "opened.txt");
            File.WriteAllText(Path.Combine(dir, "xdg-open"), $"#!/bin/sh\necho \"$1\" > '{opened}'\n");
            File.SetUnixFileMode(Path.Combine(dir, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                object result = worker.OpenInBrowser();

                // The platform with no page, Apilo here, answers with an error message box and the
                // check ends there.
                if (expectedUrl == null)
                {
                    Assert.Equal(MessageBoxInformationType.Error, ((MessageBoxInformation)result).Type);
                    return;
                }
                Assert.Null(result);
                // The script runs as its own process and may write after OpenInBrowser returns, so
                // this waits up to 600 × 50 ms, 30 seconds, for a non-empty file.
                for (int i = 0; i < 600 && (!File.Exists(opened) || new FileInfo(opened).Length == 0); i++)
                    Thread.Sleep(50);
                Assert.Equal(expectedUrl, File.ReadAllText(opened).Trim());
            }
            finally
            {
                // PATH is restored and the directory removed even when an assertion fails, so
                // later tests do not pick up the script.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }
    }
}
