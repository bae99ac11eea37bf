/*
 * Moves keyboard focus from a binding or setter: when the attached IsFocused value on a UIElement
 * changes to true, that element's Focus method is called.
 */
using System.Windows;

namespace 边缘网关lite版配置工具.UC
{
    public static class FocusChangeExtension
    {
        public static readonly DependencyProperty IsFocusedProperty =
          DependencyProperty.RegisterAttached("IsFocused", typeof(bool),
            typeof(FocusChangeExtension), new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));
        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uie = (UIElement)d;
            // Only a change runs this callback, so the value must go back to false before a later
            // true can focus again.
            if ((bool)e.NewValue)
            {
                uie.Focus();
            }
        }
    }
}
