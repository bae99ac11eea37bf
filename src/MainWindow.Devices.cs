/*
 * Runs a configuration session with networked devices over UDP. A scan opens or reuses one
 * UDPSocket per local IPv4 address, hooks udp_ReceiveMes to it, and sends a scan either to every
 * device or to one subnet. udp_ReceiveMes adds scan replies to devlist. For the device held in
 * VMget.scan, it copies each typed reply into the matching VMget field. Selecting a device sets
 * VMget.scan, shows or hides tabs by protocol version and dev_type, then queries state, time and
 * Ethernet settings through sendGetCMD. The background refresh loop shares stateTimeSpan and
 * stateRespSuc with udp_ReceiveMes to pace its state polling.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SoftUpdata;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using 边缘网关lite版配置工具.Protocol;

namespace 边缘网关lite版配置工具
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {

        #region 主要方法

        #region 发送命令

        // 功能  发送cmd，并且托盘显示查询中，如果查询到结果，显示字符串InnerStringQueryOK，超时显示InnerStringQueryTimeout
        // 参数  showInfo   显示字符串的开关
        // 返回  是否正常收到返回
        private async Task<bool> sendGetCMD<T>(bool showInfo = true , int delay=5) where T : class
        {
            //开始等待
            this.gd_Loading.Visibility = Visibility.Visible;
            // The request runs on a pool thread so the UI stays responsive while the overlay
            // shows. The outer await resumes on the WPF dispatcher, so the overlay is hidden on
            // the UI thread afterwards.
            bool suc = await Task.Run(async () =>
            {
                // With no selected device or no socket, nothing is sent and false is returned. The
                // caller cannot tell this apart from a timeout, and with showInfo set it shows the
                // timeout message.
                if (VMget.scan == null || VMget.scan.localUDP == null)
                {
                    return false;
                }
                // Only the type T chooses the request; no request object is passed in. delay
                // defaults to 5, and the Ethernet query in the selection handler passes 10.
                return await VMget.scan.localUDP.packageGetCMD<T>(VMget.scan,delay);
            });
            this.gd_Loading.Visibility = Visibility.Collapsed;
            // Callers pass false when they report failure themselves, as the selection handler
            // does for its first two queries.
            if (showInfo)
            {
                if (suc)
                {
                    ShowInfo(InnerStrings.InnerStringQueryOK, false);
                }
                else
                {
                    ShowInfo(InnerStrings.InnerStringQueryTimeout, false);
                }
            }
            return suc;
        }
        // 功能  仅仅是延时，中途托盘显示等待阻止设备出现下一步动作（发送命令后预留设备重启启动时间）
        // 参数  deley   延时时长
        private async Task<bool> waitDelay(int delay)
        {
            // The overlay covers the window for the whole wait, so the user cannot start another
            // action while the device restarts.
            this.gd_Loading.Visibility = Visibility.Visible;
            // delay is in seconds: waitDelay(5) waits 5000 ms.
            await Task.Delay(delay * 1000);
            this.gd_Loading.Visibility = Visibility.Collapsed;
            return true;
        }

        #endregion

        //后台线程循环，读取设备状态
        private void refresh()
        {
            // This loop never ends. Each pass sleeps one second, so stateTimeSpan counts roughly
            // in seconds.
            while (true)
            {
                // Until a device with an sn is selected, nothing is polled and the counters stay
                // where they are.
                if (VMget.scan == null || VMget.scan.sn == null)
                {
                }
                else
                {
                    // Both are called on every pass, about once a second, whether or not the
                    // device has replied.
                    VMget.state.refreshTime();
                    VMget.devTime.refreshTime();

                    // The counter stops at 30, so it cannot grow without bound while the device is
                    // silent.
                    if (stateTimeSpan < 30)
                    {
                        stateTimeSpan++;
                    }
                    //正常情况下约10秒刷一次，失败的情况下30秒刷一次
                    if (stateTimeSpan > 10 && stateRespSuc || stateTimeSpan >= 30)
                    {
                        // The flag is cleared before sending, so only a fresh get_sys_state_rep
                        // restores the short interval. The counter is reset even when no request
                        // is sent because another page is open.
                        stateRespSuc = false;
                        stateTimeSpan = 0;
                        if (vmMain.page == 1)//配置页面才刷新
                        {
                            //发送状态请求
                            Task.Run(async () =>
                            {
                                //刷新设备本身的状态
                                await VMget.scan.localUDP.packageGetCMD<get_sys_state_req>(VMget.scan,5);
                                // While the guide is shown, only the device's own state is polled;
                                // the GPRS and WiFi queries are skipped.
                                if (!showGuide)
                                {
                                    //刷新GPRS的状态
                                    if (VMget.scan.showGPRS)
                                    {
                                        // A 5G device gets the request type from the Model5G
                                        // namespace. modelType is set when the device is selected
                                        // from the list.
                                        if (VMget.scan.modelType == MODTYPE.Model5G)
                                        {
                                            await VMget.scan.localUDP.packageGetCMD<边缘网关lite版配置工具.Protocol.Model5G.get_mobile_net_req>(VMget.scan,5);
                                        }
                                        else
                                        {
                                            await VMget.scan.localUDP.packageGetCMD<get_mobile_net_req>(VMget.scan, 5);
                                        }
                                    }
                                    //刷新WIFI的状态
                                    if (VMget.scan.showWifi)
                                    {
                                        double ver;
                                        // WiFi state is requested only when protocolVer parses as
                                        // a number above 2. A non-numeric version, or exactly 2,
                                        // skips it.
                                        if (double.TryParse(VMget.scan.protocolVer, out ver))
                                        {
                                            if (ver > 2)
                                            {
                                                await VMget.scan.localUDP.packageGetCMD<get_wifi_net_req>(VMget.scan, 5);
                                            }
                                        }
                                    }
                                   
                                }
                            });                            
                        }
                    }
                }
                // The pause sets the one-second tick that both counters and refreshTime calls
                // depend on.
                Thread.Sleep(1000);
            }
        }

        #endregion

        #region 列表设备选中处理

        //最重要的功能函数
        //用于在搜索列表里选中一个设备，确定跳转，并且调整相应的动作
        private async void lv_device_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list can report a change to no selection, for example when a scan clears
            // devlist, so that case does nothing.
            if (lv_device.SelectedItem != null)//判空
            {
                tbc.SelectedIndex = 1; //跳转一整页
                tbc_guide.Visibility = Visibility.Collapsed;//隐藏向导
                this.showGuide = false;
                tbc_guide.SelectedIndex = 0;//指向向导4G配置页
                rb_Guide4G.IsChecked = true;//指向向导-选4G
                // From here on VMget.scan is the target of every command. udp_ReceiveMes also uses
                // it to decide which non-scan replies to accept.
                VMget.scan = lv_device.SelectedItem as scan_dev_rep;//调整临时变量
                // Only the chosen device may log in to the file servers.
                ftp.deviceIP = VMget.scan.deviceIP;
                // The certificate, config and agent-log file helpers are pointed at the same
                // device IP as ftp.
                ftpCertificate.deviceIP = VMget.scan.deviceIP;
                ftpConfig.deviceIP = VMget.scan.deviceIP;
                ftpAgentLog.deviceIP = VMget.scan.deviceIP;
                // These panels bind straight to the scan_dev_rep object, so later changes to its
                // properties show without reassigning the DataContext.
                gd_itemDeviceState.DataContext = VMget.scan;//调整整个状态栏的数据源
                this.sp_currentVer.DataContext = VMget.scan;
                this.sp_currentDev.DataContext = VMget.scan;
                this.vmMain.canSelect = true;//允许列表选中，可以硬切换，可以选择配置文件
                // A match is a substring match: the device is 5G if any entry of list5G occurs
                // anywhere in dev_type.
                if (this.list5G.Any(a => VMget.scan.dev_type.IndexOf(a) >= 0))
                {
                    VMget.scan.modelType = MODTYPE.Model5G;
                }
                else
                {
                    VMget.scan.modelType = MODTYPE.Model4G;
                }
                double ver;
                // The version gates below run only when protocolVer parses. Otherwise the tab
                // visibility, ipv6 and DHCP switch keep whatever the previously selected device
                // set.
                if (double.TryParse(VMget.scan.protocolVer,out ver))
                {
                    //协议小于等于1时，不支持DTU/串口/mqtt认证/端口映射/modbus/modbus远程/OPENVPN等功能，需要隐藏按钮
                    if (ver <=1)
                    {
                        // Tabs are hidden by MaxHeight 0 and shown again by MaxHeight 100, not
                        // through Visibility. For example, with ver 1.0 every tab in this block is
                        // hidden; with 1.5 they all show.
                        this.ckb_mqttAuth.IsChecked = false;
                        this.tbItemSerial.MaxHeight = 0;
                        this.tbItemDtu.MaxHeight = 0;
                        this.tbItemPortMap.MaxHeight = 0;
                        this.tbItemModbus.MaxHeight = 0;
                        this.tbItemOpenVPN.MaxHeight = 0;
                        this.tbItemModbusRemote.MaxHeight = 0;
                        this.tbILanalloc.MaxHeight = 0;
                    }
                    else
                    {
                        this.tbItemSerial.MaxHeight = 100;
                        this.tbItemDtu.MaxHeight = 100;
                        this.tbItemPortMap.MaxHeight = 100;
                        this.tbItemModbus.MaxHeight = 100;
                        this.tbItemOpenVPN.MaxHeight = 100;
                        this.tbItemModbusRemote.MaxHeight = 100;
                        this.tbILanalloc.MaxHeight = 100;
                    }
                    //协议小于1.4时，不支持OPCUA的功能，需要隐藏按钮，并且OPCUA是个特殊的服务器模式，需要还原
                    if (ver >=1.4)
                    {
                        // ipv6 is stored as the text "True" or "False" and follows the 1.4
                        // threshold. For example, 1.3 gives "False" and 1.4 gives "True".
                        VMget.scan.ipv6 = "True";
                        this.tbItemOpcua.MaxHeight = 100;
                    }
                    else
                    {
                        VMget.scan.ipv6 = "False";
                        // When OPCUA is not available, the pending port-map type goes back to 0,
                        // so a mode chosen for a newer device is not carried over.
                        VMset.devPortMap.type = 0;
                        this.tbItemOpcua.MaxHeight = 0;
                    }
                    //协议小于1.5时，不支持DHCP开关
                    if (ver>=1.5)
                    {
                        // For example, with ver 1.5 the DHCP switch shows but the net-switch tab
                        // below stays hidden until 1.6.
                        tbk_EnableDHCP.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        tbk_EnableDHCP.Visibility = Visibility.Collapsed;
                    }
                    if (ver>=1.6)
                    {
                        this.tbItemNetSwitch.MaxHeight = 100;
                    }
                    else
                    {
                        this.tbItemNetSwitch.MaxHeight = 0;
                    }
                }
                VMget.scan.refresh();//特殊处理，可以触发GPRS是否支持,以及刷新GPRSchekbox
                //特殊处理需要蜘蛛管理的设备
                if (VMget.scan.dev_type.IndexOf("EDGE-A407") >= 0)
                {
                    this.tbISpider.MaxHeight = 100;
                }
                else
                {
                    this.tbISpider.MaxHeight = 0;
                }
                //特殊处理需要onenet平台的设备
                if (VMget.scan.dev_type.IndexOf("EDGE-A405-010803L") >= 0)
                {
                    this.tbItemOnenet.MaxHeight = 100;
                }
                else
                {
                    this.tbItemOnenet.MaxHeight = 0;
                }
                //特殊处理需要cnc的设备
                if (VMget.scan.dev_type.IndexOf("EDGE-A54G-000811L") >= 0)
                {
                    this.tbItemCNC.MaxHeight = 100;
                }
                else
                {
                    this.tbItemCNC.MaxHeight = 0;
                }
                //特殊处理需要iot-hub的设备
                if (listIoTHub.Any(a => VMget.scan.dev_type.IndexOf(a) >= 0))
                {
                    this.tbItemIotHub.MaxHeight = 100;
                }
                else
                {
                    this.tbItemIotHub.MaxHeight = 0;
                }
                //特殊处理LORA的设备,和MQTT功能冲突
                if (VMget.scan.dev_type.IndexOf("EDGE-A414-010800L.D")>=0)
                {
                    this.tbItemLora.MaxHeight = 100;
                    this.tbItemMQTT.MaxHeight = 0;
                }
                else
                {
                    this.tbItemLora.MaxHeight = 0;
                    this.tbItemMQTT.MaxHeight = 100;
                }
                // A "-SF48" substring decides the image before listTable is checked.
                // listTable.Contains compares whole strings, unlike the substring tests above.
                if (VMget.scan.dev_type.IndexOf("-SF48")>=0)
                {
                    this.img_device.MaxWidth = 240;
                    this.img_device.Source = new BitmapImage(new Uri("pack://application:,,,/img/device4LAN.png"));
                }
                else
                {
                    if (listTable.Contains(VMget.scan.dev_type))
                    {
                        this.img_device.MaxWidth = 400;
                        this.img_device.Source = new BitmapImage(new Uri("pack://application:,,,/img/deviceTable.png"));
                    }
                    else
                    {
                        this.img_device.MaxWidth = 240;
                        this.img_device.Source = new BitmapImage(new Uri("pack://application:,,,/img/device.png"));
                    }
                }             
                // The parameter panel is loaded after the tab visibility is set and before any
                // reply arrives.
                loadParasCheckPanel();//加载case栏
                //获取设备的响应
                bool res;
                // The queries run in order: state, then time, then Ethernet. Each runs only if the
                // one before succeeded. The first two are silent, and a failure shows the timeout
                // message and stops.
                res = await sendGetCMD<get_sys_state_req>(false);
                if (!res)
                {
                    ShowInfo(InnerStrings.InnerStringQueryTimeout, false);
                    return;
                }
                //获取设备的时间
                res = await sendGetCMD<get_dev_time_req>(false);
                if (!res)
                {
                    ShowInfo(InnerStrings.InnerStringQueryTimeout, false);
                    return;
                }
                //读取以太网口的参数
                res = await sendGetCMD<get_eth_net_req>(true, 10);
            }
        }

        #endregion

        #region entry处理

        //编辑按键的处理
        //重命名设备
        private async void btn_edit_Click(object sender, RoutedEventArgs e)
        {
            // Several buttons share this handler and are told apart by their Name. Pressing
            // btn_edit hides it to enter edit mode. Any other button shows it again, and only
            // btn_confirm sends the new name.
            Button btn = sender as Button;
            if (btn.Name == "btn_edit")
            {
                this.btn_edit.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.btn_edit.Visibility = Visibility.Visible;
                if (btn.Name == "btn_confirm")
                {
                    if (VMget.scan != null)
                    {
                        // If the rename is accepted, a scan request follows. Its scan_dev_rep
                        // updates host_name on the matching list entry in udp_ReceiveMes.
                        var res = await sendSetCMD<set_sys_info_req>(VMset.deviceName);
                        if (res)
                        {
                            await sendGetCMD<scan_dev_req>(false);
                        }
                    }
                }
            }
        }
        //闪烁设备
        private async void btn_twinkle_Click(object sender, RoutedEventArgs e)
        {
            // The request carries no fields; a fresh empty who_am_i_req is sent to the selected
            // device.
            await sendSetCMD<who_am_i_req>(new who_am_i_req());
        }

        #endregion

        #region 扫描局域网设备

        /// <summary>
        /// Scans the network on every local IPv4 address and rebuilds devlist, keeping passwords
        /// from entries found in the previous scan.
        /// </summary>
        private async void btn_Scan_Click(object sender, RoutedEventArgs e)
        {
            string ipnew = tbx_otherNet.Text.Trim();
            if (ckb_otherNet.IsChecked == true)
            {
                //输入的IP验证
                string tmpip = ipnew + ".0";
                System.Net.IPAddress tmpipaddress = null;
                if (!System.Net.IPAddress.TryParse(tmpip, out tmpipaddress))
                {
                    ShowInfo(InnerStrings.InnerStringInputAddressWrong, true);
                    return;
                }
            }
            gd_Loading.Visibility = Visibility.Visible;
            //保留已有设备
            var tmplist = new ObservableCollection<scan_dev_rep>();//创建临时变量
            foreach (var item in devlist)
            {
                tmplist.Add(item);//保留已有设备
            }
            devlist.Clear();//循环读取已有设备数据
            // Selection stays off until a device is chosen, which sets canSelect back to true.
            this.vmMain.canSelect = false;//禁止列表选中，可以硬切换，可以选择配置文件
            var ips = Dns.GetHostAddresses(Dns.GetHostName()).Where(a => a.AddressFamily == AddressFamily.InterNetwork).ToArray();//获取本机所有IP
            foreach (var item in ips)
            {
                //遍历所有Ipv4网络接口
                var udp = App.udpSocketList.Where(a => a.getIP.ToString() == item.ToString()).FirstOrDefault();//复用设备
                if (udp == null)
                {
                    udp = new UDPSocket(item);
                    udp.ReceiveMes += udp_ReceiveMes;
                    App.udpSocketList.Add(udp);
                }
                if (ckb_otherNet.IsChecked == true)
                {
                    //指定IP的情况下
                    await Task.Run(async () =>
                    {
                        await udp.sendScanByAddress(ipnew);
                    });
                }
                else
                {
                    //遍历UDP端口搜索
                    await Task.Run(async () =>
                    {
                        await udp.sendScan();
                    });
                }
            }
            // This runs after all sends, over the replies udp_ReceiveMes has added to devlist by
            // then.
            foreach (var item in devlist)
            {
                //查看是否存在相应的密码信息
                var tmpdev = tmplist.Where(a => a.sn == item.sn && a.deviceIP == item.deviceIP).FirstOrDefault();
                if (tmpdev != null)
                {
                    item.password = tmpdev.password;
                }
            }

            gd_Loading.Visibility = Visibility.Collapsed;
        }

        
        #endregion

        #region 设备发送回来的UDP数据接收到信息
        // 功能  设备发送回来的UDP数据接收到信息，包括scan恢复和其他数据的回复
        private void udp_ReceiveMes(UDPNetEventArgs args)
        {
            // A reply with no args, no endpoint or no raw text is dropped before it is logged.
            if (args == null) return;
            if (args.endPoint == null) return;
            if (args.raw == null) return;
            // Each entry looks like "14:03:22 目标<endpoint> <raw>" and ends with CRLF.
            string logLine = string.Format("{0} 目标{1} {2}\r\n", DateTime.Now.ToString("HH:mm:ss"), args.endPoint, args.raw);
            vmMain.log = vmMain.log + logLine;
            // When the log passes 8000 characters, the first 2000 are dropped. For example, 8100
            // characters become 6100.
            if (vmMain.log.Length > 8000)
            {
                //清空1/4日志
                vmMain.log = vmMain.log.Substring(2000);
            }
            // A raw text that starts with "错误" is logged but not parsed.
            if (args.raw.IndexOf("错误") == 0) return;
            if (args.buf == null) return;
            DevAnswer answer = args.buf;
            // Any parse or cast error in the branches below is caught and written to the console,
            // so a malformed reply is dropped and the handler keeps running.
            try
            {
                // Scan replies are accepted from any socket and any endpoint, not only from the
                // selected device.
                if (answer.protocol == "scan_dev_rep")
                {
                    scan_dev_rep scan = JsonConvert.DeserializeObject<scan_dev_rep>(answer.data.ToString());
                    scan.localUDP = args.netWork;
                    scan.endPoint = args.endPoint;
                    // The protocol version comes from the reply's version field, not from its
                    // data.
                    scan.protocolVer = answer.version;
                    //主要是处理广播扫描的情况
                    this.lv_device.Dispatcher.Invoke(new Action(() =>
                    {
                        foreach (var item in this.lv_device.Items)
                        {
                            var tmp = (scan_dev_rep)item;
                            // A device is identified by sn plus deviceIP. An existing entry is
                            // updated in place and keeps its password and endPoint.
                            if (tmp.sn == scan.sn && tmp.deviceIP == scan.deviceIP)
                            {
                                tmp.host_name = scan.host_name;
                                tmp.dev_type = scan.dev_type;
                                tmp.code_version = scan.code_version;
                                tmp.sys_version = scan.sys_version;
                                tmp.protocolVer = scan.protocolVer;
                                tmp.localUDP = scan.localUDP;
                                // This return leaves only the lambda, which skips the Add for a
                                // device already listed.
                                return;
                            }
                        }
                        devlist.Add(scan);
                    }));
                    return;
                }
                //下面是非广播扫描的情况
                if (VMget.scan != null)
                {
                    if (VMget.scan.localUDP == args.netWork)
                    {
                        if (VMget.scan.endPoint.ToString() == args.endPoint.ToString())
                        {
                            // Code 3 is checked before the protocol, so any rejected reply opens
                            // the password prompt, whatever its protocol.
                            if (answer.code == 3)
                            {
                                //密码错误
                                // One dialog at a time: a reply rejected while it is open opens no other.
                                if (passwordAsking)
                                    return;
                                // The flag is set on the receiving thread before the dialog is
                                // queued, so replies arriving meanwhile return at the check above.
                                passwordAsking = true;
                                // The task is not awaited, so this handler returns at once while
                                // the modal dialog is opened on the UI thread.
                                Task.Run(() =>
                                {
                                    Application.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        passwordWindow pass = new passwordWindow();
                                        pass.title = InnerStrings.ChangePasswordTitleWrong;
                                        pass.info = InnerStrings.ChangePasswordNoteWrong;
                                        pass.Owner = this;
                                        pass.ShowDialog();
                                        // The flag is cleared whether the user confirms or
                                        // cancels. Only the stored password changes here; nothing
                                        // is sent again.
                                        passwordAsking = false;
                                        if (pass.confirm == true)
                                        {
                                            VMget.scan.password = pass.tbx_password.Text;
                                        }
                                    }));
                                });
                            }
                            else if (answer.protocol == "get_sys_state_rep")
                            {
                                // Besides copying the fields into VMget.state, this reply resets
                                // the counter and sets the flag that let refresh poll every 10
                                // seconds.
                                var res = JsonConvert.DeserializeObject<get_sys_state_rep>(answer.data.ToString());
                                TransReflection<get_sys_state_rep>(res, ref VMget.state);
                                this.stateTimeSpan = 0;
                                this.stateRespSuc = true;
                            }
                            else if (answer.protocol == "set_sys_pwd_rep")
                            {
                                //密码修改成功
                                VMget.scan.password = tmpPass;
                            }
                            else if (answer.protocol == "get_dev_time_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_dev_time_rep>(answer.data.ToString());
                                TransReflection<get_dev_time_rep>(res, ref VMget.devTime);
                            }
                            else if (answer.protocol == "get_eth_net_rep")
                            {
                                // The Ethernet data is a JSON array, and only its first two
                                // entries are read into ethParas[0] and [1].
                                var res = (JArray)answer.data;
                                for (int i = 0; i < 2; i++)
                                {
                                    var tmp = JsonConvert.DeserializeObject<get_eth_net_rep>(res[i].ToString());
                                    // An indexer cannot be passed by ref, so the element is copied
                                    // to a local first.
                                    var tmp2 = VMget.ethParas[i];
                                    TransReflection<get_eth_net_rep>(tmp, ref tmp2);
                                }
                            }
                            else if (answer.protocol == "get_addrlanalloc_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_addrlanalloc_rep>(answer.data.ToString());
                                TransReflection<get_addrlanalloc_rep>(res, ref VMget.devLanalloc);
                            }
                            else if (answer.protocol == "get_mobile_net_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_mobile_net_rep>(answer.data.ToString());
                                TransReflection<get_mobile_net_rep>(res, ref VMget.devMobile);
                            }
                            else if (answer.protocol == "get_route_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_route_rep>(answer.data.ToString());
                                TransReflection<get_route_rep>(res, ref VMget.devRoute);
                            }
                            else if (answer.protocol == "get_portmap_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_portmap_rep>(answer.data.ToString());
                                TransReflection<get_portmap_rep>(res, ref VMget.devPortMap);
                            }
                            else if (answer.protocol == "get_gps_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_gps_rep>(answer.data.ToString());
                                TransReflection<get_gps_rep>(res, ref VMget.devGPS);
                            }
                            else if (answer.protocol == "get_mqtt_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_mqtt_rep>(answer.data.ToString());
                                TransReflection<get_mqtt_rep>(res, ref VMget.devMQTT);
                            }
                            else if (answer.protocol == "get_modbus_rep")
                            {
                                //注意这里使用了二次转化，曲线实现了单例显示的reg
                                this.Dispatcher.Invoke(new Action(() => {
                                    // This runs on the UI thread because devModbus and the list's
                                    // ItemsSource are replaced here.
                                    var res = (JArray)answer.data;
                                    VMget.devModbus.Clear();
                                    for (int i = 0; i < res.Count; i++)
                                    {
                                        var tmp = JsonConvert.DeserializeObject<get_modbus_rep>(res[i].ToString());
                                        VMget.devModbus.Add(tmp);
                                    }
                                    // Registers are flattened into one list, each tagged with its
                                    // slave's address. For example, two slaves with 3 and 2
                                    // registers give 5 rows.
                                    ObservableCollection<RegItemFull> tmplist = new ObservableCollection<RegItemFull>();
                                    foreach (var item in VMget.devModbus)
                                    {
                                        foreach (var item2 in item.reg)
                                        {
                                            item2.slave_address = item.slave_address;
                                            tmplist.Add(item2);
                                        }
                                    }
                                    lv_getModbusParas.ItemsSource = tmplist;
                                }));
                            }
                            else if (answer.protocol == "get_modbus_parm_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_modbus_parm_rep>(answer.data.ToString());
                                TransReflection<get_modbus_parm_rep>(res, ref VMget.devModbusRemote);
                            }
                            else if (answer.protocol == "get_spider_rep")
                            {
                                // The spider list is cleared and rebuilt from every entry of the
                                // array, on the UI thread.
                                this.Dispatcher.Invoke(new Action(() => {
                                    VMget.spiderParas.Clear();
                                    var res = (JArray)answer.data;
                                    for (int i = 0; i < res.Count; i++)
                                    {
                                        var tmp = JsonConvert.DeserializeObject<get_spider_rep>(res[i].ToString());
                                        VMget.spiderParas.Add(tmp);
                                    }
                                }));
                            }
                            else if (answer.protocol == "get_serial_rep")
                            {
                                var res = (JArray)answer.data;
                                // As with Ethernet, only the first two array entries are read, one
                                // per serial port.
                                for (int i = 0; i < 2; i++)
                                {
                                    var tmp = JsonConvert.DeserializeObject<get_serial_rep>(res[i].ToString());
                                    var tmp2 = VMget.serialParas[i];
                                    TransReflection<get_serial_rep>(tmp, ref tmp2);
                                }
                            }
                            else if (answer.protocol == "get_dtu_rep")
                            {
                                var res = (JArray)answer.data;
                                // This is the same two-entry pattern as above: entry 0 goes to
                                // dtuParas[0] and entry 1 to dtuParas[1].
                                for (int i = 0; i < 2; i++)
                                {
                                    var tmp = JsonConvert.DeserializeObject<get_dtu_rep>(res[i].ToString());
                                    var tmp2 = VMget.dtuParas[i];
                                    TransReflection<get_dtu_rep>(tmp, ref tmp2);
                                }
                            }
                            else if (answer.protocol == "get_wifi_net_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_wifi_net_rep>(answer.data.ToString());
                                TransReflection<get_wifi_net_rep>(res, ref VMget.devWifi);
                            }
                            else if (answer.protocol == "local_upgrade_rep")
                            {
                                // The reply only confirms the command was received. Progress is
                                // set to 5 with the matching status text.
                                this.vmMain.upSpeed = 5;
                                this.vmMain.updateState = InnerStrings.InnerStringUpdateCommandSendFinish;
                            }
                            else if (answer.protocol == "get_remote_upgrade_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_remote_upgrade_rep>(answer.data.ToString());
                                TransReflection<get_remote_upgrade_rep>(res, ref VMget.devRemoteUp);
                            }
                            else if (answer.protocol == "ping_net_rep")
                            {
                                var res = JsonConvert.DeserializeObject<ping_net_rep>(answer.data.ToString());
                                // The result is shown under a time-of-receipt line and replaces
                                // any earlier result.
                                vmMain.pingNetResault = DateTime.Now.ToString("HH:mm:ss") + "\r\n" + res.result;
                            }
                            else if (answer.protocol == "get_openvpn_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_openvpn_rep>(answer.data.ToString());
                                TransReflection<get_openvpn_rep>(res, ref VMget.devOpenVPN);
                            }
                            else if (answer.protocol == "get_cnc_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_cnc_rep>(answer.data.ToString());
                                TransReflection<get_cnc_rep>(res, ref VMget.devCNC);
                            }
                            else if (answer.protocol == "get_onenet_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_onenet_rep>(answer.data.ToString());
                                TransReflection<get_onenet_rep>(res, ref VMget.devOnenet);
                            }
                            else if (answer.protocol == "get_agent_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_agent_rep>(answer.data.ToString());
                                TransReflection<get_agent_rep>(res, ref VMget.devIotHub);
                            }
                            else if (answer.protocol == "get_opcua_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_opcua_rep>(answer.data.ToString());
                                TransReflection<get_opcua_rep>(res, ref VMget.devOpcua);
                            }
                            else if (answer.protocol == "get_net_switch_rep")
                            {
                                //联网板卡切换，通过命令解析
                                var res = JsonConvert.DeserializeObject<get_net_switch_rep>(answer.data.ToString());
                                TransReflection<get_net_switch_rep>(res, ref VMget.devNetSwitch);
                            }
                            else if (answer.protocol == "get_lora_rep")
                            {
                                var res = JsonConvert.DeserializeObject<get_lora_rep>(answer.data.ToString());
                                TransReflection<get_lora_rep>(res, ref VMget.devLora);
                            }
                            else if (answer.protocol == "scan_wifi_rep")
                            {
                                //网关返回搜到的wifi热点
                                var res = JsonConvert.DeserializeObject<scan_wifi_rep>(answer.data.ToString());
                                // With no list text the reply is ignored, and the WiFi spinner and
                                // list are left as they were.
                                if (string.IsNullOrEmpty(res?.list))
                                {
                                    return;
                                }
                                var tmp = str2Utf8String(res.list);
                                // Each match covers an ESSID:"name" line, a newline, then a line
                                // that ends in Quality=N/100. For example, ESSID:"lab" followed by
                                // a line with Quality=70/100 gives one match.
                                var regex = Regex.Matches(tmp, @"ESSID:"".*""\n.*Quality=[0-9]{1,3}/100");
                                // With no matches, neither the spinner nor the list is touched.
                                if (regex.Count > 0)
                                {
                                    List<wifiNameAndSignal> wifis = new List<wifiNameAndSignal>();
                                    foreach (Match item in regex)
                                    {
                                        var tmp2 = Regex.Match(item.Value, @"(?<=ESSID:"").+(?="")");
                                        // The name is the text between the quotes. A repeated name
                                        // keeps only its first entry and that entry's signal.
                                        if (tmp2.Success && wifis.All(a => a.name != tmp2.Value))
                                        {
                                            var wifi = new wifiNameAndSignal();
                                            wifi.name = tmp2.Value;
                                            wifis.Add(wifi);
                                            var tmp3 = Regex.Match(item.Value, @"(?<=Quality=)[0-9]{1,3}(?=/100)");
                                            if (tmp3.Success)
                                            {
                                                int t;
                                                if (int.TryParse(tmp3.Value, out t))
                                                {
                                                    // Quality becomes a fraction: for example, 70 gives
                                                    // 0.7. If the number fails to parse, signal keeps
                                                    // its default.
                                                    wifi.signal = t / 100.0;
                                                }
                                            }
                                        }
                                    }
                                    this.Dispatcher.Invoke(() => {
                                        sp_wifiLoading.Visibility = Visibility.Collapsed;
                                        // The list is replaced as a whole each time, and the
                                        // spinner is hidden on the UI thread.
                                        lv_wifiList.ItemsSource = wifis;
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failing reply leaves no trace except this console output; the log line was
                // already written above.
                Console.WriteLine(ex.ToString());
            }
        }
        #endregion
    }
}
