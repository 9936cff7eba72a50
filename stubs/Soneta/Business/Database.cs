// Stand-in for the host ERP's SDK: an in-memory database shared by the sessions of one Login.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soneta.Business
{
    /// <summary>All rows and the configuration store of one company database, kept in memory.</summary>
    public class Database
    {
        private readonly List<Row> rows = new List<Row>();
        private int lastId;

        public Database(string name = "Demo") { Name = name; }

        public string Name { get; }

        /// <summary>The configuration store: named values, keyed "node/name".</summary>
        public Dictionary<string, string> Config { get; } = new Dictionary<string, string>();

        /// <summary>The operator that logs in; the service operator is "Administrator".</summary>
        public string Operator { get; } = "Administrator";

        internal IEnumerable<T> Rows<T>() where T : Row => rows.OfType<T>().ToList();

        internal void Add(Row row)
        {
            if (row.ID == 0)
                row.ID = ++lastId;
            if (!rows.Contains(row))
                rows.Add(row);
        }

        public Login Login() => new Login(this);
    }

    public class Login
    {
        public Login(Database database) { Database = database; }

        public Database Database { get; }

        public string Operator => Database.Operator;

        public Session CreateSession(bool readOnly, bool config) => CreateSession(readOnly, config, null);

        public Session CreateSession(bool readOnly, bool config, string name) => new Session(this, readOnly, name);
    }

    public interface ITransaction : IDisposable
    {
        void Commit();
    }

    public interface ISessionable
    {
        Session Session { get; }
    }

    public partial class Session : IDisposable, IServiceProvider
    {
        private readonly Dictionary<Type, object> modules = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        internal Session(Login login, bool readOnly, string name)
        {
            Login = login;
            ReadOnly = readOnly;
            services[typeof(UI.IReportService)] = new UI.ReportService();
        }

        public Login Login { get; }
        public bool ReadOnly { get; }
        public Database Database => Login.Database;

        public ITransaction Logout(bool editable)
        {
            if (editable && ReadOnly)
                throw new InvalidOperationException("Sesja tylko do odczytu nie może być edytowana.");
            return new Transaction();
        }

        /// <summary>
        /// This only rejects a read-only session. Rows already reach the shared database on AddRow,
        /// so nothing is left to write, whereas the host's Save writes the session's changes.
        /// </summary>
        public void Save()
        {
            if (ReadOnly)
                throw new InvalidOperationException("Nie można zapisać sesji tylko do odczytu.");
        }

        /// <summary>Tells the host's views to refresh; nothing to refresh here.</summary>
        public void InvokeChanged() { }

        internal void CheckWritable()
        {
            if (ReadOnly)
                throw new InvalidOperationException("Nie można dodawać ani usuwać wierszy w sesji tylko do odczytu.");
        }

        /// <summary>Module singleton of this session.</summary>
        public T GetModule<T>(Func<Session, T> create) where T : class
        {
            if (!modules.TryGetValue(typeof(T), out object module))
                modules[typeof(T)] = module = create(this);
            return (T)module;
        }

        public object GetService(Type serviceType) => services.TryGetValue(serviceType, out object s) ? s : null;

        public void Dispose() { }

        private class Transaction : ITransaction
        {
            /// <summary>
            /// Commit does nothing in this stub. In the host it applies the transaction's changes
            /// to the session.
            /// </summary>
            public void Commit() { }
            public void Dispose() { }
        }
    }
}
