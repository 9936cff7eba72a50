// Replacement for the shop APIs (Apilo, Baselinker, Pridarex B2B, Shoper, Sellasist) used by the add-on's
// tests and example, run as a program: `dotnet run --project stubs/EcommerceApi [-- --port N] [--demo]`
// prints the base URL, the credentials and the routes, and serves until Enter or Ctrl+C.
// --demo seeds a few sample records (through the same seeding methods that tests use).
using System;
using System.Linq;
using System.Threading;

namespace EcommerceApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int portIndex = Array.IndexOf(args, "--port");
            int port = portIndex >= 0 && portIndex + 1 < args.Length ? int.Parse(args[portIndex + 1]) : 0;
            using ApiServer server = ApiServer.Start(port);
            if (args.Contains("--demo")) Seed(server);

            Console.WriteLine($"EcommerceApi listening on {server.BaseUrl}");
            foreach (Platform p in server.Platforms)
            {
                Console.WriteLine($"  {server.Url(p.Prefix)}  token: {p.Token}");
                foreach (string route in p.Routes) Console.WriteLine("    " + route);
            }
            Console.WriteLine($"  Pridarex B2B client: {server.PridarexB2B.ClientId}/{server.PridarexB2B.ClientSecret}; " +
                $"Apilo client: {server.Apilo.ClientId}/{server.Apilo.ClientSecret}, code {server.Apilo.AuthorizationCode}; " +
                $"Shoper login: {server.Shoper.Login}/{server.Shoper.Password}");
            Console.WriteLine("Press Enter or Ctrl+C to stop.");

            using var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
            // Enter stops; with no console input (end of stream) only Ctrl+C or a signal stops.
            new Thread(() => { if (Console.ReadLine() != null) stop.Set(); }) { IsBackground = true }.Start();
            stop.Wait();
        }

        private static void Seed(ApiServer server)
        {
            server.PridarexB2B.AddOrderStatus("1", "Nowe");
            server.PridarexB2B.AddOrderStatus("2", "W realizacji");
            server.PridarexB2B.AddOrder("100", "1");
            server.PridarexB2B.AddUnit(new { id = 1, name = "sztuka", symbol = "szt" });
            server.Apilo.AddAttribute(new { name = "Kolor", type = 1, attributeFeatures = new[] { new { id = 1, value = "Biały" } } });
            server.Baselinker.AddSeries(1, "FV");
            server.Baselinker.AddOrderStatus(1, "Nowe");
            server.Shoper.AddProduct(new { code = "KUBEK", translations = new { pl_PL = new { name = "Kubek", active = true } }, stock = new { price = 19.99, stock = 5 } });
            server.Sellasist.AddProduct(new { title = "Kubek biały", price = 19.99, vat = 23, quantity = 5, symbol = "KUBEK", ean = "5900000000005", status = "1" });
            server.Sellasist.AddOrder(new { date = "2026-01-15 10:00:00", status = new { id = "1", name = "Nowe" }, email = "jan@example.com", total = 39.98 });
            server.Sellasist.AddInvoice(new { number = "FV/1/2026", issue_date = "2026-01-15", order_id = "1", total = 39.98, currency = "PLN" });
        }
    }
}
