// Stand-in for the host ERP's SDK: value types (percent, money, quantity, memo text) and attributes.
using System;
using System.Globalization;

namespace Soneta.Types
{
    /// <summary>A fraction shown as a percentage: new Percent(0.23m) is 23 %.</summary>
    public readonly struct Percent : IComparable<Percent>
    {
        public Percent(decimal value) { Value = value; }
        public decimal Value { get; }
        public static readonly Percent Zero = new Percent(0m);
        public static explicit operator decimal(Percent p) => p.Value;
        public static explicit operator double(Percent p) => (double)p.Value;
        public int CompareTo(Percent other) => Value.CompareTo(other.Value);
        public override string ToString() => (Value * 100m).ToString("0.##", CultureInfo.InvariantCulture) + "%";
    }

    public readonly struct Currency : IComparable<Currency>
    {
        public Currency(decimal value, string symbol = "PLN") { Value = value; Symbol = symbol ?? "PLN"; }
        public decimal Value { get; }
        public string Symbol { get; }
        public int CompareTo(Currency other) => Value.CompareTo(other.Value);
        public override string ToString() => Value.ToString("0.00", CultureInfo.InvariantCulture) + " " + Symbol;
    }

    public readonly struct DoubleCy
    {
        public DoubleCy(double value, string symbol = "PLN") { Value = value; Symbol = symbol ?? "PLN"; }
        public double Value { get; }
        public string Symbol { get; }
        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture) + " " + Symbol;
    }

    public readonly struct Quantity
    {
        public Quantity(double value, string symbol = "szt") { Value = value; Symbol = symbol; }
        public double Value { get; }
        public string Symbol { get; }
        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture) + " " + Symbol;
    }

    public readonly struct MemoText
    {
        private readonly string text;
        public MemoText(string text) { this.text = text; }
        public static explicit operator string(MemoText memo) => memo.text ?? "";
        public static implicit operator MemoText(string text) => new MemoText(text);
        public override string ToString() => text ?? "";
    }

    [AttributeUsage(AttributeTargets.All)]
    public class CaptionAttribute : Attribute
    {
        public CaptionAttribute(string caption) { }
    }
}

namespace Soneta.Types.DynamicApi
{
    /// <summary>Marks an interface method that the host publishes as a web API method.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class DynamicApiMethodAttribute : Attribute
    {
        public DynamicApiMethodAttribute(string httpMethod, string name) { }
        public string Summary { get; set; }
    }
}
