/*
 * Draws a circular percentage gauge: a shaded inner disc, a dotted gradient arc whose sweep
 * follows Value, and a centred label showing Value as a percent. Refresh rebuilds every visual
 * from scratch by clearing mainCanvas and gd and re-adding the disc, arc and label. It runs at
 * construction, on every size change and whenever Value changes. All geometry comes from the
 * smaller of the rendered width and height, so the gauge stays circular inside any rectangle.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace 边缘网关lite版配置工具.UC
{
    /// <summary>
    /// UCCircleChart.xaml 的交互逻辑
    /// </summary>
    public partial class UCCircleChart : UserControl
    {
        #region 属性

        /// <summary>
        /// 底盘的宽度和高度
        /// </summary>
        public static readonly DependencyProperty PlateSizeProperty =
            DependencyProperty.Register("PlateSize", typeof(double), typeof(UCCircleChart), new PropertyMetadata(0.0));

        public double PlateSize
        {
            get { return (double)GetValue(PlateSizeProperty); }
            set { SetValue(PlateSizeProperty, value); }
        }

        public static readonly DependencyProperty PlateCornerRadiusProperty =
            DependencyProperty.Register("PlateCornerRadius", typeof(double), typeof(UCCircleChart), new PropertyMetadata(0.0));

        public double PlateCornerRadius
        {
            get { return (double)GetValue(PlateCornerRadiusProperty); }
            set { SetValue(PlateCornerRadiusProperty, value); }
        }

        /// <summary>
        /// Only Value has a change callback, so Refresh's own writes to PlateSize and
        /// PlateCornerRadius don't start another Refresh.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(UCCircleChart), new PropertyMetadata(0.0, OnPropertyChanged));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        #endregion

        #region 属性在头上做的事
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UCCircleChart).Refresh();
        }
        #endregion
       
        #region 构造函数


        /// <summary>
        /// Before the first layout pass RenderSize is zero, so this Refresh computes ringRadius 0
        /// and returns after setting the gradient offsets; the SizeChanged handler draws once the
        /// control gets a real size.
        /// </summary>
        public UCCircleChart()
        {
            InitializeComponent();
            this.SizeChanged += Instrument_SizeChanged;    //绑定SizeChanged事件          
            Refresh();          //刷新界面
        }



        #endregion

        #region 方法

        /// <summary>
        /// 改变仪表的大小
        /// </summary>
        private void Instrument_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Refresh();//刷新仪表
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        private void Refresh()
        {
            // Example for a 200×100 control: PlateSize 100, PlateCornerRadius 50, ringWidth 5 and
            // ringRadius 45, so the ring's centreline sits at 90% of the radius.
            PlateSize = Math.Min(RenderSize.Width, RenderSize.Height);
            const double WIDTH = 0.1;
            PlateCornerRadius = PlateSize / 2;

            double ringWidth = PlateCornerRadius * WIDTH;
            double ringRadius = PlateCornerRadius - ringWidth;

            // With WIDTH 0.1 these offsets are 0.8 and 0.9, which as fractions of the plate radius
            // are the ring's inner edge and its centreline.
            gs1.Offset = 1 - WIDTH * 2;
            gs2.Offset = 1 - WIDTH;

            // Stops here when the canvas isn't available or the control has no size, leaving the
            // previous visuals in place.
            if (mainCanvas == null || ringRadius == 0) return;
            mainCanvas.Children.Clear();

            Ellipse pEllipse = new Ellipse();
            // A diameter of PlateSize − 4·ringWidth at offset 2·ringWidth gives a disc of radius
            // 0.8 × PlateCornerRadius that ends where the stroked ring begins (80 px wide at
            // (10,10) in the example).
            pEllipse.Width = PlateSize - ringWidth * 4;
            pEllipse.Height = PlateSize - ringWidth * 4;
            Canvas.SetLeft(pEllipse, ringWidth * 2);
            Canvas.SetTop(pEllipse, ringWidth * 2);
            LinearGradientBrush p_lgBrush = new LinearGradientBrush();
            p_lgBrush.StartPoint = new Point(0.5, 0);
            p_lgBrush.EndPoint = new Point(0.5, 1);       
            GradientStop p_gs = new GradientStop(Colors.White, 0); p_lgBrush.GradientStops.Add(p_gs);
            p_gs = new GradientStop(Colors.DodgerBlue, 0.5); p_lgBrush.GradientStops.Add(p_gs);
            p_gs = new GradientStop(Colors.White, 1); p_lgBrush.GradientStops.Add(p_gs);
            pEllipse.Fill = p_lgBrush;

            // Clamped to [0.003, 0.999] so the arc's start and end points never coincide; an arc
            // between identical points draws nothing, so 100% would otherwise show no ring.
            double value = Value > 0.999 ? 0.999 : Value < 0.003 ? 0.003 : Value;
            // Angle 1.5π is the top of the circle in screen coordinates (y grows downward), and a
            // value of 1 adds a full 2π; for Value 0.25, rad = 2π and the end point is (50 + 45,
            // 50) = (95, 50), a quarter turn clockwise.
            double rad = (value * 2 + 1.5) * Math.PI;
            Path rPath = new Path();
            // Path mini-language: move to the top of the ring, then draw an elliptical arc with
            // radius {2}, rotation {3}, large-arc flag {4} (set past half a turn) and sweep flag 1
            // (clockwise) to the end point {5},{6}.
            string geo = "M{0},{1} A{2},{2} {3} {4} 1 {5},{6}";//画弧线Path的格式
            // InvariantCulture keeps '.' as the decimal separator, which the geometry parser needs
            // even where the current culture writes decimals with commas.
            geo = string.Format(System.Globalization.CultureInfo.InvariantCulture, geo,
                PlateCornerRadius, ringWidth,
                ringRadius,
                value * 360, value > 0.5 ? 1 : 0,
                PlateCornerRadius + Math.Cos(rad) * ringRadius, PlateCornerRadius + Math.Sin(rad) * ringRadius,
                ringWidth);

            //TypeConverter是一个转换器，可以把一种类型的值转换成另外一种类型的值Path类的Data属性值是Geometry类，需要把字符串转为Geometry
            TypeConverter rConvert = TypeDescriptor.GetConverter(typeof(System.Windows.Media.Geometry));
            rPath.Data = (Geometry)rConvert.ConvertFrom(geo);  //Data属性是Path要绘制的图形，其类型是Geometry
            //在这个示例中，用字符串描述了一个要绘制的弧形，那么把字符串转为Geometry


            rPath.Stroke = gradientBrush(PlateSize);     //画笔为渐变画笔，色轮画刷
            // The stroke is centred on the arc radius, so a thickness of 2·ringWidth covers 0.8 to
            // 1.0 of the plate radius (40 to 50 px in the example).
            rPath.StrokeThickness = ringWidth*2;
            // Dash lengths are multiples of StrokeThickness; zero-length dashes with round caps
            // render as round dots spaced a tenth of the thickness apart, giving the beaded ring.
            rPath.StrokeDashArray = new DoubleCollection() { 0, 0.1 };
            rPath.StrokeDashCap = PenLineCap.Round;

            Label label1 = new Label();
            // The font scales with the ring: 45 / 2.4 = 18.75 in the example.
            label1.FontSize = ringRadius / 2.4;
            // Uses the unclamped Value, so the text can read 0.0% or 100.0% while the arc stays
            // inside its clamp; 0.25 shows "25.0%".
            label1.Content = (Value*100).ToString("f1") + "%";
            label1.Foreground = Brushes.White;
            label1.HorizontalAlignment = HorizontalAlignment.Center;
            label1.VerticalAlignment = VerticalAlignment.Center;
 
            
            mainCanvas.Children.Add(pEllipse);
            mainCanvas.Children.Add(rPath);
            // The label lives in gd, not mainCanvas, so gd is cleared separately to keep exactly
            // one label.
            gd.Children.Clear();
            gd.Children.Add(label1);   
        }

        /// <summary>
        /// 获取渐变色画刷
        /// </summary>
        /// <param name="r">表盘大小</param>
        /// <returns>渐变画刷</returns>
        private LinearGradientBrush gradientBrush(double r)
        {
            LinearGradientBrush gradientBrush = new LinearGradientBrush();  //声明色轮色刷
            gradientBrush.StartPoint = new Point(0, 0);
            // Absolute mapping makes (r, r) a pixel point, so the colours run along the plate's
            // diagonal: red up to 15% of the way, green at 30%, and deep sky blue from 60% onward.
            gradientBrush.EndPoint = new Point(r, r);
            GradientStop gs0 = new GradientStop(Colors.Red, 0.15); gradientBrush.GradientStops.Add(gs0);
            GradientStop gs1 = new GradientStop(Colors.LimeGreen, 0.3); gradientBrush.GradientStops.Add(gs1);
            GradientStop gs2 = new GradientStop(Colors.DeepSkyBlue, 0.6); gradientBrush.GradientStops.Add(gs2);
            gradientBrush.MappingMode = BrushMappingMode.Absolute;
            return gradientBrush;
        }
        #endregion 
    }
}
