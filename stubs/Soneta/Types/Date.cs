// Stand-in for the host ERP's SDK: the calendar date type.
using System;
using System.Globalization;

namespace Soneta.Types
{
    [System.ComponentModel.TypeConverter(typeof(DateConverter))]
    public readonly struct Date : IComparable<Date>, IComparable, IEquatable<Date>, IFormattable
    {
        private readonly DateTime value;

        public Date(int year, int month, int day) { value = new DateTime(year, month, day); }
        public Date(DateTime dateTime) { value = dateTime.Date; }

        public static readonly Date Empty = new Date(DateTime.MinValue);
        public static Date Today => new Date(DateTime.Today);

        public int Year => value.Year;
        public int Month => value.Month;
        public int Day => value.Day;
        public bool IsEmpty => this == Empty;

        public Date AddDays(int days) => new Date(value.AddDays(days));

        public static Date Parse(string text) => new Date(DateTime.Parse(text, CultureInfo.InvariantCulture));

        public static implicit operator DateTime(Date date) => date.value;
        public static implicit operator Date(DateTime dateTime) => new Date(dateTime);

        public static bool operator ==(Date a, Date b) => a.value == b.value;
        public static bool operator !=(Date a, Date b) => a.value != b.value;
        public static bool operator <(Date a, Date b) => a.value < b.value;
        public static bool operator >(Date a, Date b) => a.value > b.value;
        public static bool operator <=(Date a, Date b) => a.value <= b.value;
        public static bool operator >=(Date a, Date b) => a.value >= b.value;

        public int CompareTo(Date other) => value.CompareTo(other.value);
        public int CompareTo(object obj) => obj is Date d ? CompareTo(d) : obj is DateTime dt ? value.CompareTo(dt.Date) : 1;
        public bool Equals(Date other) => value == other.value;
        public override bool Equals(object obj) => obj is Date d && Equals(d);
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        public string ToString(string format, IFormatProvider provider) => value.ToString(format ?? "yyyy-MM-dd", provider);
    }
}
