using System;
using System.Globalization;
using System.Windows.Data;

namespace 边缘网关lite版配置工具.FUNC
{
    /// <summary>
    /// 开关量转换：1 is a ticked box, 0 an empty one (ckb_mqttAuth on verification). A
    /// ConverterParameter names another value that reads as ticked (the Wi-Fi STA button's 0).
    /// </summary>
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int on = parameter == null ? 1 : System.Convert.ToInt32(parameter);
            return value is int i && i == on;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? 1 : 0;
        }
    }
}
