// Stand-in for the host ERP's SDK: namespaces that the add-on imports, with the few members it uses.
using System;
using System.IO;

namespace Soneta.Tools
{
    public static class CoreTools
    {
        public static void StreamCopyToFile(Stream stream, string path)
        {
            using FileStream file = File.Create(path);
            stream.CopyTo(file);
        }
    }
}

namespace Soneta.Kasa
{
    internal static class KasaNamespace { }
}

namespace Soneta.Ksiega.FormaPlatnosci
{
    internal static class FormaPlatnosciNamespace { }
}
