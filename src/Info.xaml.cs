/*
 * Shows a window that closes itself two seconds after loading and brings its owner back to the
 * front.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace 边缘网关lite版配置工具
{
    /// <summary>
    /// Info.xaml 的交互逻辑
    /// </summary>
    public partial class Info : Window
    {
        public Info()
        {
            InitializeComponent();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            await Task.Delay(2000);
            this.Close();
            // Owner must be set, or this throws.
            this.Owner.Activate();
        }
    }

}
