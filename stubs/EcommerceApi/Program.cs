// Replacement for the shop APIs (Apilo, Baselinker, Pridarex B2B, Shoper, Sellasist) that the add-on calls:
// one HttpListener on 127.0.0.1, a path prefix per platform, data kept in memory.
using System;

namespace EcommerceApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine("EcommerceApi: not started yet.");
        }
    }
}
