/*
 * Handles the main window's device pages: WiFi SSID picking, the Modbus spider list, CNC, IoTHub
 * and IoTHub agent settings, local and remote upgrade, ping, parameter import and export, tab
 * auto-refresh and the guide toggle. Values read back from the device land in VMget, and edits are
 * held in VMset. Device actions generally check that a device with a local UDP endpoint is
 * selected, send a request built from VMset with sendSetCMD, call waitDelay, then read back with
 * sendGetCMD so VMget shows the result. The Copy handlers run that read first and then copy VMget
 * into VMset. Upgrade progress depends on upSendStep and upFileCount, which loadUpdateFile,
 * btn_updateBegin_Click and ftp_ReceiveMes share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Newtonsoft.Json;
using SoftUpdata;
using 边缘网关lite版配置工具.FUNC;
using 边缘网关lite版配置工具.Protocol;
using 边缘网关lite版配置工具.VM;

namespace 边缘网关lite版配置工具
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {

        #region wifi扫描列表

        /// <summary>
        /// 点击扫描wifi按钮
        /// </summary>   
        private async void btn_ScanSSID_Clicked(object sender, RoutedEventArgs e)
        {
            // No request is built unless a device is selected and has a local UDP endpoint; the
            // same guard opens most device handlers below.
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            double protocolVer;
            // A protocolVer that does not parse, such as null or text, skips the scan request as
            // surely as "1.7" does; "1.8" or higher sends it. The popup still opens either way,
            // showing whatever list is already there.
            if (double.TryParse(VMget.scan.protocolVer, out protocolVer) && protocolVer >= 1.8)                 //大于1.8的协议需要通过搜索接口搜索wifi列表
            {
                // The loading indicator is shown before the scan request is sent;
                // tbx_wifissid_PreviewMouseUp reads this visibility to decide whether it may open
                // the popup while the list is still empty.
                sp_wifiLoading.Visibility = Visibility.Visible;
                await sendGetCMD<scan_wifi_req>(false, 0);
            }

            await Task.Delay(10);//等到完成的消息处理完成后再显示列表，否则可能会出现空的框框
            pop_SSIDSelector.IsOpen = true;
            Button btn = sender as Button;
            // One popup serves both SSID boxes: the button named btn_scan1 anchors it under
            // tbx_wifissid1, and any other button anchors it under tbx_wifissid.
            if (btn.Name == "btn_scan1")
            {
                pop_SSIDSelector.PlacementTarget = tbx_wifissid1;
            }
            else
            {
                pop_SSIDSelector.PlacementTarget = tbx_wifissid;
            }
        }

        /// <summary>
        /// 点击SSID输入框
        /// </summary>  
        private async void tbx_wifissid_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            double protocolVer;
            // The popup opens only for protocol 1.8 or later, and only when a scan is still
            // loading or the list already has items. With the indicator hidden and an empty list
            // (or a null Items, where ?. yields false), clicking the box does nothing.
            if (double.TryParse(VMget.scan.protocolVer, out protocolVer) && protocolVer >= 1.8 && (sp_wifiLoading.Visibility != Visibility.Visible ? lv_wifiList.Items?.Count > 0 : true))
            {
                // The popup opens after the same 10 ms pause used by the scan button.
                await Task.Delay(10);
                pop_SSIDSelector.IsOpen = true;
                TextBox tbx = sender as TextBox;
                if (tbx.Name == "tbx_wifissid1")
                {
                    pop_SSIDSelector.PlacementTarget = tbx_wifissid1;
                }
                else
                {
                    pop_SSIDSelector.PlacementTarget = tbx_wifissid;
                }
            }
        }

        /// <summary>
        /// wifi搜索列表选择项改变
        /// </summary>    
        private void lv_wifiList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView lv = sender as ListView;
            if (lv?.SelectedItem != null)
            {
                // Selecting an entry writes only VMset.devWifi.ssid, whichever SSID box the popup
                // is anchored to; items that are not wifiNameAndSignal or have an empty name are
                // ignored.
                wifiNameAndSignal cmd = lv.SelectedItem as wifiNameAndSignal;
                if (!string.IsNullOrEmpty(cmd?.name))
                {
                    VMset.devWifi.ssid = cmd.name;
                    // The popup closes only after a usable name has been taken, so clicking an
                    // empty-name entry leaves it open.
                    pop_SSIDSelector.IsOpen = false;
                }
            }
        }

        #endregion
        #region CNC1 modbus

        /// <summary>
        /// 点击搜索Modbus按钮
        /// </summary>      
        private async void btn_RefreshSpider_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                // Refresh only reads the spider list into VMget.spiderParas; nothing is sent to
                // change it.
                await sendGetCMD<get_spider_req>(true, 10);//刷新最好拿到结果
            }
        }

        /// <summary>
        /// 点击删除按钮
        /// </summary>    
        private async void btn_DeleteSpider_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            // All returns true on an empty list, so with no spider entries at all the "nothing
            // selected" message is shown and no request is sent.
            if (VMget.spiderParas.All(a => !a.selected))
            {
                MessageBox.Show(InnerStrings.InnerStringSpiderDeletNoSeleteError);
                return;
            }
            // The addresses of every checked entry go out in one request; the list is then re-read
            // so the deleted entries disappear from VMget.spiderParas.
            await sendSetCMD<del_spider_req>(new del_spider_req() { address = VMget.spiderParas.Where(a => a.selected).Select(b => b.address).ToArray() }, 5);
            await waitDelay(10);
            await sendGetCMD<get_spider_req>(true, 10);//刷新最好拿到结果
        }

        /// <summary>
        /// 点击扫描ModbusButton
        /// </summary>   
        private async void btn_ScanSpider_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            // The scan request carries no fields; the spider list is read again afterwards to pick
            // up what the scan found.
            await sendSetCMD<scan_spider_req>(new scan_spider_req(), 5);
            await waitDelay(10);
            await sendGetCMD<get_spider_req>(true, 10);//刷新最好拿到结果
        }

        #endregion

        #region CNC        

        /// <summary>
        /// 点击刷新CNC状态
        /// </summary> 
        private async void btn_RefreshCNC_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_cnc_req>(true, 5);
            }
        }

        /// <summary>
        /// 点击设置CNC参数
        /// </summary>      
        private async void btn_SetCNC_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            // The port range is checked only when enable is 1; with the service disabled any port
            // value is sent unchanged.
            if (VMset.devCNC.enable == 1)
            {
                if (VMset.devCNC.server_port > 65535 || VMset.devCNC.server_port < 0)
                {
                    MessageBox.Show(InnerStrings.InnerStringPortOutRange);
                    return;
                }
            }
            //移除空白项
            for (int i = VMset.devCNC.cnc.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrEmpty(VMset.devCNC.cnc[i].cnc_ip))
                {
                    VMset.devCNC.cnc.RemoveAt(i);
                }
                else if (!Validates.validateIPAddress(VMset.devCNC.cnc[i].cnc_ip))
                {
                    MessageBox.Show("CNC" + (i + 1).ToString() + InnerStrings.InnerStringIPAddressError);
                    return;
                }
            }
            // Binding validation errors on any TextBox inside lv_cnc also block sending; only the
            // first error of the first failing box is shown.
            foreach (TextBox tbx in controlFinder.findChildList<TextBox>(lv_cnc, ""))
            {
                if (System.Windows.Controls.Validation.GetErrors(tbx).Count > 0)
                {
                    MessageBox.Show(System.Windows.Controls.Validation.GetErrors(tbx)[0].ErrorContent.ToString());
                    return;
                }
            }
            // VMset.devCNC is sent as the set request, then the CNC settings are read back into
            // VMget.devCNC.
            await sendSetCMD<set_cnc_req>(VMset.devCNC, 5);
            await waitDelay(10);
            await sendGetCMD<get_cnc_req>(true, 5);
        }

        /// <summary>
        /// 点击复制CNC参数到设置
        /// </summary> 
        private async void btn_CopyCNCParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            // The device is read first so the copy uses fresh VMget.devCNC values.
            await sendGetCMD<get_cnc_req>(true, 5);
            VMset.devCNC.enable = VMget.devCNC.enable;
            VMset.devCNC.server_ip = VMget.devCNC.server_ip;
            VMset.devCNC.server_port = VMget.devCNC.server_port;
            VMset.devCNC.heart = VMget.devCNC.heart;
            VMset.devCNC.verification = VMget.devCNC.verification;
            // Null username or password from the device become empty strings in the editable copy.
            VMset.devCNC.username = VMget.devCNC.username ?? "";
            VMset.devCNC.password = VMget.devCNC.password ?? "";
            // Rows with an empty IP are skipped, and each kept row is a new CncItem, so editing
            // the VMset list never changes the objects in VMget.
            VMset.devCNC.cnc.Clear();
            if (VMget.devCNC.cnc != null)
            {
                foreach (CncItem item in VMget.devCNC.cnc)
                {
                    if (!string.IsNullOrEmpty(item.cnc_ip))
                    {
                        VMset.devCNC.cnc.Add(new CncItem { cnc_ip = item.cnc_ip, cnc_port = item.cnc_port });
                    }
                }
            }
        }

        /// <summary>
        /// 点击添加CNC输入框
        /// </summary>  
        private void btn_addCNC_Click(object sender, RoutedEventArgs e)
        {
            // The list is capped at 10 rows; further clicks are ignored. Each new row starts with
            // the preset IP and port 8193.
            if (VMset.devCNC.cnc.Count >= 10) return;
            VMset.devCNC.cnc.Add(new CncItem { cnc_ip = "192.168.1.1", cnc_port = 8193 });
        }

        /// <summary>
        /// 点击删除CNC输入框
        /// </summary>  
        private void btn_CNCRemove_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // The remove button's DataContext is the CncItem of its own list row; a button without
            // one, or an item no longer in the list, leaves the list unchanged.
            CncItem item = btn.DataContext as CncItem;
            if (item == null) return;
            if (VMset.devCNC.cnc.Contains(item))
            {
                VMset.devCNC.cnc.Remove(item);
            }
        }

        #endregion
        #region IoTHub        

        /// <summary>
        /// 点击刷新IoTHub参数按钮
        /// </summary> 
        private async void btn_RefreshOnenetParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                // Only reads the IoTHub settings into VMget.devOnenet.
                await sendGetCMD<get_onenet_req>(true, 5);
            }
        }

        /// <summary>
        /// 点击设置IoTHub参数按钮
        /// </summary> 
        private async void btn_SetOnenetParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            // VMset.devOnenet is sent without the range or empty-field checks the other set
            // handlers make.
            await sendSetCMD<set_onenet_req>(VMset.devOnenet, 5);
            await waitDelay(10);
            await sendGetCMD<get_onenet_req>(true, 5);
        }

        #endregion
        #region IoTHubAgent

        /// <summary>
        /// 点击刷新IoTHubAgent参数按钮
        /// </summary> 
        private async void btn_RefreshIotHubParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_agent_req>(true, 5);
            }
        }

        /// <summary>
        /// 点击设置IoTHub参数按钮
        /// </summary> 
        private async void btn_SetIotHubParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            // Any binding validation error in gd_setIotHubParas stops the send and shows the first
            // error found.
            foreach (TextBox tbx in controlFinder.findChildList<TextBox>(gd_setIotHubParas, ""))
            {
                if (System.Windows.Controls.Validation.GetErrors(tbx).Count > 0)
                {
                    MessageBox.Show(System.Windows.Controls.Validation.GetErrors(tbx)[0].ErrorContent.ToString());
                    return;
                }
            }

            // log_dir is cleared before every send, so the request always carries an empty
            // log_dir.
            VMset.devIotHub.log_dir = "";
            // server_ip, dev_name, token and bin must be non-empty; server_port and log_level are
            // not checked here.
            if (string.IsNullOrEmpty(VMset.devIotHub.server_ip) || string.IsNullOrEmpty(VMset.devIotHub.dev_name) || string.IsNullOrEmpty(VMset.devIotHub.token) || string.IsNullOrEmpty(VMset.devIotHub.bin))
            {
                MessageBox.Show(InnerStrings.InnerStringNullIllegal);
                return;
            }

            await sendSetCMD<set_agent_req>(VMset.devIotHub, 5);
            await waitDelay(10);
            await sendGetCMD<get_agent_req>(true, 5);
        }

        /// <summary>
        /// 复制IoTHub参数
        /// </summary> 
        private async void btn_CopyIotHubParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            // After the read, enable, address, name, token, bin and log level are copied into
            // VMset. Null strings become "", and log_dir is not copied.
            await sendGetCMD<get_agent_req>(true, 10);
            VMset.devIotHub.enable = VMget.devIotHub.enable;
            VMset.devIotHub.server_ip = VMget.devIotHub.server_ip;
            VMset.devIotHub.server_port = VMget.devIotHub.server_port;
            VMset.devIotHub.dev_name = VMget.devIotHub.dev_name ?? "";
            VMset.devIotHub.token = VMget.devIotHub.token ?? "";
            VMset.devIotHub.bin = VMget.devIotHub.bin ?? "";
            VMset.devIotHub.log_level = VMget.devIotHub.log_level;
        }

        /// <summary>
        /// 点击导出IoTHubAgent日志按钮
        /// </summary> 
        private async void btn_AgentLogExport_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            // The agent state is read first because mount_state decides whether an export can run;
            // 0 shows the tooltip text from the application resources and stops.
            await sendGetCMD<get_agent_req>(false, 5);//导出前先检测日志是否可挂载
            if (VMget.devIotHub.mount_state == 0)
            {
                var msg = (string)Application.Current.Resources["IoTHubExportLogTooltip"];
                ShowInfo(msg, false);
                return;
            }
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog()
            {
                Description = InnerStrings.InnerStringFolderBrowserDialogSelectFolder,
            })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string foldPath = dialog.SelectedPath;
                    // The agent-log receiver saves the incoming file into the chosen folder under
                    // the name built next.
                    ftpAgentLog.updateFileDir = foldPath;

                    // Every invalid file-name and path character is escaped into one regex
                    // character class and removed. For example, serial "GW:01" becomes
                    // "GW01_<yyMMddHHmmss>_controller.log.txt".
                    string regexSearch = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                    var r = new System.Text.RegularExpressions.Regex(string.Format("[{0}]", System.Text.RegularExpressions.Regex.Escape(regexSearch)));
                    ftpAgentLog.updateFileName = r.Replace(VMget.scan.sn + "_" + DateTime.Now.ToString("yyMMddHHmmss") + "_controller.log.txt", "");

                    // The request asks the device to send its "/controller.log" to this PC's local
                    // UDP address at the agent-log receiver's port. Completion is reported later
                    // through FtpAgentLog_ReceiveMes, not by this await.
                    export_controller_log_req req = new export_controller_log_req();
                    req.file_path = "/";
                    req.server_ip = VMget.scan.localUDP.getIP.ToString();
                    req.server_port = ftpAgentLog.port;
                    req.file_name = "controller.log";

                    await sendSetCMD<export_controller_log_req>(req, 5);

                }
            }

        }

        /// <summary>
        /// IoTHubAgent日志接收服务器受到文件提示
        /// </summary>  
        private void FtpAgentLog_ReceiveMes(string str, string state = "")
        {
            // Every receiver message is appended to the log with its state; only the completion
            // state also raises an info popup.
            vmMain.log += str + " " + state + "\r\n";
            // The device uploads the log, so the receiver reports "上传完成" when the file is complete.
            if (state == "上传完成")
            {
                ShowInfo(InnerStrings.InnerStringAngentLogAcceptComplete, false);
            }
        }

        #endregion

        #region Update
        /// <summary>
        /// 升级文件服务器受到文件提示
        /// </summary>  
        private void ftp_ReceiveMes(string str, string state = "")
        {
            // Every message is logged, but progress changes only for messages that carry a state
            // while a device is selected.
            vmMain.log += str + " " + state + "\r\n";
            if (state != "" && VMget.scan != null && VMget.scan.localUDP != null)
            {
                if (state == "设备接入" && upSendStep <= 0)     //根据设备IP显示
                {                                                              
                    string ip = Regex.Replace(str, @":\S+", "");
                    if (ip == VMget.scan.deviceIP)                          //此服务器收到的是当前设别发送过来的请求
                    {
                        vmMain.upSpeed = 10;
                        vmMain.updateState = InnerStrings.InnerStringUpdateConnectSuccess;
                    }
                }
                else if (state == "发送完成")
                {
                    // Each finished file advances the step. The last one (step equal to
                    // upFileCount) sets progress to 100; otherwise progress is 10 + step*90/count
                    // in integer math. With 4 files, after 1 that is 10+90/4 = 32, and after 3 it
                    // is 10+270/4 = 77.
                    upSendStep++;
                    if (upSendStep == upFileCount)
                    {
                        vmMain.upSpeed = 100;
                        vmMain.updateState = InnerStrings.InnerStringUpdateFileAllSendComplete;
                    }
                    else
                    {
                        vmMain.upSpeed = 10 + upSendStep * 90 / upFileCount;
                        vmMain.updateState = str + " " + InnerStrings.InnerStringUpdateSendComplete;
                    }
                }
            }
        }
        ///// <summary>
        ///// 点击增加新的升级文件按钮
        ///// </summary>  
        private void btn_AddUpdateFile_Click(object sender, RoutedEventArgs e)
        {
            // The dialog accepts a single existing .csv file; cancelling leaves the current
            // selection untouched.
            using (var dialog = new System.Windows.Forms.OpenFileDialog()
            {
                Title = InnerStrings.InnerStringUpdateFileSelcet,
                Filter = "(*.csv)|*.csv",
                CheckFileExists = true,
                CheckPathExists = true,
                Multiselect = false,
            })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    loadUpdateFile(dialog.FileName);//返回文件的完整路径
                }
            }

        }

        private void btn_AddUpdateFile_Drop(object sender, DragEventArgs e)
        {
            // Only the first dropped path is used; GetData returns null when the drop is not a
            // file list, and that is ignored.
            string[] file = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (file == null || file.Length < 1) return;
            loadUpdateFile(file[0]);
        }

        private void loadUpdateFile(string path)
        {
            // The extension check ignores case, so "LIST.CSV" passes; any other extension shows a
            // message.
            if (!path.ToLower().EndsWith(".csv"))
            {
                MessageBox.Show(InnerStrings.InnerStringUpdateFileNotRight);
                return;
            }
            try
            {
                // A path that no longer exists returns silently, leaving the previous selection in
                // place.
                if (!File.Exists(path))
                {
                    return;
                }
                FileInfo fileInfo = new FileInfo(path);
                VMset.localUp.csv = fileInfo.Name;
                // The upgrade file server serves the csv's whole folder, and the device is later
                // told only the csv's bare name.
                ftp.updateFileDir = fileInfo.DirectoryName;
                // The count includes every file in that folder, the csv itself too, and becomes
                // the denominator for progress in ftp_ReceiveMes.
                this.upFileCount = Directory.GetFiles(fileInfo.DirectoryName).Length;  //升级文件个数，用于显示传送进度
                img.Source = GetIconFunc.GetIcon(path);
                gd_updateFile.Visibility = Visibility.Visible;
            }
            catch (Exception e) { Console.Write(e.ToString()); }
        }

        ///// <summary>
        ///// 点击删除升级文件按钮
        ///// </summary> 
        private void btn_deleteUpdateFile_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the name makes btn_updateBegin_Click refuse to start; the server folder and
            // upFileCount stay as they were.
            VMset.localUp.csv = "";
            gd_updateFile.Visibility = Visibility.Collapsed;
        }

        ///// <summary>
        ///// 点击开始升级按钮
        ///// </summary>        
        private async void btn_updateBegin_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            // The upgrade starts only when the stored csv name still ends in .csv, which an
            // emptied name from the delete button does not.
            if (!VMset.localUp.csv.ToLower().EndsWith(".csv"))
            {
                MessageBox.Show(InnerStrings.InnerStringUpdateFileNotSelect);
                return;
            }
            // The device is told to fetch the files from this PC's local UDP address and the
            // upgrade server's port.
            VMset.localUp.server_ip = VMget.scan.localUDP.getIP.ToString();
            VMset.localUp.server_port = ftp.port;
            this.vmMain.upSpeed = 0;
            this.vmMain.updateState = InnerStrings.InnerStringUpdateStartNote;

            // The step counter is reset before sending, so this run's connect message is accepted
            // and its file count starts from zero.
            upSendStep = 0;
            await sendSetCMD<local_upgrade_req>(VMset.localUp, 5);
        }
        /// <summary>
        /// 点击刷新远程升级按钮
        /// </summary>
        private async void btn_RefreshRemoteUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_remote_upgrade_req>(true, 5);
            }
        }

        /// <summary>
        /// 点击设置远程升级按钮
        /// </summary> 
        private async void btn_SetRemoteUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null) return;
            // IP and port are checked only when remote upgrade is enabled; with it disabled, the
            // values are sent as they are.
            if (VMset.devRemoteUp.upgrade_enable == 1)
            {
                if (!Validates.validateIPAddress(VMset.devRemoteUp.server_ip))
                {
                    MessageBox.Show(InnerStrings.InnerStringIPAddressError);
                    return;
                }
                if (VMset.devRemoteUp.server_port > 65535 || VMset.devRemoteUp.server_port < 0)
                {
                    MessageBox.Show(InnerStrings.InnerStringPortOutRange);
                    return;
                }
            }
            await sendSetCMD<set_remote_upgrade_req>(VMset.devRemoteUp, 5);
            await waitDelay(10);
            await sendGetCMD<get_remote_upgrade_req>(true, 5);
        }
        #endregion

        #region Diagnostic


        /// <summary>
        /// 点击Ping网络按钮
        /// </summary> 
        private async void btn_PingNet_Click(object sender, RoutedEventArgs e)
        {
            // The previous result is cleared even when no device is selected and nothing gets
            // sent.
            vmMain.pingNetResault = "";
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendSetCMD<ping_net_req>(VMset.pingNet, 15);
            }
        }

        /// <summary>
        /// 点击Ping网络返回清空按钮
        /// </summary> 
        private void btn_pingNetResaultClear_Click(object sender, RoutedEventArgs e)
        {
            vmMain.pingNetResault = "";
        }
        #endregion

        #region Parameters


        /// <summary>
        /// 窗口关闭
        /// </summary> 
        private void Window_Closed(object sender, EventArgs e)
        {
            // Parameters are saved when the window closes.
            SaveParas();
        }

        private void ckb_checkAll_Checked(object sender, RoutedEventArgs e)
        {
            // This box's state, which may be true, false or null, is copied to every child of
            // wp_specs; the code treats every child as a CheckBox.
            CheckBox ckb= sender as CheckBox;
            foreach (var item in wp_specs.Children)
            {
                (item as CheckBox).IsChecked = ckb.IsChecked;
            }
        }

        /// <summary>
        /// 点击导入参数
        /// </summary> 
        private void btn_ParasImport_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.OpenFileDialog()
            {
                Title = InnerStrings.InnerStringOpenFileDialogSelectFile,
                Filter = "config file|*.config",
            })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filename = dialog.FileName;
                    try
                    {
                        string[] ss;
                        using (StreamReader sr = new StreamReader(filename, Encoding.UTF8))
                        {
                            // The whole file is read and split on CRLF only, matching the lines
                            // written by btn_ParasExport_Click; TrimStart drops leading blank
                            // lines.
                            ss = sr.ReadToEnd().TrimStart().Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        }
                       
                        List<string> notFound = new List<string>();
                        foreach (CheckBox item in wp_specs.Children)
                        {
                            if (item.IsChecked == true)
                            {
                                // A checkbox name maps to a VMsetParas property, so "ckbModbus"
                                // becomes "devModbus".
                                var paraName = item.Name.Replace("ckb", "dev");
                                // Takes the first line that starts with the property name followed
                                // directly by its JSON, so "devModbus" does not take a
                                // "devModbusRemote" line; checked items with no such line are
                                // collected and reported instead of applied.
                                string s = ss.FirstOrDefault(a => a.IndexOf(paraName + "{") == 0 || a.IndexOf(paraName + "[") == 0);
                                if (s == null)
                                {
                                    notFound.Add(item.Content.ToString());
                                    continue;
                                }
                                // The property name is removed from the line, and the CRLF
                                // sequences that export encoded as character entities are restored
                                // before deserializing.
                                string json = s.Replace(paraName, "").Replace("&#x000D;&#x000A;", "\r\n");
                                if (paraName == "devPortMap")       //端口映射和默认路由设置
                                {
                                    // A devPortMap line carries two JSON documents joined by
                                    // separator: port mapping first, default route second. With
                                    // only one part, devRoute keeps its current value.
                                    string[] sArray = json.Split(new string[] { separator }, StringSplitOptions.None);
                                    // Properties are found by reflection; a name with no matching
                                    // property is skipped silently and is neither applied nor
                                    // listed as not found.
                                    PropertyInfo prop = typeof(VMsetParas).GetProperty(paraName);
                                    if (prop == null)
                                    {
                                        continue;
                                    }
                                    // Each value is deserialized to the property's declared type
                                    // and replaces the whole object in VMset rather than updating
                                    // fields in place.
                                    object obj = JsonConvert.DeserializeObject(sArray[0],prop.PropertyType);
                                    prop.SetValue(VMset, obj);
                                    if (sArray.Length == 2)
                                    {
                                        prop = typeof(VMsetParas).GetProperty("devRoute");
                                        if (prop == null)
                                        {
                                            continue;
                                        }
                                        obj = JsonConvert.DeserializeObject(sArray[1],prop.PropertyType);
                                        prop.SetValue(VMset, obj);
                                    }

                                }
                                else
                                {
                                    PropertyInfo pr = typeof(VMsetParas).GetProperty(paraName);
                                    if (pr == null)
                                    {
                                        continue;
                                    }
                                    object newValue = JsonConvert.DeserializeObject(json, pr.PropertyType);
                                    pr.SetValue(VMset, newValue);
                                }
                            }
                        }
                        // Missing items are listed in one message, with their checkbox captions
                        // joined by ";"; a success notice appears only when every checked item was
                        // found.
                        if (notFound.Count != 0)
                        {
                            MessageBox.Show(InnerStrings.InnerStringConfigurationNoFinded + "\r\n" + String.Join(";", notFound));
                        }
                        else
                        {
                            ShowInfo(InnerStrings.InnerStringConfigurationImprtComplete, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception, such as malformed JSON, stops the remaining items, while
                        // items already applied stay in VMset.
                        MessageBox.Show(ex.Message);
                    }

                    //启动绑定参数
                    setBinding();

                }
            }
        }
        /// <summary>
        /// 导出参数配置
        /// </summary> 
        private void btn_ParasExport_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.SaveFileDialog()
            {
                Title = InnerStrings.InnerStringFolderBrowserDialogSelectFolder,
                FileName = "paras.config",
                Filter = "config file|*.config"
            })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filename = dialog.FileName;
                    try
                    {
                        // FileMode.Create overwrites an existing file. One line is written for
                        // each checked item whose property exists.
                        FileStream fs = new FileStream(filename, FileMode.Create);
                        StreamWriter sw = new StreamWriter(new BufferedStream(fs), Encoding.UTF8);
                        foreach (var item in wp_specs.Children)
                        {
                            CheckBox chk = item as CheckBox;
                            if (chk.IsChecked == true)
                            {
                                var paraName = chk.Name.Replace("ckb", "dev");
                                PropertyInfo pr = typeof(VMsetParas).GetProperty(paraName);
                                if (pr == null)
                                {
                                    continue;
                                }
                                if (paraName == "devPortMap")       //端口映射和默认路由设置
                                {
                                    // Writes devPortMap and devRoute on one line joined by
                                    // separator, the layout the import splits apart.
                                    sw.WriteLine(paraName + JsonConvert.SerializeObject(pr.GetValue(VMset)).Replace("\r\n", "&#x000D;&#x000A;") + separator + JsonConvert.SerializeObject(typeof(VMsetParas).GetProperty("devRoute").GetValue(VMset)).Replace("\r\n", "&#x000D;&#x000A;"));
                                }
                                else
                                {
                                    // Each line is the property name followed directly by its
                                    // JSON, with CRLF encoded as character entities so every value
                                    // stays on a single line for the import's CRLF split.
                                    sw.WriteLine(paraName + JsonConvert.SerializeObject(pr.GetValue(VMset)).Replace("\r\n", "&#x000D;&#x000A;"));
                                }
                            }
                        }
                        sw.Close();
                        fs.Close();
                        ShowInfo(InnerStrings.InnerStringConfigurationExprtComplete, false);
                    }
                    catch (Exception ex)
                    {
                        // Export errors only go to the log; no dialog is shown.
                        vmMain.log += ex.Message;
                    }
                }
            }

        }

        private void ckb_autoCheckUpdate_checked(object sender, RoutedEventArgs e)
        {
            // The current value is saved under AutoCheckUpdate as bool text, "True" or "False".
            Config.AddUpdateAppSettings("AutoCheckUpdate", vmMain.autoCheckUpdate.ToString());
        }

        private void btn_ManualCheck_Click(object sender, RoutedEventArgs e)
        {
            // Starts an update check using the version text shown in tbk_Version.
            StartCheck.StartUpdateCheck(tbk_Version.Text, true);
        }

        #endregion

        #region 自动刷新
        private void tbc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tabControl = (TabControl)sender;
            // Re-selecting the current tab does nothing; currentpage stores the last index
            // handled.
            if (currentpage == tabControl.SelectedIndex)
            {
                return;
            }
            currentpage = tabControl.SelectedIndex;
            // Only tabs after the first two are refreshed automatically.
            if (tabControl.SelectedIndex > 1)
            {//点击模组接口之后开始刷新
                TabItem ti = (TabItem)tabControl.SelectedItem;
                if (ti == null)
                {
                    return;
                }
                DependencyObject obj = (DependencyObject)ti.Content;
                if (obj == null)
                {
                    return;
                }
                // The refresh button is found by its Content matching the localized
                // "ButtonRefresh" resource. If the tab has no such button, nothing is refreshed.
                string s = (string)this.FindResource("ButtonRefresh");
                Button btn = findButton(obj, s);
                if (btn == null)
                {
                    return;
                }
                // Invoking through the automation peer raises the button's Click as a user click
                // would, so that tab's own refresh handler runs.
                ButtonAutomationPeer bap = new ButtonAutomationPeer(btn);
                IInvokeProvider iip = bap.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                iip.Invoke();
            }
        }

        //递归查找该对象下的按钮名称
        private Button findButton(DependencyObject obj, string content)
        {
            // Depth-first search of the visual tree that returns the first matching button in
            // child order, or null if none is found.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject depObj = VisualTreeHelper.GetChild(obj, i);

                if (depObj is Button button)
                {
                    // The button's Content is compared to the text with Equals, so only string
                    // content equal to the resource text matches.
                    if (button.Content.Equals(content)) return button;
                }

                Button o = findButton(depObj, content);
                if (o != null) return o;
            }
            return null;
        }
        #endregion

        private void btn_showGuide_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the guide panel and keeps showGuide in step with its visibility.
            if (this.tbc_guide.Visibility == Visibility.Visible)
            {
                tbc_guide.Visibility = Visibility.Collapsed;
                showGuide = false;
            }
            else
            {
                tbc_guide.Visibility = Visibility.Visible;
                showGuide = true;
            }
        }
    }
}
