using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;

namespace dorroTix.Resources.Converters
{
    /// <summary>
    /// One-way converter that shows an enum value's Description text in bindings. ConvertBack
    /// always returns an empty string, never an enum value.
    /// </summary>
    public class EnumToDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// Gets the Description Attribute Value.
        /// </summary>
        /// <param name="enumObj">The enum obj.</param>
        /// <returns></returns>
        private string GetEnumDescription(System.Enum enumObj)
        {
            // The field is found by the value's name, so the value has to be a declared member of
            // its enum.
            FieldInfo fieldInfo =
                enumObj.GetType().GetField(enumObj.ToString());

            object[] attribArray = fieldInfo.GetCustomAttributes(false);

            // A member with no attributes is shown by its own name.
            if (attribArray.Length == 0)
            {
                return enumObj.ToString();
            }
            else
            {
                // A member without a Description attribute is shown by its own name.
                DescriptionAttribute attrib =
                    attribArray.OfType<DescriptionAttribute>().FirstOrDefault();
                return attrib != null ? attrib.Description : enumObj.ToString();
            }
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be an enum, or this cast throws.
            Enum myEnum = (Enum)value;
            string description = GetEnumDescription(myEnum);

            return description;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
