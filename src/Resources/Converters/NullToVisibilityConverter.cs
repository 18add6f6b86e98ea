using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace dorroTix.Resources.Converters {
	internal class NullToVisibilityConverter : IValueConverter {
		/// <summary>
		/// Modifies the source data before passing it to the target for display in the UI.
		/// </summary>
		/// <returns>
		/// The value to be passed to the target dependency property.
		/// </returns>
		/// <param name="value">The source data being passed to the target.</param>
		/// <param name="targetType">The <see cref="T:System.Type" /> of data expected by the target dependency property.</param>
		/// <param name="parameter">An optional parameter to be used in the converter logic.</param>
		/// <param name="culture">The culture of the conversion.</param>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// By default null hides the element and any other value shows it.
			Visibility valueIsNull = Visibility.Collapsed;
			Visibility valueIsNotNull = Visibility.Visible;

			var stringParameter = parameter as string;
			if (stringParameter != null) {
				// A string parameter names the Visibility for null, for example "Visible" inverts
				// the default; a name that is not a Visibility member makes Enum.Parse throw.
				valueIsNull = (Visibility) Enum.Parse(valueIsNull.GetType(), stringParameter);
				// Any parameter other than Visible, including Hidden, makes non-null values
				// Visible.
				valueIsNotNull = valueIsNull == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
			}

			return value == null ? valueIsNull : valueIsNotNull;
		}

		/// <summary>
		/// Modifies the target data before passing it to the source object.  This method is called only in <see cref="F:System.Windows.Data.BindingMode.TwoWay" /> bindings.
		/// </summary>
		/// <returns>
		/// The value to be passed to the source object.
		/// </returns>
		/// <param name="value">The target data being passed to the source.</param>
		/// <param name="targetType">The <see cref="T:System.Type" /> of data expected by the source object.</param>
		/// <param name="parameter">An optional parameter to be used in the converter logic.</param>
		/// <param name="culture">The culture of the conversion.</param>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new InvalidOperationException("IsNullConverter can only be used OneWay.");
		}
	}
}
