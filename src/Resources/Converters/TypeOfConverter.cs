/*
 * A one-way WPF binding converter that turns a bound object into its runtime Type, or returns null
 * for a null value; converting back throws NotImplementedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace dorroTix.Resources.Converters {
    public class TypeOfConverter : IValueConverter {  
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
                return value.GetType();
            else
                return null;
        }  
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
