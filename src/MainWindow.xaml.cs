/*
 * Code-behind for the gateway configuration window. It handles dragging, maximizing and closing
 * the borderless window, shows pop-up messages, and switches language packs. It also binds each
 * panel to its view-model object and sends setting commands to the selected device. On load it
 * reads saved settings, lists the language packs, binds the read-side panels to VMget and the
 * edit-side panels to VMset, and creates four FTP servers with their message handlers. It then
 * starts a background refresh thread and builds the panel checkboxes. Setting commands go through
 * sendSetCMD, which sends over VMget.scan.localUDP off the UI thread and reports success or
 * timeout.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;
using 边缘网关lite版配置工具.FUNC;
using 边缘网关lite版配置工具.Protocol;

namespace 边缘网关lite版配置工具
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Scanned devices shown in lv_device; it is an ObservableCollection, so adding or removing
        /// entries updates the list view without rebinding.
        /// </summary>
        private ObservableCollection<scan_dev_rep> devlist = new ObservableCollection<scan_dev_rep>();

        /// <summary>
        /// VMget feeds the display grids and holds scan, the target of every setting command; VMset
        /// feeds the gd_set* edit grids and the guide panels.
        /// </summary>
        VM.VMgetParas VMget = new VM.VMgetParas();
        VM.VMsetParas VMset = new VM.VMsetParas();
        VM.VMmain vmMain = new VM.VMmain();

        /// <summary>
        /// Four separate FTP servers, each with its own ReceiveMes handler; they stay null until
        /// Window_Loaded creates them.
        /// </summary>
        FTPServer ftp;
        FTPServer ftpCertificate;
        FTPServer ftpConfig;
        FTPServer ftpAgentLog;

        DispatcherTimer _pressDispatcherTimer;  

        /// <summary>
        /// Current language pack: LoadParas fills it from the config, LoadLanguagePlug matches pack
        /// names against it, and the dropdown replaces it.
        /// </summary>
        LangFile languagefile = new LangFile();

        int stateTimeSpan = 0;
        bool stateRespSuc = false;
        bool passwordAsking = false;//密码框已打开

        string[] list5G = { "EDGE-A705", "EDGE-A405", "EDGE-A412", "EDGE-A55G" };
        string[] listIoTHub = { "EDGE-A54G-000810L", "EDGE-A54G-000811L" };
        string[] listTable = { "EDGE-A414-010800L.D", "EDGE-A405-010800L.D" };
        string tmpPass = "123456";
        ScrollViewer sc = null;

        bool right = true;

        int upFileCount = 1;//上传文件总数
        int upSendStep = 0;//已发送步骤
        string separator = "W@#JHU*&(&*(^%";

        int currentpage = -1;
        bool showGuide = false;

        public MainWindow()
        {
            InitializeComponent();
            // Caps the window a few pixels under the primary screen's maximized size, so
            // maximizing the borderless window does not grow it past that size.
            this.MaxHeight = SystemParameters.MaximizedPrimaryScreenHeight - 5;
            this.MaxWidth = SystemParameters.MaximizedPrimaryScreenWidth - 8;
        }

        #region 窗体操作
        private void window_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove throws when the left button is not down, so it is only called while the
            // button is held.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void window_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void window_Max(object sender, RoutedEventArgs e)
        {
            // Toggles between maximized and normal; it reads neither argument, which is why the
            // title-bar double-click can call it with nulls.
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
            else
            {
                WindowState = WindowState.Maximized;
            }
        }

        private void window_Min(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        
        private void DockPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //双击全屏
            if (e.ClickCount == 2)
            {
                window_Max(null, null);
            }
        }
        #endregion

        #region 提示报错
        /// <summary>
        /// Builds a new Info window on each call, owned by this window; Dispatcher.Invoke lets
        /// background threads call it too. red chooses red text, otherwise white.
        /// </summary>
        private void ShowInfo(string message, bool red = false)
        {
            this.Dispatcher.Invoke(() =>
            {
                Info info = new Info();
                info.lb_Message.Content = message;
                if (red)
                {
                    info.lb_Message.Foreground = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    info.lb_Message.Foreground = new SolidColorBrush(Colors.White);
                }
                info.WindowStartupLocation = WindowStartupLocation.Manual;
                info.Owner = this;
                double PointX = this.Left;
                double PointY = this.Top;
                // When the window is maximized, Left and Top still hold the restored position, so
                // the screen origin is used instead.
                if (this.WindowState == WindowState.Maximized)//如果主窗口最大化
                {
                    PointX = 0;
                    PointY = 0;
                }
                // Show comes before positioning because ActualWidth is zero until the pop-up is
                // laid out; with a main width of 1000 and a pop-up width of 300, Left becomes
                // PointX + 350, and Top sits 100 above the bottom edge.
                info.Show();
                info.Left = PointX + this.ActualWidth / 2 - info.ActualWidth / 2;
                info.Top = PointY + this.ActualHeight - 100;
            });
        }

        #endregion

        #region 调试窗口
        private void Show_MessageBox(object sender, ExecutedRoutedEventArgs e)
        {
            // The log box and its splitter are shown and hidden together, so the splitter never
            // shows without the log.
            if (tbx_showlog.Visibility == Visibility.Visible)
            {
                tbx_showlog.Dispatcher.Invoke(() =>
                {
                    tbx_showlog.Visibility = Visibility.Collapsed;
                    gsp_showlog.Visibility = Visibility.Collapsed;
                });
            }
            else
            {
                tbx_showlog.Dispatcher.Invoke(() =>
                {
                    tbx_showlog.Visibility = Visibility.Visible;
                    gsp_showlog.Visibility = Visibility.Visible;
                });
            }
        }
        #endregion

        #region 更换语言包
        /// <summary>
        /// Copies the new strings into InnerStrings first, then calls refresh on every read-side
        /// object, including each entry of the ethernet, DTU, serial, spider and modbus
        /// collections, and finally re-initializes the remote-modbus time units on the edit side.
        /// </summary>
        private void loadLanStr()
        {
            //所有资源中键值对配置文件
            findAllResource();

            VMget.state.refresh();
            VMget.devTime.refresh();
            foreach (get_eth_net_rep eth in VMget.ethParas)
            {
                eth.refresh();
            }
            VMget.devMobile.refresh();
            VMget.devGPS.refresh();
            VMget.devMQTT.refresh();
            VMget.devWifi.refresh();
            VMget.devRemoteUp.refresh();
            VMget.devModbusRemote.refresh();
            VMget.devOpenVPN.refresh();
            VMget.devPortMap.refresh();
            VMget.devRoute.refresh();
            VMget.devLanalloc.refresh();
            foreach (get_dtu_rep dtu in VMget.dtuParas)
            {
                dtu.refresh();
            }
            foreach (get_serial_rep ser in VMget.serialParas)
            {
                ser.refresh();
            }
            foreach (get_spider_rep spi in VMget.spiderParas)
            {
                spi.refresh();
            }
            foreach (get_modbus_rep mod in VMget.devModbus)
            {
                mod.refresh();
            }
            VMset.devModbusRemote.initTimeUnit();
        }

        void LoadLanguagePlug()
        {
            // Each .xaml file in the Langs folder under the program directory becomes one
            // selectable pack; if the folder is missing or empty, the combobox is left untouched
            // and no pack is loaded here.
            string langPath = AppDomain.CurrentDomain.BaseDirectory + "\\Langs\\";
            if (!Directory.Exists(langPath))
            {
                return;
            }
            DirectoryInfo theFolder = new DirectoryInfo(langPath);
            FileInfo[] langFile = theFolder.GetFiles();
            if (langFile.Length == 0)
            {
                return;
            }
            // Clearing happens only after files are known to exist, so an empty folder does not
            // wipe the existing entries.
            cmb_Lang.Items.Clear();
            foreach (FileInfo fi in langFile)
            {
                if (fi.Extension != ".xaml")
                {
                    continue;
                }
                LangFile tmp = new LangFile();
                // The pack name is the file name with the extension text removed, e.g. "en.xaml"
                // gives "en"; this name is what the saved setting is compared with.
                tmp.name = fi.Name.Replace(fi.Extension, "");
                tmp.path = fi.FullName;
                cmb_Lang.Items.Add(tmp);
                // Only a pack whose name equals the saved one is selected and loaded; with no
                // match, the current merged dictionary stays in place.
                if (languagefile.name == tmp.name)
                {
                    cmb_Lang.SelectedItem = tmp;
                    LoadLanguageFile(tmp);
                }
            }
        }
        /// <summary>
        /// 找到资源
        /// </summary>
        void findResource(string resName, ref string res)
        {
            // FindResource throws for a missing key, and the cast throws for a non-string value;
            // both are swallowed, leaving res unchanged.
            try
            {
                string str = (string)this.FindResource(resName);
                if (str != null)
                {
                    res = str;
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 找到所有资源
        /// </summary>
        void findAllResource()
        {
            try
            {
                // Every public field of InnerStrings is looked up as a resource key of the same
                // name, and the value is written with a null target. This works only for static
                // fields; any exception stops the rest of the loop silently.
                Type type = typeof(InnerStrings);

                //获得类的所有公共字段
                FieldInfo[] propertyInfos = type.GetFields();

                foreach (FieldInfo propertyInfo in propertyInfos)
                {
                    // TryFindResource gives null for a key missing from the pack, so that field
                    // keeps its current text and the loop goes on to the next.
                    string str = this.TryFindResource(propertyInfo.Name) as string;
                    if (str != null)
                    {
                        propertyInfo.SetValue(null, str);
                    }
                }
            }
            catch (Exception)
            {

            }

        }
        string findResource(string resName)
        {
            // Returns an empty string instead of throwing when the key is missing or its value is
            // not a string.
            try
            {
                return (string)this.FindResource(resName);
            }
            catch (Exception)
            {
                return "";
            }
        }
        public void LoadLanguageFile(LangFile languagefile)
        {
            try
            {
                // Replaces slot 0 of the application's merged dictionaries, so DynamicResource
                // references switch at once; InnerStrings copies are refreshed by loadLanStr. A
                // bad path, broken XAML or an empty MergedDictionaries list all end in the catch
                // and a red message.
                Application.Current.Resources.MergedDictionaries[0] = new ResourceDictionary { Source = new Uri(languagefile.path, UriKind.RelativeOrAbsolute) };
                loadLanStr();
            }
            catch (Exception)
            {
                ShowInfo("导入语言包失败", true);
            }
        }

        private void cmb_Lang_DropDownClosed(object sender, EventArgs e)
        {
            // DropDownClosed also fires when the selection did not change, so the same pack may be
            // reloaded; languagefile is updated so SaveParas writes the new choice.
            if (cmb_Lang.SelectedItem == null)
            {
                return;
            }
            LangFile langFile = cmb_Lang.SelectedItem as LangFile;
            languagefile = langFile;
            LoadLanguageFile(langFile);
        }
        #endregion

        #region 配置文件

        private void LoadParas()
        {
            Config.loadConfig(languagefile, "LangFile");
            // AutoCheckUpdate overrides the view-model default only when it parses as a boolean
            // (case-insensitive "true" or "false"); a missing or malformed value keeps the
            // default.
            string boolString = Config.ReadSetting("AutoCheckUpdate");
            bool tmpBool;
            if (Boolean.TryParse(boolString,out tmpBool))
            {
                vmMain.autoCheckUpdate = tmpBool;
            }
            
        }
        private void SaveParas()
        {
            Config.saveConfig(languagefile, "LangFile");
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Settings load before the packs are listed, so the saved pack name is known when
            // LoadLanguagePlug matches against it.
            LoadParas();
            LoadLanguagePlug();
            App.udpSocketList = new List<UDPSocket>(); //switch多网络

            // vmMain becomes the window-wide context, and every assignment below overrides it for
            // one element subtree.
            this.DataContext = vmMain;
            tbk_runtime.DataContext = VMget.state;
            sp_state.DataContext = VMget.state;

            tbk_pctime.DataContext = VMget.devTime;
            tbk_localtime.DataContext = VMget.devTime;
            gd_timeState.DataContext = VMget.devTime;

            dp_signal.DataContext = VMget.devMobile;
            // The Children[n] casts below depend on the grid's child order in XAML. A reordered or
            // non-Grid child makes the cast null and throws. Both ethParas and serialParas/dtuParas
            // need at least two entries.
            dp_wifiSignal.DataContext = VMget.devWifi;

            (gd_ethNetParas.Children[1] as Grid).DataContext = VMget.ethParas[0];
            (gd_ethNetParas.Children[3] as Grid).DataContext = VMget.ethParas[1];
            // The MAC text blocks share the ethernet objects used by the grids above, so index 0
            // and index 1 must exist here as well.
            tbk_mac0.DataContext = VMget.ethParas[0];
            tbk_mac1.DataContext = VMget.ethParas[1];

            gd_Lanalloc.DataContext = VMget.devLanalloc;
            gd_mobileParas.DataContext = VMget.devMobile;
            gd_routeParas.DataContext = VMget.devRoute;
            gd_portMapParas.DataContext = VMget.devPortMap;
            gd_GPS.DataContext = VMget.devGPS;

            gd_MQTTParas.DataContext = VMget.devMQTT;
            gd_MQTTinLoraParas.DataContext = VMget.devMQTT;
            gd_LoraParas.DataContext = VMget.devLora;
            (gd_seralParas.Children[1] as Grid).DataContext = VMget.serialParas[0];
            (gd_seralParas.Children[3] as Grid).DataContext = VMget.serialParas[1];

            (gd_dtuParas.Children[1] as Grid).DataContext = VMget.dtuParas[0];
            (gd_dtuParas.Children[3] as Grid).DataContext = VMget.dtuParas[1];

            gd_wifiParas.DataContext = VMget.devWifi;

            gd_remoteUpdate.DataContext = VMget.devRemoteUp;
            gd_OpenVPNParas.DataContext = VMget.devOpenVPN;
            gd_ModbusRemoteParas.DataContext = VMget.devModbusRemote;
            // The spider list uses ItemsSource, so each entry of the collection becomes one list
            // row.
            lv_Spider.ItemsSource = VMget.spiderParas;

            tbx_editHostName.DataContext = VMset.deviceName;

            gd_setDevtime.DataContext = VMset.devTime;
            uc_timeSector.DataContext = VMset.devTime;

            gd_CNCParas.DataContext = VMget.devCNC;
            gd_Onenet.DataContext = VMget.devOnenet;
            gd_IotHub.DataContext = VMget.devIotHub;
            gd_OpcuaParas.DataContext = VMget.devOpcua;
            gd_NetSwitchParas.DataContext = VMget.devNetSwitch;

            // Binds the edit side after the read side; setBinding depends on the same child order
            // in the edit grids, using children 0 and 1 instead.
            setBinding();

            FUNC.TimeZoneFuncs timeZoneFunc = new FUNC.TimeZoneFuncs();
            cmb_timeZoneList.ItemsSource = timeZoneFunc.timeZoneInfo;
            cmb_timeZoneList.DisplayMemberPath = "descaribe";
            cmb_timeZoneList.SelectedValuePath = "id";
            // The default time zone is the entry at index 23 of the list, so the list must hold at
            // least 24 entries.
            VMset.devTime.time_zone = timeZoneFunc.timeZoneInfo[23].id;
            // Local time is seeded from the PC clock in the "yyyy-MM-dd HH:mm:ss" text format.
            VMset.devTime.local_time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            lv_device.ItemsSource = devlist;

            dp_upstate.DataContext = vmMain;
            btn_AgentLogExport.DataContext = VMget.devIotHub;

            //指引部分状态树文件下载获取
            tbc_guide.SelectedIndex = 0;

            // Each FTP server is created and subscribed before the refresh thread starts.
            ftp = new FTPServer();
            ftp.ReceiveMes += ftp_ReceiveMes;

            ftpCertificate = new FTPServer();
            ftpCertificate.ReceiveMes += ftpCertificate_ReceiveMes;

            ftpConfig = new FTPServer();
            ftpConfig.ReceiveMes += ftpConfig_ReceiveMes;
            ftpAgentLog = new FTPServer();
            ftpAgentLog.ReceiveMes += FtpAgentLog_ReceiveMes;
            //状态刷新线程
            Thread threadRefresh = new Thread(refresh);
            // As a background thread, refresh does not keep the process alive after the window
            // closes.
            threadRefresh.IsBackground = true;
            threadRefresh.Start();

            // The panel checkboxes are built after all bindings, reading each tab's visibility
            // state.
            loadParasCheckPanel();

            if (vmMain.autoCheckUpdate)
            {
                // Passes the displayed version text to the update check, with false as the second
                // argument.
                SoftUpdata.StartCheck.StartUpdateCheck(tbk_Version.Text, false);
            }
        }

        /// <summary>
        /// 设置绑定
        /// </summary>
        public void setBinding()
        {
            (gd_setEthParas.Children[0] as Grid).DataContext = VMset.devEthernet[0];
            (gd_setEthParas.Children[1] as Grid).DataContext = VMset.devEthernet[1];
            gd_setMobileParas.DataContext = VMset.devGPRS;
            gd_setRouteParas.DataContext = VMset.devRoute;

            // Both MQTT grids edit the same VMset.devMQTT object, so a change in one shows in the
            // other.
            gd_setMQTTParas.DataContext = VMset.devMQTT;
            gd_setMQTTinLoraParas.DataContext = VMset.devMQTT;
            gd_setLoraParas.DataContext = VMset.devLora;
            (gd_setSeralParas.Children[0] as Grid).DataContext = VMset.devSerial[0];
            (gd_setSeralParas.Children[1] as Grid).DataContext = VMset.devSerial[1];
            (gd_setDtuParas.Children[0] as Grid).DataContext = VMset.devDtu[0];
            (gd_setDtuParas.Children[1] as Grid).DataContext = VMset.devDtu[1];
            gd_setWifiParas.DataContext = VMset.devWifi;

            gd_upDate.DataContext = VMset.localUp;
            gd_setRemoteUpdate.DataContext = VMset.devRemoteUp;
            gd_setPortMapParas.DataContext = VMset.devPortMap;
            gd_pingNet.DataContext = VMset.pingNet;
            // The modbus tab control gets one tab per entry of VMset.devModbus.
            tbc_setModbusParas.ItemsSource = VMset.devModbus;
            gd_setOpenVPNParas.DataContext = VMset.devOpenVPN;
            gd_setOpenVPNCertificate.DataContext = VMset.devOpenVPNCertificate;

            gd_setModbusRemoteParas.DataContext = VMset.devModbusRemote;
            gd_setCNCParas.DataContext = VMset.devCNC;
            gd_setOnenetParas.DataContext = VMset.devOnenet;
            gd_setIotHubParas.DataContext = VMset.devIotHub;

            //指引绑定
            gd_Guide4GState.DataContext = VMget.devMobile;
            // The guide panels bind to the same VMset objects as the regular edit grids, so an
            // edit in either place appears in both.
            gd_Guide4GSet.DataContext = VMset.devGPRS;
            gd_GuideWifiSet.DataContext = VMset.devWifi;
            (gd_GuideSetLan.Children[0] as Grid).DataContext = VMset.devEthernet[0];
            (gd_GuideSetLan.Children[1] as Grid).DataContext = VMset.devEthernet[1];
            (gd_GuideSetSerial.Children[0] as Grid).DataContext = VMset.devSerial[0];
            (gd_GuideSetSerial.Children[1] as Grid).DataContext = VMset.devSerial[1];

            gd_setOpcuaParas.DataContext = VMset.devOpcua;
            gd_setNetSwitchParas.DataContext = VMset.devNetSwitch;
        }
        /// <summary>
        /// 加载左侧panel菜单，用于隐藏和展现
        /// </summary>
        private void loadParasCheckPanel()
        {
            // FindResource throws if the style is missing, and nothing here catches it.
            Style tmpStyle = (Style)this.FindResource("CheckBoxStyle3");
            foreach (TabItem tbItem in tbc.Items)
            {
                // Only tabs whose Name starts with "tbItem" get a checkbox; the checkbox name
                // swaps that prefix, e.g. tbItemWifi becomes ckbWifi.
                if (tbItem.Name.IndexOf("tbItem") != 0)
                {
                    continue;
                }
                string ckbName = tbItem.Name.Replace("tbItem", "ckb");
                // A tab with MaxHeight 0 counts as hidden, so its checkbox is removed if present.
                if (tbItem.MaxHeight == 0)
                {
                    // Cast<CheckBox> throws if wp_specs holds any child that is not a CheckBox.
                    CheckBox find = wp_specs.Children.Cast<CheckBox>().FirstOrDefault(a => a.Name == ckbName);
                    if (find != null)
                    {
                        wp_specs.Children.Remove(find);
                    }
                    continue;

                }
                // Skipping existing names lets this method run again without adding duplicates.
                if (wp_specs.Children.Cast<CheckBox>().Any(a => a.Name == ckbName))
                {
                    continue;
                }
                CheckBox ckb = new CheckBox();
                ckb.Style = tmpStyle;
                ckb.Margin = new Thickness(10);
                ckb.Name = ckbName;
                // The checkbox text is bound to the tab's Header by element name, so it follows
                // header changes such as a language switch.
                Binding bind = new Binding();
                bind.ElementName = tbItem.Name;
                bind.Path = new PropertyPath("Header");
                ckb.SetBinding(CheckBox.ContentProperty, bind);
                wp_specs.Children.Add(ckb);
            }
        }


        
        /// <summary>
        /// 发送参数设置命令
        /// </summary>
        private async Task<bool> sendSetCMD<T>(T cmd, int delay=5) where T:class
        {
            // The loading overlay is shown on the UI thread before the await. Task.Run then moves
            // the UDP send off the UI thread, and the code after the await runs back on the UI
            // thread.
            gd_Loading.Visibility = Visibility.Visible;
            bool suc = await Task.Run(async () => {
                // No scanned device or no local UDP socket yields false, which is reported as the
                // same timeout message as a real timeout.
                if (VMget.scan == null || VMget.scan.localUDP==null)
                {
                    return false;
                }
                // delay, 5 by default, is passed straight through to packageSetCMD.
                return await VMget.scan.localUDP.packageSetCMD<T>(VMget.scan,cmd,delay);
            });
            gd_Loading.Visibility = Visibility.Collapsed;
            if (suc)
            {
                ShowInfo(InnerStrings.InnerStringSendOK);
            }
            else
            {
                ShowInfo(InnerStrings.InnerStringSendTimeout);
            }
            return suc;
        }
        /// <summary>
        /// 发送参数设置命令（多个）
        /// </summary>
        private async Task<bool> sendSetCMD<T>(T[] cmd, int delay = 5) where T : class
        {
            // Same flow as the single-command overload, but the whole array goes to the array
            // overload of packageSetCMD in one call.
            gd_Loading.Visibility = Visibility.Visible;
            bool suc = await Task.Run(async () => {
                if (VMget.scan == null || VMget.scan.localUDP == null)
                {
                    return false;
                }
                // Inside Task.Run, VMget.scan is re-read after the null check, so the same device
                // object is used for both arguments.
                return await VMget.scan.localUDP.packageSetCMD<T>(VMget.scan, cmd, delay);
            });
            gd_Loading.Visibility = Visibility.Collapsed;
            if (suc)
            {
                ShowInfo(InnerStrings.InnerStringSendOK);
            }
            else
            {
                ShowInfo(InnerStrings.InnerStringSendTimeout);
            }
            return suc;
        }

    }
}
