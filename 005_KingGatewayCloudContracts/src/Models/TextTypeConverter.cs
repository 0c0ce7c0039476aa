/*
 * Gives a model value a text form through two abstract methods that a subclass supplies. The
 * TypeConverter overrides accept string as the only other side. Any other type goes to the base
 * class, which refuses it. A value that is not a T, null among them, also takes the base path when
 * written.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace King.Gateway.CloudContracts.Models
{
    /// <summary>
    /// Converts a value from and to its text, so Json.NET writes it as a plain string.
    /// </summary>
    public abstract class TextTypeConverter<T> : TypeConverter
    {
        protected abstract T FromText(string text);

        protected abstract string ToText(T value);

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            => destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            => value is string text ? FromText(text) : base.ConvertFrom(context, culture, value);

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            => destinationType == typeof(string) && value is T typed ? ToText(typed) : base.ConvertTo(context, culture, value, destinationType);
    }
}
