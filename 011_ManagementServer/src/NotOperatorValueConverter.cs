/*
 * Binding converter that negates a boolean in both directions; a null or non-boolean value throws
 * on the cast.
 */
using System;
using System.Windows.Data;

namespace ManagementServer
{
    public class NotOperatorValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
