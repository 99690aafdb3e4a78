/*
 * Converts between booleans and Visibility for bindings. A converter parameter of Collapsed, given
 * as a Visibility or as case-insensitive text, inverts the mapping. A null parameter or Visible
 * keeps true mapped to Visible.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ManagementServer
{
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-boolean value throws on this cast.
            bool boolValue = (bool)value;

            // invert the boolean value if the caller asked for it
            if (IsVisibilityInverted(parameter))
            {
                boolValue = !boolValue;
            }

            // convert the boolean to visibility.
            return boolValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value other than Visible, including Collapsed, reads back as false before the
            // inversion is applied.
            bool visible = (Visibility)value == Visibility.Visible ? true : false;
            if (IsVisibilityInverted(parameter))
            {
                visible = !visible;
            }

            return visible;
        }

        /// <summary>
        /// Reads the parameter as a Visibility: null gives Visible, an enum value is used as is,
        /// and other values have their text parsed ignoring case, so "collapsed" gives Collapsed.
        /// </summary>
        private static Visibility GetVisibilityMode(object parameter)
        {
            // Visibility Mode = Visible by default
            Visibility visibilityMode = Visibility.Visible;
            if (parameter != null)
            {
                if (parameter is Visibility)
                {
                    visibilityMode = (Visibility)parameter;
                }
                else
                {
                    try
                    {
                        visibilityMode = (Visibility)Enum.Parse(typeof(Visibility), parameter.ToString(), true);
                    }
                    catch (FormatException ex)
                    {
                        throw new FormatException("Invalid Visibility specified as the ConverterParameter.  Use Visible or Collapsed.", ex);
                    }
                }
            }

            return visibilityMode;
        }

        private static bool IsVisibilityInverted(object parameter)
        {
            // Only Collapsed inverts the mapping; for example, parameter "Collapsed" turns true
            // into Collapsed and false into Visible.
            return GetVisibilityMode(parameter) == Visibility.Collapsed;
        }
    }
}
