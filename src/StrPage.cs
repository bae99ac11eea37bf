using ICSharpCode.SharpZipLib.Core;
using Newtonsoft.Json;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using 边缘网关lite版配置工具.Properties;
using 边缘网关lite版配置工具.Protocol;
using 边缘网关lite版配置工具.VM;

namespace 边缘网关lite版配置工具
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow 
    {
    }
}
