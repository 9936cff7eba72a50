// Stand-in for the host ERP's SDK: the configuration store, named values kept in the database.
using Soneta.Business;

namespace Soneta.Business.App
{
    public static class Configuration
    {
        /// <summary>The value stored under node/name, or the default when none is stored.</summary>
        public static string GetValue(Session session, string node, string name, string defaultValue = "") =>
            session.Database.Config.TryGetValue(node + "/" + name, out string value) ? value : defaultValue;

        public static void SetValue(Session session, string node, string name, string value) =>
            session.Database.Config[node + "/" + name] = value;
    }
}
