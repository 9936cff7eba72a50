// Stand-in for the host ERP's SDK: text conversion of Date ("yyyy-MM-dd"), used by serializers.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Soneta.Types
{
    public class DateConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => value is string s ? Date.Parse(s) : base.ConvertFrom(context, culture, value);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) => destinationType == typeof(string) && value is Date d ? d.ToString() : base.ConvertTo(context, culture, value, destinationType);
    }
}
