/*
 * Shows a user's action control only when the user is not named admin and the view model allows
 * editing. This converter takes no parameter, so the result cannot be inverted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ManagementServer.ViewModel.UsersAndRoles;

namespace ManagementServer.Helpers.Converters
{
    public class UserActionVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var userViewModel = (UserViewModel) value;
            // The match is ordinal and ignores case, so "Admin" and "ADMIN" are hidden too.
            var result = !userViewModel.UserName.Equals("admin", StringComparison.OrdinalIgnoreCase) && userViewModel.CanEdit;
            
            return result ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
