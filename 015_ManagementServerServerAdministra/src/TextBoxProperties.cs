/*
 * Defines an attached IsFocused bool property that lets a bound value move keyboard focus to a
 * TextBox.
 */
using System.Windows;
using System.Windows.Controls;

namespace ManagementServer.ServerAdministration
{
    public class TextBoxProperties
    {
        public static bool GetIsFocused(DependencyObject dependencyObject)
        {
            return (bool) dependencyObject.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// Defaults to false, and OnIsFocusedChanged runs whenever the value changes.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(TextBoxProperties),
                new PropertyMetadata(false, OnIsFocusedChanged));

        public static void OnIsFocusedChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var textBox = dependencyObject as TextBox;
            var newValue = (bool) dependencyPropertyChangedEventArgs.NewValue;
            var oldValue = (bool) dependencyPropertyChangedEventArgs.OldValue;
            
            // Acts only on a change from false to true, and only if the box does not already have
            // focus. Because the callback fires only on a change, the value must return to false
            // before a later true can move focus again. The element must be a TextBox, or textBox
            // is null here.
            if (newValue == true && oldValue == false &&
                textBox.IsFocused == false)
            {
                textBox.Focus();
            }
        }
    }
}
