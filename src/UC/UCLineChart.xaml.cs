/*
 * Keeps three sizes in dependency properties so the control's XAML can bind to them. PlateSize
 * follows the rendered width, PlateWidth is 3% of it, and PlateCornerRadius is half of PlateWidth.
 * Refresh computes all three when the control is built, on every size change, and whenever Value
 * changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace 边缘网关lite版配置工具.UC
{
    /// <summary>
    /// UCLineChart.xaml 的交互逻辑
    /// </summary>
    public partial class UCLineChart : UserControl
    {
        public static readonly DependencyProperty PlateSizeProperty =
          DependencyProperty.Register("PlateSize", typeof(double), typeof(UCLineChart), new PropertyMetadata(0.0));

        public static readonly DependencyProperty PlateWidthProperty =
          DependencyProperty.Register("PlateWidth", typeof(double), typeof(UCLineChart), new PropertyMetadata(0.0));

        public static readonly DependencyProperty PlateCornerRadiusProperty =
        DependencyProperty.Register("PlateCornerRadius", typeof(double), typeof(UCLineChart), new PropertyMetadata(0.0));

        public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register("Value", typeof(double), typeof(UCLineChart), new PropertyMetadata(0.0, new PropertyChangedCallback(OnPropertyChanged)));

        public double PlateSize
        {
            get
            {
                return (double)GetValue(PlateSizeProperty);
            }
            set
            {
                SetValue(PlateSizeProperty, value);
            }
        }
        public double PlateWidth
        {
            get
            {
                return (double)GetValue(PlateWidthProperty);
            }
            set
            {
                SetValue(PlateWidthProperty, value);
            }
        }
        public double PlateCornerRadius
        {
            get
            {
                return (double)GetValue(PlateCornerRadiusProperty);
            }
            set
            {
                SetValue(PlateCornerRadiusProperty, value);
            }
        }
        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Value is the only property registered with this callback, so setting the three sizes
        /// inside Refresh does not call Refresh again.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UCLineChart).Refresh();
        }

        public UCLineChart()
        {
            InitializeComponent();
            SizeChanged += Instrument_SizeChanged;
            // Before the first layout pass RenderSize is 0 by 0, so this call leaves all three
            // sizes at 0 until SizeChanged fires.
            Refresh();
        }
        private void Instrument_SizeChanged(object sender, SizeChangedEventArgs e)
        {
           Refresh();
        }
        /// <summary>
        /// Example: a rendered width of 200 gives PlateSize 200, PlateWidth 200 × 0.03 = 6 and
        /// PlateCornerRadius 3. Only the width is read, so a change in height alone leaves the
        /// values as they were.
        /// </summary>
        private void Refresh()
        {
            double xishu = 0.03;
            PlateSize = RenderSize.Width;
            PlateWidth = PlateSize * xishu;
            PlateCornerRadius = PlateWidth / 2;
        }
    }
}
