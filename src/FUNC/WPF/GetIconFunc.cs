using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace 边缘网关lite版配置工具.FUNC
{
    /// <summary>
    /// 获取文件图标
    /// </summary>
    public static class GetIconFunc
    {
        /// <summary>
        /// The shell icon of the file at path.
        /// </summary>
        public static ImageSource GetIcon(string path)
        {
            using (System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(path))
            {
                return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
        }
    }
}
