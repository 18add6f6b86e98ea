/*
 * Converts a bound value to false when it is null and true otherwise. ConvertBack throws, so any
 * binding using this converter must be OneWay.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace dorroTix.Resources.Converters
{
  class NullToBooleanConverter : IValueConverter
  {
    public object Convert(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
      if (value == null)
        return false;
      return true;
    }

    public object ConvertBack(
        object value,
        Type targetType,
        object parameter,
        CultureInfo culture)
    {
      throw new InvalidOperationException(
          "IsNullConverter can only be used OneWay.");
    }
  }
}
