// Replacement for the shop APIs (Apilo, Baselinker, Pridarex B2B, Shoper, Sellasist) used by the add-on's
// tests and example, run as a program: `dotnet run --project stubs/EcommerceApi [-- --port N]`
// prints the base URL, the credentials and the routes, and serves until Enter or Ctrl+C.
using System;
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

            Console.WriteLine($"EcommerceApi listening on {server.BaseUrl}");
            foreach (Platform p in server.Platforms)
            {
                Console.WriteLine($"  {server.Url(p.Prefix)}  token: {p.Token}");
                foreach (string route in p.Routes) Console.WriteLine("    " + route);
            }
            Console.WriteLine($"  Pridarex B2B client: {server.PridarexB2B.ClientId}/{server.PridarexB2B.ClientSecret}; " +
                $"Shoper login: {server.Shoper.Login}/{server.Shoper.Password}");
            Console.WriteLine("Press Enter or Ctrl+C to stop.");

            using var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
            // Enter stops; with no console input (end of stream) only Ctrl+C or a signal stops.
            new Thread(() => { if (Console.ReadLine() != null) stop.Set(); }) { IsBackground = true }.Start();
            stop.Wait();
        }
    }
}
