// Stand-in for the host ERP's SDK: the user's code files ("Dodatkowy kod do kompilacji") and the cache of
// their compiled assemblies. The stand-in compiles nothing: a code file's class is looked up among the
// assemblies already loaded (e.g. a test class standing in for the compiled code file).
using System;
using System.Linq;
using Soneta.Business;
using Soneta.Business.Compiler;

namespace Soneta.Core
{
    /// <summary>A code file; its class is "Namespace.Identifier" in the compiled project.</summary>
    public class CodeFile : Row
    {
        public string Name { get; set; }
        public string Namespace { get; set; }
        public string Identifier { get; set; }

        public CodeProject GetProject() => new CodeProject(Name);
    }

    public partial class CoreModule
    {
        private Table<CodeFile> codeFiles;

        public Table<CodeFile> CodeFiles => codeFiles ??= new Table<CodeFile>(Session);
    }
}

namespace Soneta.Business.Compiler
{
    public class CodeProject
    {
        public CodeProject(string name) { }
    }

    public class AssemblyCache
    {
        /// <summary>The class of that name in the loaded assemblies, or null.</summary>
        public Type GetType(CodeProject project, string className) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
    }
}

namespace Soneta.Business
{
    public partial class Session
    {
        public AssemblyCache AssemblyCache { get; } = new AssemblyCache();
    }
}
