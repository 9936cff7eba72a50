// The start: does the host's part and no more. It builds an in-memory company database, stores the
// accounts from accounts.xml in the configuration store, finds the add-on's registrations and
// creates each registered worker on its list with a few selected rows, as the host does when it
// shows that list, and the registered web API with its session, then prints what comes back.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Soneta.Business;
using Soneta.Business.App;
using Soneta.CRM;
using Soneta.Handel;
using Soneta.Magazyny;
using Soneta.Towary;
using Soneta.Types;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            using var server = EcommerceApi.ApiServer.Start();
            Database database = new Database("Demo");
            Login login = database.Login();
            Assembly addOn = typeof(telverio.EcommerceSync.UI.Models.Tellatro.ConfigAccount).Assembly;

            using (Session session = login.CreateSession(false, true))
            {
                string accounts = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "accounts.xml")).Replace("http://127.0.0.1:0/", server.BaseUrl);
                Configuration.SetValue(session, "EcommerceSync", "ConfigAccounts", accounts);
                seed(session);
                session.Save();
            }

            foreach (WorkerAttribute registration in addOn.GetCustomAttributes<WorkerAttribute>())
            {
                Console.WriteLine($"{registration.WorkerType.Name} on {registration.DataType?.Name}:");
                using Session session = login.CreateSession(false, false);
                Context cx = Context.Empty.Clone(session);
                try
                {
                    object worker = Activator.CreateInstance(registration.WorkerType, cx);
                    foreach (PropertyInfo property in registration.WorkerType.GetProperties().Where(p => p.GetCustomAttribute<ContextAttribute>() != null))
                        property.SetValue(worker, selectedRows(session, property.PropertyType));
                    foreach (MethodInfo action in registration.WorkerType.GetMethods().Where(m => m.GetCustomAttribute<ActionAttribute>() != null))
                        Console.WriteLine($"  {action.GetCustomAttribute<ActionAttribute>().Path}");
                }
                catch (TargetInvocationException ex)
                {
                    Console.WriteLine("  " + ex.InnerException.Message);
                }
            }

            // The goods card: each page form of the add-on for Towar is opened on a good, its data context
            // ("{new Type}") created on the card's context, as the host does when it shows the card.
            foreach (string resource in addOn.GetManifestResourceNames().Where(n => n.StartsWith("Towar.") && n.EndsWith(".pageform.xml")))
            {
                using Session session = login.CreateSession(false, false);
                Towar towar = TowaryModule.GetInstance(session).Towary.First();
                string dataContext = XDocument.Load(addOn.GetManifestResourceStream(resource)).Descendants("Page").First().Attribute("DataContext").Value;
                Type pageType = addOn.GetTypes().Single(t => t.Name == dataContext.Trim('{', '}').Substring("new ".Length));
                Console.WriteLine($"{resource} ({pageType.Name}) on {towar.Kod}:");
                try
                {
                    object page = Activator.CreateInstance(pageType, Context.Empty.Clone(session).Set(towar));
                    pageType.GetProperty("Towar").SetValue(page, towar);
                    Console.WriteLine("  visible: " + pageType.GetMethod("IsVisible").Invoke(page, null));
                }
                catch (TargetInvocationException ex)
                {
                    Console.WriteLine("  " + ex.InnerException.Message);
                }
            }

            // The web API: the host creates the registered class with its session and calls the published methods.
            foreach (ServiceAttribute registration in addOn.GetCustomAttributes<ServiceAttribute>())
            {
                Console.WriteLine($"{registration.ImplementationType.Name} as {registration.ServiceType.Name}:");
                using Session session = login.CreateSession(false, false);
                var api = (telverio.EcommerceSync.UI.Api.IEcommerceSyncApi)Activator.CreateInstance(registration.ImplementationType, session);
                try
                {
                    Console.WriteLine("  " + api.ImportOrders("Sellasist", null));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  " + ex.Message);
                }
            }
        }

        /// <summary>The rows the user selected on the list: all rows of the element type here.</summary>
        private static object selectedRows(Session session, Type arrayType)
        {
            Type rowType = arrayType.GetElementType();
            object[] rows = rowType == typeof(Towar) ? TowaryModule.GetInstance(session).Towary.ToArray()
                : rowType == typeof(Kontrahent) ? CRMModule.GetInstance(session).Kontrahenci.ToArray()
                : HandelModule.GetInstance(session).DokHandlowe.ToArray();
            Array result = Array.CreateInstance(rowType, rows.Length);
            Array.Copy(rows, result, rows.Length);
            return result;
        }

        private static void seed(Session session)
        {
            HandelModule hm = HandelModule.GetInstance(session);
            Magazyn magazyn = hm.Magazyny.Magazyny.AddRow(new Magazyn { Symbol = "MAG", Nazwa = "Magazyn główny" });
            DefinicjaCeny cena = hm.Towary.DefinicjeCen.AddRow(new DefinicjaCeny { Nazwa = "Podstawowa" });
            DefDokHandlowego zo = hm.DefDokHandlowych.AddRow(new DefDokHandlowego { Symbol = "ZO", Nazwa = "Zamówienie od odbiorcy" });
            foreach (var (kod, nazwa, brutto) in new[] { ("KUBEK", "Kubek biały", 19.99), ("TALERZ", "Talerz płaski", 29.90) })
            {
                Towar towar = hm.Towary.Towary.AddRow(new Towar { Kod = kod, Nazwa = nazwa, EAN = "590000000" + kod.Length });
                towar.Ceny[cena].Brutto = new DoubleCy(brutto);
                towar.Features["E-SKLEP"] = true;
            }
            Kontrahent kontrahent = CRMModule.GetInstance(session).Kontrahenci.AddRow(new Kontrahent { Kod = "ABC", Nazwa = "ABC Sp. z o.o.", NIP = "5250000000" });
            DokumentHandlowy dokument = hm.DokHandlowe.AddRow(new DokumentHandlowy { Definicja = zo, Kontrahent = kontrahent, Magazyn = magazyn });
            dokument.Numer.NumerPelny = "ZO/1/2026";
            hm.PozycjeDokHan.AddRow(new PozycjaDokHandlowego { Dokument = dokument, Towar = hm.Towary.Towary.WgKodu["KUBEK"], Ilosc = new Quantity(2) });
        }
    }
}
