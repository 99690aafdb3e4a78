/*
 * Returns true only when Convert gets the same object reference it last saw and that object is
 * still alive. Otherwise it stores the new value in a WeakReference, which does not keep it alive,
 * and returns false. ConvertBack returns the stored object.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace ManagementServer.Helpers.Converters
{
    public class ObjectToFalseConverter : IValueConverter
    {
        private WeakReference oldValue = new WeakReference(null);

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != oldValue.Target || oldValue.Target == null)
            {
                oldValue.Target = value;
                return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return oldValue.Target;
        }
    }
}
