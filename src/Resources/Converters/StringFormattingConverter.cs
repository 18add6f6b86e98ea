/*
 * Turns a bound value into text, using the converter parameter as an optional format string.
 * Converting back uses the type converter of the target type.
 */
using System;
using System.Windows.Data;
using System.ComponentModel;
using System.Globalization;

namespace dorroTix.Resources.Converters
{
    [ValueConversion(typeof(object), typeof(string))]
    public class StringFormattingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            var formatString = parameter as string;
            string result;
            // For example, the parameter "{0:F2}" with 3.14159 gives "3.14" in the given culture.
            // Without a string parameter, ToString is used.
            if (formatString != null)
                result = String.Format(culture, formatString, value);
            else
                result = value.ToString();

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(targetType);
            object result = null;
            // The result stays null when no converter exists or when the converter cannot read the
            // incoming value's type.
            if (converter != null && converter.CanConvertFrom(value.GetType()))
                result = converter.ConvertFrom(null, culture, value);
            return result;
        }
    }
}
