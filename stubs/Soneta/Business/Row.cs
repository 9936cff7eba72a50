// Stand-in for the host ERP's SDK: rows, their features, tables and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Soneta.Types;

namespace Soneta.Business
{
    public abstract class Row : ISessionable
    {
        protected Row()
        {
            Features = new FeatureCollection();
        }

        public int ID { get; internal set; }
        public Session Session { get; internal set; }
        public FeatureCollection Features { get; }

        /// <summary>Attaches the row to the session's database (used by Table.AddRow).</summary>
        internal void Attach(Session session)
        {
            session.CheckWritable();
            Session = session;
            session.Database.Add(this);
        }

        public override string ToString() => GetType().Name + ":" + ID;
    }

    /// <summary>Features (user-defined fields) of a row, by name.</summary>
    public class FeatureCollection : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal FeatureCollection() { }

        public object this[string name]
        {
            get
            {
                CheckName(name);
                return values.TryGetValue(name, out object value) ? value : null;
            }
            set
            {
                CheckName(name);
                values[name] = value;
            }
        }

        public bool Contains(string name) => name != null && values.ContainsKey(name);

        public string GetString(string name) => Convert.ToString(this[name], CultureInfo.InvariantCulture) ?? "";

        public bool GetBool(string name) => FieldCondition.ToBool(this[name]);

        public double GetDouble(string name) => (double)GetDecimal(name);

        public decimal GetDecimal(string name)
        {
            object value = this[name];
            if (FieldCondition.IsNullValue(value))
                return 0m;
            if (value is string text)
                return decimal.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture);
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        private static void CheckName(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Nie podano nazwy cechy.");
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A table of one row type, seen through a session.</summary>
    public class Table<T> : IEnumerable<T> where T : Row
    {
        public Table(Session session) { Session = session; }

        public Session Session { get; }

        protected IEnumerable<T> Rows => Session.Database.Rows<T>();

        public T this[int id] => Rows.FirstOrDefault(r => r.ID == id);

        public IEnumerable<T> this[RowCondition condition] => Rows.Where(condition.Match).ToList();

        public int Count => Rows.Count();

        public virtual T AddRow(T row)
        {
            row.Attach(Session);
            return row;
        }

        public IEnumerator<T> GetEnumerator() => Rows.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>An index of a table: rows ordered by a key, found by the key or filtered by a condition.</summary>
    public class Key<T> : IEnumerable<T> where T : Row
    {
        private readonly Func<IEnumerable<T>> rows;
        private readonly Func<T, object> keyOf;

        public Key(Func<IEnumerable<T>> rows, Func<T, object> keyOf)
        {
            this.rows = rows;
            this.keyOf = keyOf;
        }

        private IEnumerable<T> Ordered => rows().OrderBy(r => keyOf(r)?.ToString() ?? "", StringComparer.Ordinal).ThenBy(r => r.ID);

        /// <summary>The first row whose key equals the given value, or null.</summary>
        public T this[object key] => Find(key).FirstOrDefault();

        public IEnumerable<T> this[RowCondition condition] => Ordered.Where(condition.Match).ToList();

        /// <summary>All rows whose key equals the given value.</summary>
        public IEnumerable<T> Find(object key) => Ordered.Where(r => Equals(keyOf(r)?.ToString(), key?.ToString())).ToList();

        public IEnumerator<T> GetEnumerator() => Ordered.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A relation index: the rows that point at a given parent row, ordered by ID.</summary>
    public class Relation<T, TParent> : IEnumerable<T> where T : Row where TParent : Row
    {
        private readonly Func<IEnumerable<T>> rows;
        private readonly Func<T, TParent> parentOf;

        public Relation(Func<IEnumerable<T>> rows, Func<T, TParent> parentOf)
        {
            this.rows = rows;
            this.parentOf = parentOf;
        }

        public IEnumerable<T> this[TParent parent] => rows().Where(r => parentOf(r) == parent).OrderBy(r => r.ID).ToList();

        public IEnumerable<T> this[RowCondition condition] => rows().Where(condition.Match).OrderBy(r => r.ID).ToList();

        public IEnumerator<T> GetEnumerator() => rows().OrderBy(r => r.ID).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
