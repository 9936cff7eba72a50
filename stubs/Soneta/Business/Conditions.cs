// Stand-in for the host ERP's SDK: row conditions evaluated on field paths such as
// "Features.X", "ID", "Dokument.Data" or "Dokument.Definicja.Symbol".
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Soneta.Types;

namespace Soneta.Business
{
    public abstract class RowCondition
    {
        public static readonly RowCondition Empty = new EmptyCondition();

        public abstract bool Match(object row);

        public static RowCondition operator &(RowCondition a, RowCondition b) => new AndCondition(a, b);
        public static RowCondition operator |(RowCondition a, RowCondition b) => new OrCondition(a, b);

        public class Not : RowCondition
        {
            private readonly RowCondition condition;
            public Not(RowCondition condition) { this.condition = condition; }
            public override bool Match(object row) => !condition.Match(row);
        }

        private class EmptyCondition : RowCondition
        {
            public override bool Match(object row) => true;
        }

        private class AndCondition : RowCondition
        {
            private readonly RowCondition a, b;
            public AndCondition(RowCondition a, RowCondition b) { this.a = a; this.b = b; }
            public override bool Match(object row) => a.Match(row) && b.Match(row);
        }

        private class OrCondition : RowCondition
        {
            private readonly RowCondition a, b;
            public OrCondition(RowCondition a, RowCondition b) { this.a = a; this.b = b; }
            public override bool Match(object row) => a.Match(row) || b.Match(row);
        }
    }

    public abstract class FieldCondition : RowCondition
    {
        protected FieldCondition(string path) { Path = path; }

        public string Path { get; }

        protected object Value(object row) => Resolve(row, Path);

        /// <summary>Reads a dotted path: properties by name, "Features.Name" as the row's feature.</summary>
        public static object Resolve(object obj, string path)
        {
            string[] parts = path.Split('.');
            for (int i = 0; i < parts.Length && obj != null; i++)
            {
                if (parts[i] == "Features" && obj is Row row && i + 1 < parts.Length)
                {
                    obj = row.Features[string.Join(".", parts.Skip(i + 1))];
                    break;
                }
                PropertyInfo property = obj.GetType().GetProperty(parts[i], BindingFlags.Public | BindingFlags.Instance);
                if (property == null)
                    throw new ArgumentException($"Nieznane pole '{parts[i]}' w ścieżce '{path}' ({obj.GetType().Name}).");
                obj = property.GetValue(obj);
            }
            return obj;
        }

        internal static bool IsNullValue(object value) => value == null || value is string s && s.Length == 0;

        internal static bool ValuesEqual(object field, object value)
        {
            if (IsNullValue(field))
                return IsNullValue(value) || value is bool b && !b || IsNumber(value) && Convert.ToDecimal(value) == 0m;
            if (value == null)
                return false;
            if (field is bool || value is bool)
                return ToBool(field) == ToBool(value);
            if (IsNumber(field) && IsNumber(value))
                return Convert.ToDecimal(field) == Convert.ToDecimal(value);
            if (field is Row r && value is Row v)
                return ReferenceEquals(r, v);
            return string.Equals(Text(field), Text(value), StringComparison.Ordinal);
        }

        internal static int Compare(object field, object value)
        {
            if (IsNumber(field) && IsNumber(value))
                return Convert.ToDecimal(field).CompareTo(Convert.ToDecimal(value));
            if (field is Date df && value is Date dv)
                return df.CompareTo(dv);
            if (field is IComparable c && field.GetType() == value?.GetType())
                return c.CompareTo(value);
            return string.CompareOrdinal(Text(field), Text(value));
        }

        internal static bool ToBool(object o) => o is bool b ? b : o is string s && (s == "1" || bool.TryParse(s, out bool p) && p);

        private static bool IsNumber(object o) => o is int || o is long || o is decimal || o is double || o is float || o is short;

        private static string Text(object o) => o is Enum ? o.ToString() : Convert.ToString(o, CultureInfo.InvariantCulture);

        public class Equal : FieldCondition
        {
            private readonly object value;
            public Equal(string path, object value) : base(path) { this.value = value; }
            public override bool Match(object row) => ValuesEqual(Value(row), value);
        }

        /// <summary>Null(path) matches empty fields; Null(path, false) matches filled ones.</summary>
        public class Null : FieldCondition
        {
            private readonly bool isNull;
            public Null(string path, bool isNull = true) : base(path) { this.isNull = isNull; }
            public override bool Match(object row) => IsNullValue(Value(row)) == isNull;
        }

        public class In : FieldCondition
        {
            private readonly object[] values;
            public In(string path, IEnumerable values) : base(path) { this.values = values.Cast<object>().ToArray(); }
            public override bool Match(object row)
            {
                object field = Value(row);
                return values.Any(v => !IsNullValue(v) && ValuesEqual(field, v));
            }
        }

        public class GreaterEqual : FieldCondition
        {
            private readonly object value;
            public GreaterEqual(string path, object value) : base(path) { this.value = value; }
            public override bool Match(object row) => !IsNullValue(Value(row)) && Compare(Value(row), value) >= 0;
        }

        public class LessEqual : FieldCondition
        {
            private readonly object value;
            public LessEqual(string path, object value) : base(path) { this.value = value; }
            public override bool Match(object row) => !IsNullValue(Value(row)) && Compare(Value(row), value) <= 0;
        }
    }
}
