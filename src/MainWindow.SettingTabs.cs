/*
 * Button and radio handlers for the gateway settings tabs: port mapping and routing, network
 * switching, MQTT, Modbus, remote Modbus, serial ports, DTU and Wi-Fi. Each tab works on two view
 * models: VMget holds what was last read from the device, and VMset holds what the user is
 * editing. Refresh handlers send a get request that fills VMget. Set handlers validate VMset, send
 * it, wait, and then read the device back into VMget. Copy handlers read first and then copy VMget
 * into VMset field by field, turning null strings into empty ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using 边缘网关lite版配置工具.FUNC;
using 边缘网关lite版配置工具.Protocol;
using 边缘网关lite版配置工具.VM;
using static System.Threading.Thread;
using static 边缘网关lite版配置工具.FUNC.controlFinder;
using System.Windows.Threading;
using System.IO.Ports;
using System.Threading;
using System.Collections.ObjectModel;
using Binding = System.Windows.Data.Binding;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Media3D;

namespace 边缘网关lite版配置工具
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>

    public partial class MainWindow : Window
    {
        #region Param
        /// <summary>
        /// Sends routing and port-mapping settings together. Blank rows are dropped first, and rows
        /// are validated only when the mapping type is 0.
        /// </summary>
        private async void btn_SetPortMapParas_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is sent unless a scan result with a local UDP endpoint exists. Every network
            // handler below starts with this same guard.
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;


            // The IPv6 flag is a string compared to "False". When it matches, the mapping type is
            // forced to 0, which also turns on the validation below.
            if (VMget.scan.ipv6 == "False")
            {
                VMset.devPortMap.type = 0;
            }

            // Walking backwards lets RemoveAt delete rows without skipping the row that moves into
            // the freed index.
            for (int i = VMset.devPortMap.portmap.Count - 1; i >= 0; i--)
            {
                // Only rows whose local and inner IPs are both null are removed. A row with just
                // one address stays and will fail the IP check below.
                if (VMset.devPortMap.portmap[i].local_ip == null && VMset.devPortMap.portmap[i].inner_ip == null)
                {
                    VMset.devPortMap.portmap.RemoveAt(i);
                }
            }

            if (VMset.devPortMap.type == 0)
            {
                if (VMset.devPortMap.portmap.Any(a => !Validates.validateIPAddress(a.local_ip) || !Validates.validateIPAddress(a.inner_ip)))
                {
                    MessageBox.Show(InnerStrings.InnerStringIPAddressError);
                    return;
                }

                if (VMset.devPortMap.portmap.Select(a => a.local_ip + ":" + a.local_port).GroupBy(b => b).Any(c => c.Count() > 1))
                {
                    MessageBox.Show(InnerStrings.InnerStringPortMapLocalIPRepeatNote);
                    return;
                }
                // The same duplicate test is applied to the inner side, using inner_ip and
                // inner_port.
                if (VMset.devPortMap.portmap.Select(a => a.inner_ip + ":" + a.inner_port).GroupBy(b => b).Any(c => c.Count() > 1))
                {
                    MessageBox.Show(InnerStrings.InnerStringPortMapInnerIPRepeatNote);
                    return;
                }
            }

            // Route is sent before port map. After the delay both are read back, in reverse order,
            // so VMget shows what the device actually stored.
            await sendSetCMD<set_route_req>(VMset.devRoute, 5);
            await sendSetCMD<set_portmap_req>(VMset.devPortMap, 5);


            await waitDelay(10);

            await sendGetCMD<get_portmap_req>(true, 5);
            await sendGetCMD<get_route_req>(true, 5);
        }

        private async void btn_CopyPortMapParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            // Route and port map are read from the device first, so the copy below uses fresh
            // VMget values.
            await sendGetCMD<get_route_req>(true, 5);

            await sendGetCMD<get_portmap_req>(true, 5);

            VMset.devRoute.enable = VMget.devRoute.enable;
            VMset.devRoute.netcard = VMget.devRoute.netcard;
            VMset.devPortMap.enable = VMget.devPortMap.enable;
            // The list is cleared and rebuilt. Each row is a new PortmapItem filled from the read
            // row by TransReflection, so VMget's row objects are never placed into VMset's
            // collection.
            VMset.devPortMap.portmap.Clear();
            foreach (var item in VMget.devPortMap.portmap)
            {
                PortmapItem p = new PortmapItem();
                TransReflection(item, ref p);
                VMset.devPortMap.portmap.Add(p);
            }

            VMset.devPortMap.type = VMget.devPortMap.type;

            // When the device reply had no DMZ block, VMget gets one with empty strings, so the
            // four copies below have a source to read. VMset's own dmz object must already exist.
            if (VMget.devPortMap.dmz == null)
            {
                VMget.devPortMap.dmz = new DMZItem() { local_ipv4 = "", inner_ipv4 = "", local_ipv6 = "", inner_ipv6 = "" };
            }

            VMset.devPortMap.dmz.inner_ipv4 = VMget.devPortMap.dmz.inner_ipv4;
            VMset.devPortMap.dmz.inner_ipv6 = VMget.devPortMap.dmz.inner_ipv6;
            VMset.devPortMap.dmz.local_ipv4 = VMget.devPortMap.dmz.local_ipv4;
            VMset.devPortMap.dmz.local_ipv6 = VMget.devPortMap.dmz.local_ipv6;

        }

        private void btn_addPortMap_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button sits inside an item template. Its nearest ContentPresenter's
            // DataContext tells which port-map request the row belongs to.
            var ct = controlFinder.findParent<ContentPresenter>(sender as DependencyObject);
            if (ct.DataContext is set_portmap_req item)
            {
                var list = item.portmap;
                if (list == null)
                    list = new ObservableCollection<PortmapItem>();
                // A port-map list holds at most 10 rows. Further clicks do nothing.
                if (list.Count >= 10)
                {
                    return;
                }
                list.Add(new PortmapItem());
            }
        }

        private void btn_portMapDelete_Click(object sender, RoutedEventArgs e)
        {
            var ct = controlFinder.findParent<ContentPresenter>(sender as DependencyObject);
            // Deletion finds the row through the template's DataContext and removes it only if it
            // is in VMset's list.
            if (ct.DataContext is PortmapItem item)
            {
                if (VMset.devPortMap.portmap.Contains(item))
                {
                    VMset.devPortMap.portmap.Remove(item);
                }
            }
        }

        private async void btn_RefreshGPS_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_gps_req>(true, 5);
            }
        }

        private async void btn_RefreshNetSwitchParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_net_switch_req>(true, 5);
            }
        }

        /// <summary>
        /// Sends network-switch settings. Timing fields are range-checked only when mode is 1.
        /// </summary>
        private async void btn_SetNetSwitchParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;
            if (VMset.devNetSwitch.mode == 1)
            {
                // Both interval_time and timeout must lie in 30..65535. For example, a timeout of
                // 20 shows the out-of-range message and nothing is sent.
                if (VMset.devNetSwitch.interval_time > 65535 || VMset.devNetSwitch.interval_time < 30
                    || VMset.devNetSwitch.timeout > 65535 || VMset.devNetSwitch.timeout < 30)
                {
                    MessageBox.Show(InnerStrings.InnerStringParasOutOfRange);
                    return;
                }
            }
            await sendSetCMD<set_net_switch_req>(VMset.devNetSwitch, 5);

            await waitDelay(10);
            await sendGetCMD<get_net_switch_req>(true, 5);
        }

        private async void btn_CopyNetSwitchParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            await sendGetCMD<get_net_switch_req>(true, 5);

            VMset.devNetSwitch.enable = VMget.devNetSwitch.enable;
            VMset.devNetSwitch.priority = VMget.devNetSwitch.priority;
            VMset.devNetSwitch.mode = VMget.devNetSwitch.mode;
            // A null ping address becomes an empty string, so the edit field binds to text rather
            // than null.
            VMset.devNetSwitch.ping_address = VMget.devNetSwitch.ping_address == null ? "" : VMget.devNetSwitch.ping_address;
            VMset.devNetSwitch.interval_time = VMget.devNetSwitch.interval_time;
            VMset.devNetSwitch.timeout = VMget.devNetSwitch.timeout;
            VMset.devNetSwitch.netback = VMget.devNetSwitch.netback;


        }

        private async void btn_RefreshMQTT_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_mqtt_req>(true, 5);
            }
        }

        private async void btn_SetMQTTParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;
            // The server port is checked against 0..65535 only when MQTT is enabled. A disabled
            // configuration is sent with any port value.
            if (VMset.devMQTT.mqtt_enable == 1)
            {
                if (VMset.devMQTT.server_port > 65535 || VMset.devMQTT.server_port < 0)
                {
                    MessageBox.Show(InnerStrings.InnerStringPortOutRange);
                    return;
                }
            }

            // After sending, the 10-unit wait comes before the read-back. That read refreshes
            // VMget.devMQTT with what the device kept.
            await sendSetCMD<set_mqtt_req>(VMset.devMQTT, 5);

            await waitDelay(10);
            await sendGetCMD<get_mqtt_req>(true, 5);
        }

        private async void btn_CopyMQTTParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            await sendGetCMD<get_mqtt_req>(true, 5);

            VMset.devMQTT.mqtt_enable = VMget.devMQTT.mqtt_enable;
            VMset.devMQTT.server_ip = VMget.devMQTT.server_ip;
            VMset.devMQTT.server_port = VMget.devMQTT.server_port;
            VMset.devMQTT.heartbeat_interval = VMget.devMQTT.heartbeat_interval;
            VMset.devMQTT.verification = VMget.devMQTT.verification;
            // Username, password and the topic and client-id strings turn null into "". Numeric
            // and flag fields are copied as they are.
            VMset.devMQTT.username = VMget.devMQTT.username == null ? "" : VMget.devMQTT.username;
            VMset.devMQTT.password = VMget.devMQTT.password == null ? "" : VMget.devMQTT.password;
            VMset.devMQTT.mode = VMget.devMQTT.mode;
            VMset.devMQTT.sub_topic = VMget.devMQTT.sub_topic == null ? "" : VMget.devMQTT.sub_topic;
            VMset.devMQTT.pub_topic = VMget.devMQTT.pub_topic == null ? "" : VMget.devMQTT.pub_topic;
            VMset.devMQTT.will_topic = VMget.devMQTT.will_topic == null ? "" : VMget.devMQTT.will_topic;
            VMset.devMQTT.offline_storage = VMget.devMQTT.offline_storage;
            VMset.devMQTT.client_id = VMget.devMQTT.client_id == null ? "" : VMget.devMQTT.client_id;


        }

        private async void btn_RefreshModbus_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_modbus_req>(true, 5);
            }
        }

        /// <summary>
        /// Checks every Modbus device and rule before sending. The first bad value shows its
        /// message and stops the whole send.
        /// </summary>
        private async void btn_SetModbusParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            foreach (var dev in VMset.devModbus)
            {
                // Slave addresses must be 1..254. For example, 0 or 255 stops the send.
                if (dev.slave_address < 1 || dev.slave_address > 254)
                {
                    MessageBox.Show(InnerStrings.InnerStringModbusDeviceAddressOutRangeError);
                    return;
                }

                foreach (var rule in dev.reg)
                {
                    // Variable names over 20 characters are rejected. A null var_name would fail
                    // here, which is why the copy handler turns null names into "".
                    if (rule.var_name.Length > 20)
                    {
                        MessageBox.Show(InnerStrings.InnerStringStrLengthOutOfRange);
                        return;
                    }
                    // fun_code must be 0..255, data_len 1..65535 and start_address 0..65535. A
                    // data_len of 0 fails even though start_address 0 is allowed.
                    if (rule.fun_code < 0 || rule.fun_code > 255 || rule.data_len < 1 || rule.data_len > 65535
                        || rule.start_address < 0 || rule.start_address > 65535)
                    {
                        MessageBox.Show(InnerStrings.InnerStringModbusRuleOutRangeError);
                        return;
                    }
                }
            }

            // After the range checks, every TextBox in the Modbus tab is checked for WPF binding
            // validation errors. The first error's text is shown and the send is cancelled.
            foreach (var textBox in findChildList<TextBox>(tbc_setModbusParas, ""))
            {
                if (System.Windows.Controls.Validation.GetErrors(textBox).Count > 0)
                {
                    MessageBox.Show(System.Windows.Controls.Validation.GetErrors(textBox)[0].ErrorContent.ToString());
                    return;
                }
            }

            // The collection is sent as an array snapshot of all devices, each carrying its rule
            // list.
            await sendSetCMD<set_modbus_req>(VMset.devModbus.ToArray(), 5);

            await waitDelay(10);

            await sendGetCMD<get_modbus_req>(true, 5);
        }

        private async void btn_CopyModbusParas_Click(object sender, RoutedEventArgs e)
        {
            await sendGetCMD<get_modbus_req>(true, 5);

            // The editable device list is rebuilt from the read-back. Every device and every rule
            // is a new object, so editing VMset does not change VMget.
            VMset.devModbus.Clear();
            foreach (var item in VMget.devModbus)
            {
                set_modbus_req dev = new set_modbus_req();
                dev.slave_address = item.slave_address;
                foreach (var rule in item.reg)
                {
                    RegItem r = new RegItem();
                    r.var_name = rule.var_name == null ? "" : rule.var_name;
                    r.fun_code = rule.fun_code;
                    r.start_address = rule.start_address;
                    r.data_len = rule.data_len;
                    dev.reg.Add(r);
                }
                VMset.devModbus.Add(dev);
            }
        }

        private void btn_AddModbusParas_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            // At most 20 Modbus devices can be added.
            if (VMset.devModbus.Count >= 20)
                return;

            var lastModbus = VMset.devModbus.LastOrDefault();
            // The new device's slave address is one more than the last device's. With an empty
            // list it is 0 + 1 = 1, and after a device at 7 the next one is 8. Nothing stops it
            // from passing 254 here; the set handler catches that.
            int modbusAddress = lastModbus == null ? 0 : lastModbus.slave_address;

            VMset.devModbus.Add(new set_modbus_req() { slave_address = modbusAddress + 1 });

            // The horizontal ScrollViewer is looked up once from the button and cached in sc.
            // Scrolling to the right end brings the new device column into view.
            if (sc == null)
            {
                sc = findParent<ScrollViewer>(btn);
            }
            if (sc != null)
            {
                sc.ScrollToRightEnd();
            }
        }

        private void btn_addModbusRule_Click(object sender, RoutedEventArgs e)
        {
            var ct = controlFinder.findParent<ContentPresenter>(sender as DependencyObject);
            if (ct.DataContext is set_modbus_req item)
            {
                // A device with no rule list gets one here. Unlike the port-map add, the new list
                // is assigned back to the item.
                if (item.reg == null)
                {
                    item.reg = new ObservableCollection<RegItem>();
                }
                // Each device holds at most 50 rules.
                if (item.reg.Count >= 50)
                {
                    return;
                }
                item.reg.Add(new RegItem());

            }
        }

        /// <summary>
        /// 删除每行的从机地址
        /// </summary>
        private void btn_ModbusRemoveAddress_Click(object sender, RoutedEventArgs e)
        {
            var ct = controlFinder.findParent<ContentPresenter>(sender as DependencyObject);

            if (ct.DataContext is set_modbus_req item)
            {
                if (VMset.devModbus.Contains(item))
                {
                    VMset.devModbus.Remove(item);
                }
            }
        }

        /// <summary>
        /// 删除每行的数据规则中的一项规则
        /// </summary>
        private void btn_ModbusRemoveRules_Click(object sender, RoutedEventArgs e)
        {
            var ct = controlFinder.findParent<ContentPresenter>(sender as DependencyObject);
            if (ct.DataContext is RegItem item)
            {
                // A rule does not know which device owns it, so each device's list is searched.
                // The search stops after the first removal.
                foreach (var dev in VMset.devModbus)
                {
                    if (dev.reg.Contains(item))
                    {
                        dev.reg.Remove(item);
                        break;
                    }
                }
            }
        }

        private void btn_DeleteModBusrule_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            // Here the device comes straight from the button's own DataContext rather than from a
            // parent ContentPresenter.
            set_modbus_req item = btn.DataContext as set_modbus_req;

            if (VMset.devModbus.Contains(item))
            {
                VMset.devModbus.Remove(item);
            }
        }

        /// <summary>
        /// Press-and-hold scrolling for the Modbus device strip. A button named "left" scrolls
        /// left, and any other name scrolls right. One 50-unit step happens at once, then the timer
        /// keeps stepping until mouse up.
        /// </summary>
        private void sc_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Button btn = sender as Button;


            // The direction is stored in the shared field right, which the timer tick reads on
            // every step.
            if (btn.Name.Equals("left"))
            {
                right = false;
            }
            else
            {
                right = true;
            }

            // If sc is not cached yet, it is found by going up to the enclosing DockPanel and then
            // down to the child named "sc". With no DockPanel, the press does nothing.
            if (sc == null)
            {
                var dc = controlFinder.findParent<DockPanel>(btn);
                if (dc == null)
                {
                    return;
                }
                sc = controlFinder.FindChild<ScrollViewer>(dc, "sc");
            }

            if (sc == null)
                return;


            if (right)
            {
                sc.ScrollToHorizontalOffset(sc.HorizontalOffset + 50);
            }
            else
            {
                sc.ScrollToHorizontalOffset(sc.HorizontalOffset - 50);
            }



            // A fresh timer is made on every press, and mouse up stops the one held in the field;
            // one still running from a press released elsewhere is stopped first.
            _pressDispatcherTimer?.Stop();
            _pressDispatcherTimer = new DispatcherTimer();
            _pressDispatcherTimer.Tick += OnDispatcherTimeOut;
            // The timer ticks every 100 ms, so holding the button moves 50 units per tick, which
            // is 500 units per second.
            _pressDispatcherTimer.Interval = new System.TimeSpan(0, 0, 0, 0, 100);

            _pressDispatcherTimer?.Start();
        }

        private void sc_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            _pressDispatcherTimer?.Stop();
        }

        /// <summary>
        /// Timer tick: repeats the 50-unit step in the direction held in right. It does nothing if
        /// no ScrollViewer was found.
        /// </summary>
        private void OnDispatcherTimeOut(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(
                new Action(() =>
                {
                    if (sc == null)
                        return;



                    if (right)
                    {
                        sc.ScrollToHorizontalOffset(sc.HorizontalOffset + 50);
                    }
                    else
                    {
                        sc.ScrollToHorizontalOffset(sc.HorizontalOffset - 50);
                    }
                }
                ));
        }

        private async void btn_RefreshModbusRemote_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_modbus_parm_req>(true, 5);
            }
        }

        /// <summary>
        /// Sends remote Modbus settings. The port is checked only when enabled, but the collect
        /// interval is always checked.
        /// </summary>
        private async void btn_SetModbusRemoteParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            if (VMset.devModbusRemote.enable == 1)
            {
                if (VMset.devModbusRemote.server_port > 65535 || VMset.devModbusRemote.server_port < 0)
                {
                    MessageBox.Show(InnerStrings.InnerStringPortOutRange);
                    return;
                }
            }

            // collect_interval must lie in 10..3600000. For example, 5 is refused with the
            // interval message.
            if (VMset.devModbusRemote.collect_interval > 3600000 || VMset.devModbusRemote.collect_interval < 10)
            {
                MessageBox.Show(InnerStrings.InnerStringCollectIntervalOutOfRange);
                return;
            }

            await sendSetCMD<set_modbus_parm_req>(VMset.devModbusRemote, 5);

            await waitDelay(10);
            await sendGetCMD<get_modbus_parm_req>(true, 5);
        }

        private async void btn_CopyModbusRemoteParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            await sendGetCMD<get_modbus_parm_req>(true, 5);

            VMset.devModbusRemote.enable = VMget.devModbusRemote.enable;
            VMset.devModbusRemote.server_ip = VMget.devModbusRemote.server_ip;
            VMset.devModbusRemote.server_port = VMget.devModbusRemote.server_port;
            VMset.devModbusRemote.heartbeat_interval = VMget.devModbusRemote.heartbeat_interval;
            VMset.devModbusRemote.verification = VMget.devModbusRemote.verification;
            VMset.devModbusRemote.username = VMget.devModbusRemote.username == null ? "" : VMget.devModbusRemote.username;
            VMset.devModbusRemote.password = VMget.devModbusRemote.password == null ? "" : VMget.devModbusRemote.password;
            // The device's raw collect_interval goes into intervalWithUnit, and the unit is reset
            // to the first entry of timeUnit. The displayed value and its unit are taken as a pair
            // in that first unit.
            VMset.devModbusRemote.intervalWithUnit = VMget.devModbusRemote.collect_interval;
            VMset.devModbusRemote.unit = VMset.devModbusRemote.timeUnit[0];
        }

        private async void btn_RefreshSerialParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_serial_req>(true, 5);
            }
        }

        private async void btn_SetSerialParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            // Both serial port entries are sent together as one array, with no field validation
            // first.
            await sendSetCMD<set_serial_req>(VMset.devSerial.ToArray(), 5);

            await waitDelay(10);

            await sendGetCMD<get_serial_req>(true, 5);
        }

        private async void btn_CopySeralParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            await sendGetCMD<get_serial_req>(true, 5);

            // Exactly two serial ports, indexes 0 and 1, are copied. Both VMset.devSerial and
            // VMget.serialParas must hold at least two entries, or indexing throws.
            for (int i = 0; i < 2; i++)
            {
                VMset.devSerial[i].baud_rate = VMget.serialParas[i].baud_rate;
                VMset.devSerial[i].data_bit = VMget.serialParas[i].data_bit;
                VMset.devSerial[i].check_bit = VMget.serialParas[i].check_bit;
                VMset.devSerial[i].stop_bit = VMget.serialParas[i].stop_bit;
            }
        }

        private async void btn_RefreshDtuParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<get_dtu_req>(true, 5);
            }
        }

        private async void btn_SetDtuParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            // Before sending, any DTU destination whose remote_address fails IP validation is
            // removed from VMset. This happens without a message, so the user's list shrinks.
            foreach (var item in VMset.devDtu)
            {
                //删除不正确的远端地址
                for (int i = item.destination.Count - 1; i >= 0; i--)
                {
                    if (!Validates.validateIPAddress(item.destination[i].remote_address))
                    {
                        item.destination.RemoveAt(i);
                    }
                }
            }

            await sendSetCMD<set_dtu_req>(VMset.devDtu.ToArray(), 5);

            await waitDelay(10);

            await sendGetCMD<get_dtu_req>(true, 5);
        }

        private async void btn_CopyDTUParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            await sendGetCMD<get_dtu_req>(true, 5);

            // Two DTU channels are copied. Each channel's destination list is rebuilt from new
            // DestinationItem objects filled by TransReflection.
            for (int i = 0; i < 2; i++)
            {
                VMset.devDtu[i].enable = VMget.dtuParas[i].enable;
                VMset.devDtu[i].dtu_protocol = VMget.dtuParas[i].dtu_protocol;
                VMset.devDtu[i].transmit_protocol = VMget.dtuParas[i].transmit_protocol;
                VMset.devDtu[i].alive_interval = VMget.dtuParas[i].alive_interval;
                VMset.devDtu[i].alive_retry = VMget.dtuParas[i].alive_retry;
                VMset.devDtu[i].alive_type = VMget.dtuParas[i].alive_type;
                // A null keep-alive payload becomes "". The other keep-alive fields are copied
                // unchanged.
                VMset.devDtu[i].alive_data = VMget.dtuParas[i].alive_data == null ? "" : VMget.dtuParas[i].alive_data;
                VMset.devDtu[i].destination.Clear();
                foreach (var item in VMget.dtuParas[i].destination)
                {
                    DestinationItem d = new DestinationItem();
                    TransReflection(item, ref d);
                    VMset.devDtu[i].destination.Add(d);
                }

            }
        }

        private void btn_addDtuRemote_Click(object sender, RoutedEventArgs e)
        {
            var ct = controlFinder.findParent<ContentPresenter>(sender as DependencyObject);
            if (ct.DataContext is set_dtu_req item)
            {
                var list = item.destination;
                // A DTU channel holds at most 5 remote destinations.
                if (list == null)
                    list = new ObservableCollection<DestinationItem>();
                if (list.Count >= 5)
                {
                    return;
                }
                list.Add(new DestinationItem());
            }
        }

        private void btn_dtuRemoteDelete_Click(object sender, RoutedEventArgs e)
        {
            var ct = controlFinder.findParent<ContentPresenter>(sender as DependencyObject);
            if (ct.DataContext is DestinationItem item)
            {
                // A destination does not know its channel, so each channel is searched, stopping
                // after the first match is removed.
                foreach (var dev in VMset.devDtu)
                {
                    if (dev.destination.Contains(item))
                    {
                        dev.destination.Remove(item);
                        break;
                    }
                }
            }
        }

        private async void btn_RefreshWifiParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                // The Wi-Fi read passes 10 as the second argument, where the other tabs pass 5.
                await sendGetCMD<get_wifi_net_req>(true, 10);
            }
        }

        #endregion

        #region wifi

        /// <summary>
        /// The STA radio sets net_type 0, and the AP handler below sets 1. The null guard makes a
        /// Checked event raised before the view model exists do nothing.
        /// </summary>
        private void rb_sta_Checked(object sender, RoutedEventArgs e)
        {
            if (this.VMset == null || VMset.devWifi == null)
                return;
            VMset.devWifi.net_type = 0;
        }

        private void rb_ap_Checked(object sender, RoutedEventArgs e)
        {
            if (this.VMset == null || VMset.devWifi == null)
                return;
            VMset.devWifi.net_type = 1;
        }

        private async void btn_SetWifiParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;
            // Wi-Fi checks run only when the network is enabled. A disabled config is sent
            // unchecked.
            if (VMset.devWifi.net_enable == 1)
            {
                if (string.IsNullOrEmpty(VMset.devWifi.ssid))
                {
                    MessageBox.Show(InnerStrings.InnerStringSSIDEmptyError);
                    return;
                }
                // With verification_method 1, the password must pass validatePassword with 8 as
                // its argument, otherwise the length error is shown.
                if (VMset.devWifi.verification_method == 1)
                {
                    if (!Validates.validatePassword(VMset.devWifi.password, 8))
                    {
                        MessageBox.Show(InnerStrings.InnerStringPasswordLenthError);
                        return;
                    }
                }
                // Only the AP type, net_type 1, needs a valid ipv4 address. STA sends whatever
                // ipv4 holds.
                if (VMset.devWifi.net_type == 1)
                {
                    if (!Validates.validateIPAddress(VMset.devWifi.ipv4))
                    {
                        MessageBox.Show(InnerStrings.InnerStringIPAddressError);
                        return;
                    }
                }
            }
            await sendSetCMD<set_wifi_net_req>(VMset.devWifi, 5);

            await waitDelay(10);

            await sendGetCMD<get_wifi_net_req>(true, 10);
        }

        private async void btn_CopyWIFIParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            await sendGetCMD<get_wifi_net_req>(true, 10);

            VMset.devWifi.net_enable = VMget.devWifi.net_enable;
            VMset.devWifi.net_type = VMget.devWifi.net_type;
            VMset.devWifi.ssid = VMget.devWifi.ssid == null ? "" : VMget.devWifi.ssid;
            VMset.devWifi.verification_method = VMget.devWifi.verification_method;
            VMset.devWifi.password = VMget.devWifi.password == null ? "" : VMget.devWifi.password;
            // Unlike ssid and password, ipv4 is copied without turning null into an empty string.
            VMset.devWifi.ipv4 = VMget.devWifi.ipv4;
        }

        #endregion
    }
}
