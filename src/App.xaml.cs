/*
 * Catches otherwise unhandled exceptions across the application and pages a TabControl from
 * buttons inside it. The constructor hooks Startup and Exit. Startup then subscribes three
 * handlers: one for the UI dispatcher, one for faulted tasks whose exceptions were never observed,
 * and one for the AppDomain as a last resort. Each handler shows the exception message in a
 * MessageBox. The two paging handlers find the TabControl that holds the clicked button and move
 * its selection past hidden tabs.
 */
using System.Windows;
using 边缘网关lite版配置工具;
using System.Security.Principal;
using System;
using System.Windows.Threading;
using System.Text;
using 边缘网关lite版配置工具.FUNC;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Controls;
using System.Threading.Tasks;

namespace 边缘网关lite版配置工具
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public static List<UDPSocket> udpSocketList;
        public App()
        {
            this.Startup += new StartupEventHandler(this.App_Startup);
            this.Exit += new ExitEventHandler(this.App_Exit);
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            // The dispatcher handler covers exceptions raised on the UI thread; the task and
            // AppDomain handlers cover work on other threads.
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(this.App_DispatcherUnhandledException);
            TaskScheduler.UnobservedTaskException += new EventHandler<UnobservedTaskExceptionEventArgs>(this.TaskScheduler_UnobservedTaskException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(this.CurrentDomain_UnhandledException);
        }

        private void App_Exit(object sender, ExitEventArgs e)
        {
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // Marking the exception handled keeps the application running after the message.
                // If showing that message throws, the fatal notice is shown instead.
                e.Handled = true;
                MessageBox.Show("捕获未处理异常:" + e.Exception.Message);
            }
            catch (Exception)
            {
                MessageBox.Show("程序发生致命错误，将终止，请联系运营商！");
            }
        }
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            StringBuilder builder = new StringBuilder();
            // This handler cannot stop termination. When IsTerminating is true, it only puts the
            // fatal notice before the message. An ExceptionObject that is not an Exception is
            // appended as its string form.
            if (e.IsTerminating)
            {
                builder.Append("程序发生致命错误，将终止，请联系运营商！\n");
            }
            builder.Append("捕获未处理异常：");
            if (e.ExceptionObject is Exception)
            {
                builder.Append(((Exception)e.ExceptionObject).Message);
            }
            else
            {
                builder.Append(e.ExceptionObject);
            }
            MessageBox.Show(builder.ToString());
        }
        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            MessageBox.Show("捕获线程内未处理异常：" + e.Exception.Message);
            e.SetObserved();
        }

        private void btn_TabControlLastPage_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            TabControl tabControl = controlFinder.findParent<TabControl>(button);
            if (tabControl != null)
            {
                // Steps back one tab at a time until a visible tab is selected. Example: at index
                // 3, with tab 2 hidden and tab 1 visible, the selection ends at 1. If every
                // earlier tab is hidden, it stops at 0 even though that tab is hidden.
                while (tabControl.SelectedIndex > 0)
                {
                    tabControl.SelectedIndex--;
                    if ((tabControl.SelectedItem as TabItem).Visibility == Visibility.Visible)
                        break;
                }
            }
        }

        private void btn_TabControlNextPage_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            TabControl tabControl = controlFinder.findParent<TabControl>(button);
            if (tabControl != null)
            {
                // Mirrors the previous handler going forward, and stops at the last index even if
                // that tab is hidden. Nothing happens when the button has no TabControl ancestor.
                while (tabControl.SelectedIndex < tabControl.Items.Count - 1)
                {
                    tabControl.SelectedIndex++;
                    if ((tabControl.SelectedItem as TabItem).Visibility == Visibility.Visible)
                        break;
                }
            }
        }
    }
}
