/*
 * Declares two attached int properties, MinValue and MaxValue, that any element can carry, with
 * the static Get and Set pairs that XAML uses to read and write them. Both default to 0, so an
 * element with neither set reads as the range 0 to 0.
 */
using System.Windows;

namespace 边缘网关lite版配置工具.FUNC
{
    /// <summary>
    /// 附加属性：输入框可选数值的范围（UCTimeSelector的弹出列表）
    /// </summary>
    public static class IntRange
    {
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.RegisterAttached("MinValue", typeof(int), typeof(IntRange), new PropertyMetadata(0));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.RegisterAttached("MaxValue", typeof(int), typeof(IntRange), new PropertyMetadata(0));

        public static int GetMinValue(DependencyObject obj)
        {
            // The unboxing cast holds because the property is registered as int with an int
            // default.
            return (int)obj.GetValue(MinValueProperty);
        }

        public static void SetMinValue(DependencyObject obj, int value)
        {
            obj.SetValue(MinValueProperty, value);
        }

        public static int GetMaxValue(DependencyObject obj)
        {
            return (int)obj.GetValue(MaxValueProperty);
        }

        public static void SetMaxValue(DependencyObject obj, int value)
        {
            obj.SetValue(MaxValueProperty, value);
        }
    }
}
