/*
 * Type converter that turns strings into EmailAddress values through EmailAddress.Create.
 */
using Welvolor.Notification;
using System;
using System.Globalization;
using System.ComponentModel;

namespace Dalnetix.Notification
{
    public class EmailAddressConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return EmailAddress.Create((string)value);
            }
            // Non-string values go to the base converter, which throws NotSupportedException.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
