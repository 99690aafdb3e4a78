/*
 * Shows a role's action control only when the role is not named Administrator and its view model
 * allows editing. A converter parameter that resolves to Collapsed inverts that result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ManagementServer.ViewModel.UsersAndRoles;

namespace ManagementServer.Helpers.Converters
{
    public class RoleActionVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var roleViewModel = (RoleViewModel)value;
            // The name test is ordinal and ignores case, so "administrator" also hides the
            // control. A value that is not a RoleViewModel fails at the cast.
            var result = !roleViewModel.Model.RoleName.Equals("Administrator", StringComparison.OrdinalIgnoreCase) && roleViewModel.CanEdit;

            if (IsVisibilityInverted(parameter))
                result = !result;

            return result ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// No parameter means Visible. A Visibility is used as is. Anything else is parsed by name,
        /// ignoring case, so "collapsed" works.
        /// </summary>
        static Visibility GetVisibilityMode(object parameter)
        {
            var visibilityMode = Visibility.Visible;
            if (parameter != null)
            {
                if (parameter is Visibility)
                    visibilityMode = (Visibility)parameter;
                else
                {
                    try
                    {
                        visibilityMode = (Visibility)Enum.Parse(typeof(Visibility), parameter.ToString(), true);
                    }
                    catch (FormatException ex)
                    {
                        throw new FormatException(
                            "Invalid Visibility specified as the ConverterParameter.  Use Visible or Collapsed.",
                            ex);
                    }
                }
            }
            return visibilityMode;
        }

        /// <summary>
        /// Only Collapsed inverts; Visible or Hidden leave the result alone. For example, with
        /// parameter "Collapsed" the Administrator role yields Visible.
        /// </summary>
        static bool IsVisibilityInverted(object parameter)
        {
            return GetVisibilityMode(parameter) == Visibility.Collapsed;
        }
    }
}
