/*
 * Turns an enum-valued binding into a nullable bool that is true when the value equals the
 * converter parameter; checking writes the parameter back, unchecking leaves the source unchanged.
 */
using System;
using System.Windows.Data;

namespace BLDC_FG.Converts
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null ? (bool?)null : value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool)value ? parameter : Binding.DoNothing;
        }
    }
}
