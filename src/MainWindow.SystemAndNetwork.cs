/*
 * Handles the main window's system and network pages for a gateway: refreshing its state, changing
 * the password, exporting or importing its configuration, rebooting, device time and NTP servers,
 * two Ethernet ports, mobile network, routing, OpenVPN certificates, OPC UA and port mapping. Most
 * handlers first check that a device is scanned and has a local UDP channel. They then send a
 * request built from the VMset edit model with sendSetCMD, pause with waitDelay(10) and query the
 * same settings again with sendGetCMD. The Copy handlers run that query and then copy VMget's
 * fields into VMset, so the form starts from the device's values. File transfers go through
 * ftpConfig and ftpCertificate: a handler stores the local folder there and sends the device this
 * PC's address and that object's port, and the ReceiveMes callbacks log progress and report
 * completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Interop;
using System.Threading.Tasks;
using 边缘网关lite版配置工具.FUNC;
using 边缘网关lite版配置工具.Protocol;
using 边缘网关lite版配置工具.Protocol.Model5G;

namespace 边缘网关lite版配置工具
{
    public partial class MainWindow
    {

        // 获得由两位十六进制表示的字符所获得的字节,进而按UTF-8解码为字符串
        private String str2Utf8String(String str)
        {
            // The result is built byte by byte: each escape gives one byte, and every other
            // character gives its own ASCII byte. Characters outside ASCII come out as '?' when
            // encoded.
            List<Byte> bufBytes = new List<byte>();
            // Each match is a literal backslash, an 'x' and two uppercase hex digits; only its
            // start index is kept. Lowercase digits are not matched and pass through as plain
            // text. Match indexes count characters, and they line up with the byte array because
            // ASCII encoding gives one byte per character.
            ParallelQuery<int> iBytes = Regex.Matches(str, "\\\\x[0-9A-F]{2}").AsParallel().Cast<Match>().Select(a => a.Index);
            byte[] bytestr = Encoding.ASCII.GetBytes(str);
            for (int i = 0; i < bytestr.Length; i++)
            {
                // Example: for "ab\x2Dc" the only index is 2. Bytes 'a' and 'b' are copied, the
                // escape at index 2 becomes 0x2D, and then 'c' is copied.
                if (iBytes.Contains(i))
                {
                    // The two hex digits sit after the backslash and the 'x', at offsets i+2 and
                    // i+3.
                    string strHex = Encoding.ASCII.GetString(bytestr, i + 2, 2);
                    Byte curByte = Convert.ToByte(strHex, 16);
                    bufBytes.Add(curByte);
                    // Together with the loop's own i++, this moves past all four characters of the
                    // escape. In the example, i goes from 2 to 6.
                    i += 3;//已经对三个字节进行了转换
                }
                else
                {
                    bufBytes.Add(bytestr[i]);
                }
            }
            // The bytes are decoded as UTF-8, so several escapes in a row can join into one
            // multi-byte character.
            return Encoding.UTF8.GetString(bufBytes.ToArray());
        }
        #region 更换密码
        /// <summary>
        /// Runs four queries in a fixed order: device scan, system state, device time, then
        /// Ethernet settings. It stops at the first one that returns false and shows the
        /// query-timeout notice, so later pages are not refreshed.
        /// </summary>
        private async void btn_Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            var res = await sendGetCMD<Protocol.scan_dev_req>(false);
            if (!res)
            {
                this.ShowInfo(InnerStrings. InnerStringQueryTimeout, false);
                return;
            }
            res = await sendGetCMD<Protocol.get_sys_state_req>(false);
            if (!res)
            {
                this.ShowInfo(InnerStrings. InnerStringQueryTimeout, false);
                return;
            }
            res = await sendGetCMD<Protocol.get_dev_time_req>(false);
            if (!res)
            {
                this.ShowInfo(InnerStrings. InnerStringQueryTimeout, false);
                return;
            }
            res = await sendGetCMD<Protocol.get_eth_net_req>(false, 10);
            if (!res)
            {
                this.ShowInfo(InnerStrings. InnerStringQueryTimeout, false);
                return;
            }
        }
        private async void btn_ChangePassword_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is modal, so confirm and the password box are read only after it closes.
            passwordWindow pw = new passwordWindow();
            pw.title = InnerStrings. ChangePasswordTitleChange;
            pw.info = InnerStrings. ChangePasswordNoteChange;
            pw.Owner = this;
            pw.ShowDialog();
            if (pw.confirm)
            {
                set_sys_pwd_req newpass = new set_sys_pwd_req();
                // The new password is kept in the tmpPass field as well as being sent, so other
                // code of this class can read it.
                tmpPass = pw.tbx_password.Text;

                newpass.new_password = tmpPass;

                await sendSetCMD(newpass);
            }
        }
        #endregion
        #region 导入导出

        /// <summary>
        /// Nothing is sent unless a device is connected and a folder is chosen. The chosen folder
        /// and the generated file name are stored in ftpConfig before the request goes out.
        /// </summary>
        private async void btn_exportParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = InnerStrings. InnerStringFolderBrowserDialogSelectFolder;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string foldPath = dialog.SelectedPath;
                    this.ftpConfig.updateFileDir = foldPath;
                    // The invalid file-name and path characters are joined into one string and
                    // escaped into a regex character class, so each of them is removed wherever it
                    // occurs.
                    string invalidChar = new string(System.IO.Path.GetInvalidFileNameChars()) + new string(System.IO.Path.GetInvalidPathChars());
                    Regex r = new Regex(string.Format("[{0}]", Regex.Escape(invalidChar)));
                    // The name is the device serial, the code version and a fixed suffix. Example:
                    // serial "A1/B2" and version "1.0" give "A1B2_1.0_configuration.zip", because
                    // '/' is an invalid file-name character.
                    this.ftpConfig.updateFileName = r.Replace(VMget.scan.sn + "_" + VMget.scan.code_version + "_configuration.zip", "");

                    export_config_req req = new export_config_req();
                    // The request points the device at this PC's local UDP address and
                    // ftpConfig.port. The local folder and name for the file are held in ftpConfig
                    // above.
                    req.file_path = "/";
                    req.server_ip = VMget.scan.localUDP.getIP.ToString();
                    req.server_port = this.ftpConfig.port;
                    req.zip = "config.zip";
                    await sendSetCMD(req);
                }
            }
        }

        /// <summary>
        /// Only one .zip file can be picked. Its folder goes into ftpConfig.updateFileDir and its
        /// bare name travels in req.zip, with this PC's address and the ftpConfig port, so the
        /// device knows which file to fetch.
        /// </summary>
        private async void btn_importParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;
            using (var ofd = new System.Windows.Forms.OpenFileDialog())
            {
                ofd.Title = InnerStrings. InnerStringOpenFileDialogSelectFile;
                ofd.Filter = "(*.zip)|*.zip";
                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;
                ofd.Multiselect = false;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = ofd.FileName;
                    var fi = new FileInfo(path);
                    this.ftpConfig.updateFileDir = fi.DirectoryName;

                    import_config_rep req = new import_config_rep();
                    req.file_path = "/";
                    req.server_ip = VMget.scan.localUDP.getIP.ToString();
                    req.server_port = this.ftpConfig.port;
                    req.zip = fi.Name;
                    await sendSetCMD(req);
                }
            }
        }

        /// <summary>
        /// Every message is appended to the log with its state. Only the two state strings below
        /// raise a notice: "发送完成" (send complete) is reported as import complete and "上传完成" (upload
        /// complete) as export complete. Any other state, including the empty default, is only
        /// logged.
        /// </summary>
        void ftpConfig_ReceiveMes(string str, string state = "")
        {
            vmMain.log += str + " " + state + "\r\n";
            if (state == "发送完成")
            {
                ShowInfo(InnerStrings. InnerStringImportCloneComplete, false);
            }
            else if (state == "上传完成")
            {
                ShowInfo(InnerStrings. InnerStringExportCloneComplete, false);
            }
        }

        /// <summary>
        /// The loading overlay covers the window while the reboot request runs on the thread pool.
        /// The await brings control back to the UI thread before the overlay is hidden. A false
        /// result is reported as a timeout.
        /// </summary>
        private async void btn_restart_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;
            gd_Loading.Visibility = System.Windows.Visibility.Visible;

            bool suc = await Task.Run(async () =>
            {
                // This calls packageSetCMD on the UDP channel directly rather than going through
                // sendSetCMD.
                return await VMget.scan.localUDP.packageSetCMD<Protocol.reboot_dev_req>(VMget.scan, new reboot_dev_req(),5);
            });
            gd_Loading.Visibility = System.Windows.Visibility.Hidden;

            if (suc)
            {
                this.ShowInfo(InnerStrings. InnerStringRestartCommandOK, false);
            }
            else
            {
                this.ShowInfo(InnerStrings. InnerStringRestartCommandTimeout, false);
            }
        }

        #endregion
        #region 设备系统时间
        /// <summary>
        /// Only fills the edit field with the PC clock, in "yyyy-MM-dd HH:mm:ss" format; nothing is
        /// sent to the device.
        /// </summary>
        private void btn_CurrentDate_Click(object sender, RoutedEventArgs e)
        {
            VMset.devTime.local_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Sets local_time from the PC clock even when no device is connected. The whole devTime
        /// object is sent only when a device and channel exist, and the time is then read back.
        /// </summary>
        private async void btn_SyncTime_Click(object sender, RoutedEventArgs e)
        {

            VMset.devTime.local_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendSetCMD(VMset.devTime);
                await waitDelay(10);
                await sendGetCMD<get_dev_time_req>(true);
            }
        }

        private async void btn_RefreshTimeParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_dev_time_req>(true);
            }
        }

        /// <summary>
        /// The time comes from the uc_timeSector control, not from the PC clock.
        /// </summary>
        private async void btn_SetTime_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                VMset.devTime.local_time = uc_timeSector.dateTimeStr;
                // With NTP on, a separate Protocol1 request carries only the enable flag and the
                // server list. With NTP off, the whole devTime object, including local_time, is
                // sent. Both branches end with the same pause and read-back.
                if (VMset.devTime.ntp_enable == 1)
                {
                    //直接设置NTP 不能设置本地时间
                    Protocol.Protocol1.set_dev_time_req onlyNTP = new Protocol.Protocol1.set_dev_time_req();
                    onlyNTP.ntp_enable =1;
                    onlyNTP.ntp_server = VMset.devTime.ntp_server;
                    await sendSetCMD(onlyNTP);
                    await waitDelay(10);
                    await sendGetCMD<get_dev_time_req>(true);
                }
                else
                {
                    await sendSetCMD(VMset.devTime);
                    await waitDelay(10);
                    await sendGetCMD<get_dev_time_req>(true);
                }
            }
        }

        private void btn_addNtpServer_Click(object sender, RoutedEventArgs e)
        {
            // The list is capped at three entries. Each new entry starts as the same fixed server
            // name, which the user then edits in its row.
            if (VMset.devTime.ntp_server.Count < 3)
            {
                VMset.devTime.ntp_server.Add("cn.ntp.org.cn");
            }
        }


        /// <summary>
        /// Finds the row of the clicked button and toggles that row's name box between read-only
        /// and editable. It then focuses the box and selects its text, so a second click locks it
        /// again.
        /// </summary>
        private void btnNTPServerEdit_Click(object sender, RoutedEventArgs e)
        {
            ListViewItem item = controlFinder.findParent<ListViewItem>(sender as DependencyObject);
            if (item == null)
                return;

            // Only the first box found with that name in the row is used.
            List<TextBox> tbxs = controlFinder.findChildList<TextBox>(item, "tbx_NTPServerName");
            if (tbxs != null && tbxs.Count > 0)
            {

                tbxs[0].IsReadOnly = !tbxs[0].IsReadOnly;
                tbxs[0].Focus();
                tbxs[0].SelectAll();
            }
        }
        private void tbx_NTPServerName_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// The row's data context is the server string itself. The list removes the first entry
        /// equal to that string.
        /// </summary>
        private void btn_NTPServerDelete_Click(object sender, RoutedEventArgs e)
        {
            ContentPresenter presenter = controlFinder.findParent<ContentPresenter>(sender as DependencyObject);
            VMset.devTime.ntp_server.Remove(presenter.DataContext as string);
        }

        /// <summary>
        /// Leaving the box locks it again, which ends an edit started by the edit button.
        /// </summary>
        private void tbx_NTPServerName_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tbx = sender as TextBox;
            tbx.IsReadOnly = true;
        }

        private void tbx_NTPServerName_TextChanged(object sender, TextChangedEventArgs e)
        {
            ContentPresenter presenter = controlFinder.findParent<ContentPresenter>(sender as DependencyObject);
            TextBox tbx = sender as TextBox;
            // Only a box opened by the edit button writes back; a read-only one is being filled
            // by its binding.
            if (presenter == null || tbx.IsReadOnly)
                return;
            // The index is -1 when no row container is found. The equality check skips text that
            // already matches the list entry, so a value that came from the list is not written
            // back to it.
            int index = lv_NTP.ItemContainerGenerator.IndexFromContainer(controlFinder.findParent<ListViewItem>(tbx));
            if (index < 0 || VMset.devTime.ntp_server[index] == tbx.Text)
                return;
            // The caret position is saved before the write, because the rebuilt row has a new text
            // box.
            int caret = tbx.CaretIndex;
            VMset.devTime.ntp_server[index] = tbx.Text;
            // Replacing the entry rebuilds its row, so the new row's box is opened again with the
            // caret where it was, and typing goes on.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The callback is queued at Loaded priority, below data binding and rendering, so
                // the list has generated the new row before it is looked up. If the row or its box
                // is not found, the callback does nothing.
                DependencyObject row = lv_NTP.ItemContainerGenerator.ContainerFromIndex(index);
                TextBox newTbx = row == null ? null : controlFinder.FindChild<TextBox>(row, "tbx_NTPServerName");
                if (newTbx == null)
                    return;
                newTbx.IsReadOnly = false;
                newTbx.Focus();
                newTbx.CaretIndex = caret;
            }), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// A mouse press on the tab control while an NTP name box has keyboard focus locks that
        /// box, unless the pointer is over the box itself. This ends editing even when the click
        /// does not move focus.
        /// </summary>
        private void TabItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var ele = Keyboard.FocusedElement;

            if (ele != null && ele is TextBox)
            {
                ListView lv = controlFinder.findParent<ListView>(ele as DependencyObject);
                if (lv != null && lv.Name == "lv_NTP")
                {
                    TextBox curTbx = ele as TextBox;
                    if (!curTbx.IsMouseOver)
                    {
                        curTbx.IsReadOnly = true;
                    }
                }
            }
        }
        #endregion
        #region 以太网

        private async void btn_RefreshEthParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                // The second argument, 10, is passed to every Ethernet and mobile query in this
                // file.
                await sendGetCMD<Protocol.get_eth_net_req>(true, 10);
            }
        }

        private async void btn_SetEthParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;
            // An empty eth0 gateway is set to eth0's IPv4 address before any check, and that
            // change stays in the edit model.
            if (string.IsNullOrEmpty(VMset.devEthernet[0].gateway))
                VMset.devEthernet[0].gateway = VMset.devEthernet[0].ipv4;
            // When eth1's net_type is 2, two new requests named eth0 and eth1 are filled by
            // name-matched property copy. eth1 then takes eth0's address, mask, gateway, DNS and
            // DHCP server, so only eth0's values are checked and both ports are sent with them.
            if (VMset.devEthernet[1].net_type == 2)
            {
                set_eth_net_req[] ethtmp = new set_eth_net_req[2];
                ethtmp[0] = new set_eth_net_req("eth0");
                ethtmp[1] = new set_eth_net_req("eth1");
                TransReflection(VMset.devEthernet[0], ref ethtmp[0]);
                TransReflection(VMset.devEthernet[1], ref ethtmp[1]);
                ethtmp[1].ipv4 = ethtmp[0].ipv4;
                ethtmp[1].subnet_mask = ethtmp[0].subnet_mask;
                ethtmp[1].gateway = ethtmp[0].gateway;
                ethtmp[1].dns = ethtmp[0].dns;
                ethtmp[1].dhcp_server = ethtmp[0].dhcp_server;

                // Each check shows one message naming eth0 and returns before anything is sent.
                if (string.IsNullOrEmpty(ethtmp[0].ipv4))
                {
                    MessageBox.Show("eth0" + InnerStrings.InnerStringIPAddressEmpty);
                    return;
                }
                if (!Validates.validateIPAddress(ethtmp[0].ipv4))
                {
                    MessageBox.Show("eth0" + InnerStrings. InnerStringIPAddressError);
                    return;
                }
                if (string.IsNullOrEmpty(ethtmp[0].subnet_mask))
                {
                    MessageBox.Show("eth0" + InnerStrings. InnerStringIPAddressEmpty);
                    return;
                }
                if (!Validates.validateIPAddress(ethtmp[0].subnet_mask))
                {
                    MessageBox.Show("eth0" + InnerStrings. InnerStringSubMaskError);
                    return;
                }
                if (string.IsNullOrEmpty(ethtmp[0].gateway))
                {
                    MessageBox.Show("eth0" + InnerStrings. InnerStringIPAddressEmpty);
                    return;
                }
                if (!Validates.validateIPAddress(ethtmp[0].gateway))
                {
                    MessageBox.Show("eth0" + InnerStrings. InnerStringGatewayError);
                    return;
                }
                // Both port requests go out in one call.
                await sendSetCMD(ethtmp);
                await waitDelay(10);
                await sendGetCMD<Protocol.get_eth_net_req>(true, 10);
            }
            else
            {
                // Each of the two ports is checked in turn, and a port with net_type 1 is skipped.
                // Any other port needs a non-empty, valid IPv4 address, mask and gateway. The
                // first failure shows a message naming that port, such as "eth1", and nothing is
                // sent.
                for (int i = 0; i < 2; i++)
                {
                    var eth = VMset.devEthernet[i];
                    if (eth.net_type == 1)
                    {

                    }
                    else
                    {
                        if (string.IsNullOrEmpty(eth.ipv4))
                        {
                            MessageBox.Show("eth" + i + InnerStrings.InnerStringIPAddressEmpty);
                            return;
                        }
                        if (!Validates.validateIPAddress(eth.ipv4))
                        {
                            MessageBox.Show("eth" + i + InnerStrings. InnerStringIPAddressError);
                            return;
                        }
                        if (string.IsNullOrEmpty(eth.subnet_mask))
                        {
                            MessageBox.Show("eth" + i + InnerStrings. InnerStringIPAddressEmpty);
                            return;
                        }
                        if (!Validates.validateIPAddress(eth.subnet_mask))
                        {
                            MessageBox.Show("eth" + i + InnerStrings. InnerStringSubMaskError);
                            return;
                        }
                        if (string.IsNullOrEmpty(eth.gateway))
                        {
                            MessageBox.Show("eth" + i + InnerStrings. InnerStringIPAddressEmpty);
                            return;
                        }
                        if (!Validates.validateIPAddress(eth.gateway))
                        {
                            MessageBox.Show("eth" + i + InnerStrings. InnerStringGatewayError);
                            return;
                        }
                        // DNS entries are optional: each one is checked only when the list has it
                        // and it is not empty.
                        if (eth.dns != null && eth.dns.Count > 0 && eth.dns[0] != "" && !Validates.validateIPAddress(eth.dns[0]))
                        {
                            MessageBox.Show("eth" + i + InnerStrings. InnerStringDNS0Error);
                            return;
                        }
                        if (eth.dns != null && eth.dns.Count > 1 && eth.dns[1] != "" && !Validates.validateIPAddress(eth.dns[1]))
                        {
                            MessageBox.Show("eth" + i + InnerStrings. InnerStringDNS1Error);
                            return;
                        }
                    }
                }
                // Every entry of devEthernet is sent as one array, then the settings are read
                // back.
                await sendSetCMD(VMset.devEthernet.ToArray());
                await waitDelay(10);
                await sendGetCMD<Protocol.get_eth_net_req>(true, 10);
            }
        }

        private async void btn_CopyEthParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            // The query runs first, so the copy below uses the values it returned. Both lists must
            // hold at least two ports.
            await sendGetCMD<Protocol.get_eth_net_req>(true, 10);
            for (int i = 0; i < 2; i++)
            {
                VMset.devEthernet[i].net_enable = VMget.ethParas[i].net_enable;
                VMset.devEthernet[i].net_type = VMget.ethParas[i].net_type;
                VMset.devEthernet[i].ipv4 = VMget.ethParas[i].ipv4;
                VMset.devEthernet[i].subnet_mask = VMget.ethParas[i].subnet_mask;
                VMset.devEthernet[i].gateway = VMget.ethParas[i].gateway;
                VMset.devEthernet[i].ipv6 = VMget.ethParas[i].ipv6;
                VMset.devEthernet[i].dhcp_server = VMget.ethParas[i].dhcp_server;
                // The edit model's DNS list is replaced only when the device reports exactly two
                // entries. Otherwise the existing DNS entries are kept.
                if (VMget.ethParas[i].dns.Count == 2)
                {
                    VMset.devEthernet[i].dns.Clear();
                    foreach (var item in VMget.ethParas[i].dns)
                    {
                        VMset.devEthernet[i].dns.Add(item);
                    }
                }
            }
        }

        private async void btn_RefreshDevice_Click(object sender, RoutedEventArgs e)
        {
            // This query is sent without the device and channel check used by the other handlers.
            await sendGetCMD<Protocol.get_addrlanalloc_req>(true);
        }
        #endregion
        #region 移动网络

        private async void btn_RefreshMobileParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                // The request type follows the scanned model: 5G models use the Model5G request,
                // and every other model uses the standard one.
                if (this.VMget.scan.modelType == MODTYPE.Model5G)
                {
                    await sendGetCMD<Protocol.Model5G.get_mobile_net_req>(true,10);
                }
                else
                {
                    await sendGetCMD<Protocol.get_mobile_net_req>(true,10);
                }
            }
        }

        private async void btn_SetMobileParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                if(this.VMget.scan.modelType==MODTYPE.Model5G)
                {
                    // The 5G request is built field by field from devGPRS. lock_sa and is_ipv6
                    // come from the two check boxes: checked gives 1, and unchecked or
                    // indeterminate gives 0.
                    Protocol.Model5G.set_mobile_net_req devMobile5G = new Protocol.Model5G.set_mobile_net_req();

                    devMobile5G.net_enable = this.VMset.devGPRS.net_enable;
                    devMobile5G.apn = this.VMset.devGPRS.apn;
                    devMobile5G.user_name = this.VMset.devGPRS.user_name;
                    devMobile5G.password = this.VMset.devGPRS.password;
                    devMobile5G.lock_sa = ckb_saLock.IsChecked == true ? 1 : 0;
                    devMobile5G.is_ipv6 = ckb_IPv6.IsChecked == true ? 1 : 0;

                    devMobile5G.ping_enable= this.VMset.devGPRS.ping_enable;
                    devMobile5G.ping_address = this.VMset.devGPRS.ping_address;

                    await sendSetCMD(devMobile5G);
                    await waitDelay(10);
                    await sendGetCMD<Protocol.Model5G.get_mobile_net_req>(true, 10);
                }
                else
                {
                    // Models other than 5G send the devGPRS object as it is.
                    await sendSetCMD(VMset.devGPRS);
                    await waitDelay(10);
                    await sendGetCMD<Protocol.get_mobile_net_req>(true, 10);
                }
            }
        }

        private async void btn_CopyMobileParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            if (VMget.scan.modelType == MODTYPE.Model5G)
            {
                await sendGetCMD<Protocol.Model5G.get_mobile_net_req>(true, 10);
            }
            else
            {
                await sendGetCMD<Protocol.get_mobile_net_req>(true, 10);
            }
            // Both model types copy from the same devMobile object. Null strings become empty
            // text, and a check box is ticked only when its field equals 1.
            VMset.devGPRS.net_enable = VMget.devMobile.net_enable;
            VMset.devGPRS.apn = VMget.devMobile.apn??"";
            VMset.devGPRS.user_name = VMget.devMobile.user_name ?? "";
            VMset.devGPRS.password = VMget.devMobile.password ?? "";
            ckb_saLock.IsChecked = VMget.devMobile.lock_sa == 1;
            ckb_IPv6.IsChecked = VMget.devMobile.is_ipv6 == 1;
            VMset.devGPRS.net_enable = VMget.devMobile.net_enable;
            VMset.devGPRS.ping_enable = VMget.devMobile.ping_enable;
            VMset.devGPRS.ping_address = VMget.devMobile.ping_address ?? "";
        }

        #endregion
        #region 路由管理
        private async void btn_RefreshRouteParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            await sendGetCMD<Protocol.get_route_req>(true);
        }

        private async void btn_SetRouteParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            await sendSetCMD(VMset.devRoute);
            await waitDelay(10);
            await sendGetCMD<Protocol.get_route_req>(true);
        }

        private async void btn_CopyRouteParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            await sendGetCMD<Protocol.get_route_req>(true);
            // Only the enable flag and the network card are copied into the edit model.
            VMset.devRoute.enable = VMget.devRoute.enable;
            VMset.devRoute.netcard = VMget.devRoute.netcard;
        }

        #endregion
        #region openvpn

        private async void btn_RefreshOpenVPNParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;
            await sendGetCMD<Protocol.get_openvpn_req>(true);
        }

        private async void btn_SetOpenVPNParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;
            // The whole devOpenVPN object is sent, then read back.
            await sendSetCMD(VMset.devOpenVPN);
            await waitDelay(10);
            await sendGetCMD<Protocol.get_openvpn_req>(true);
        }

        /// <summary>
        /// Packs a chosen folder into configuration.zip for a later certificate upload. The folder
        /// must contain at least one file whose extension is exactly ".ovpn", compared with case;
        /// otherwise an error is shown and nothing is created.
        /// </summary>
        private void btn_OpenVPNPackagingCertificateParas_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = InnerStrings.InnerStringFolderBrowserDialogSelectFolder;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string foldPath = dialog.SelectedPath;

                    try
                    {
                        DirectoryInfo TheFolder = new DirectoryInfo(foldPath);
                        // The file list is taken before the archive is created, so the new zip is
                        // not in it.
                        FileInfo[] files = TheFolder.GetFiles();
                        
                        if (files.All(a => a.Extension != ".ovpn"))
                        {
                            MessageBox.Show(InnerStrings.InnerStringConfigurationDirectoryError);
                            return;
                        }

                        // Entries are added flat under their bare names and written when
                        // CommitUpdate runs. Files whose full path contains "configuration" are
                        // left out, which keeps an earlier configuration.zip out of the new
                        // archive.
                        using (ZipFile newFile = ZipFile.Create(foldPath + "\\configuration.zip"))
                        {
                            newFile.BeginUpdate();
                            foreach (var file in files)
                            {
                                if (file.FullName.IndexOf("configuration") < 0)
                                {
                                    newFile.Add(file.FullName, file.Name);
                                }
                            }
                            newFile.CommitUpdate();
                        }

                        // The zip name and folder are stored only after packing succeeds. Any
                        // exception is shown as its message, and the previous selection is kept.
                        VMset.devOpenVPNCertificate.zip = "configuration.zip";
                        this.ftpCertificate.updateFileDir = foldPath;
                    }
                    catch (Exception f)
                    {
                        MessageBox.Show(f.Message);
                    }

                }
            }
        }

        /// <summary>
        /// Instead of packing a folder, the user can pick a ready .zip; its name and folder are
        /// stored the same way.
        /// </summary>
        private void btn_OpenVPNSelectCertificateParas_Click(object sender, RoutedEventArgs e)
        {
            using (var ofd = new System.Windows.Forms.OpenFileDialog())
            {
                ofd.Title = InnerStrings.InnerStringUpdateFileSelcet;
                ofd.Filter = "(*.zip)|*.zip";
                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;
                ofd.Multiselect = false;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = ofd.FileName;
                    var fi = new FileInfo(path);
                    VMset.devOpenVPNCertificate.zip = fi.Name;
                    this.ftpCertificate.updateFileDir = fi.DirectoryName;
                }
            }
        }

        private async void btn_OpenVPNUpdateCertificateParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            // The check is case-insensitive, so "CERT.ZIP" passes. Any name without that ending is
            // treated as no file selected.
            if (!VMset.devOpenVPNCertificate.zip.ToLower().EndsWith(".zip"))
            {
                MessageBox.Show(InnerStrings.InnerStringCertificateFileNotSelect);
                return;
            }
            // The address and port are filled at send time from the current local UDP endpoint and
            // ftpCertificate.port.
            VMset.devOpenVPNCertificate.server_ip = VMget.scan.localUDP.getIP.ToString();
            VMset.devOpenVPNCertificate.server_port = ftpCertificate.port;
            await sendSetCMD(VMset.devOpenVPNCertificate);
        }

        /// <summary>
        /// Logs every message. Only "发送完成" (send complete) raises the notice that all certificate
        /// files were sent.
        /// </summary>
        void ftpCertificate_ReceiveMes(string str, string state = "")
        {
            vmMain.log += str+" "+state + "\r\n";
            if (state == "发送完成")
            {
                ShowInfo(InnerStrings.InnerStringCertificateFileAllSendComplete, false);
            }

        }
        #endregion
        #region OPCUA
        private async void btn_RefreshOpcua_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<Protocol.get_opcua_req>(true);
            }
        }

        private async void btn_SetOpcuaParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            // Ports from 0 to 65535 are accepted. For example, 70000 is rejected with a message
            // and nothing is sent.
            if (VMset.devOpcua.port > 65535 || VMset.devOpcua.port < 0)
            {
                MessageBox.Show(InnerStrings.InnerStringPortOutRange);
                return;
            }
            await sendSetCMD(VMset.devOpcua);
            await waitDelay(10);
            await sendGetCMD<Protocol.get_opcua_req>(true);
        }

        private async void btn_CopyOpcuaParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            // After the query, enable, port, anonymous mode and credentials are copied; null
            // credentials become empty strings.
            await sendGetCMD<Protocol.get_opcua_req>(true);
            VMset.devOpcua.enable = VMget.devOpcua.enable;
            VMset.devOpcua.port = VMget.devOpcua.port;
            VMset.devOpcua.anonymous = VMget.devOpcua.anonymous;
            VMset.devOpcua.username = VMget.devOpcua.username ?? "";
            VMset.devOpcua.password = VMget.devOpcua.password ?? "";
        }
        #endregion
        #region 端口映射
        private async void btn_RefreshPortMapParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            // Routes are queried before port mappings, and each query is awaited before the next
            // is sent.
            await sendGetCMD<Protocol.get_route_req>(true);
            await sendGetCMD<Protocol.get_portmap_req>(true);
        }
        #endregion
        #region 工具函数
        /// <summary>
        /// For each property of tOut's runtime type, looks up a property with the same name on
        /// tIn's runtime type. When one exists and the target is writable, the value is assigned.
        /// Names missing on tIn are left untouched, and each matched name is printed to the
        /// console.
        /// </summary>
        private static void TransReflection<T>(T tIn, ref T tOut)
        {
            Type typeIn = tIn.GetType();
            foreach (var p in tOut.GetType().GetProperties())
            {
                var v = typeIn.GetProperty(p.Name);
                if (v != null)
                {
                    Console.WriteLine(p.Name);
                    if (p.CanWrite)
                    {
                        // A same-named property whose value cannot be assigned to the target's
                        // type makes SetValue throw.
                        p.SetValue(tOut, v.GetValue(tIn));
                    }
                }

            }
        }
        /// <summary>
        /// For a class instance, this does the same name-matched property assignment as
        /// TransReflection. For any other type, such as a boxed struct, tOut is replaced by tIn
        /// itself.
        /// </summary>
        private static void DeepCopy(object tIn, ref object tOut)
        {
            Type typeIn = tIn.GetType();
            if (typeIn.IsClass)
            {
                foreach (var p in tOut.GetType().GetProperties())
                {
                    var v = typeIn.GetProperty(p.Name);
                    if (v != null)
                    {
                        Console.WriteLine(p.Name);
                        if (p.CanWrite)
                        {
                            p.SetValue(tOut, v.GetValue(tIn));
                        }
                    }

                }
            }
            else
            {
                tOut = tIn;
            }
        }
        #endregion
    }
}
