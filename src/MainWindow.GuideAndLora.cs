/*
 * Event handlers for the quick-setup tab, the MQTT and LoRa tab, and the buttons that copy device
 * values into the editable settings. Settings travel one way: the UI-bound VMset models are
 * checked and then pushed to the device with sendSetCMD in a fixed order. Refresh and copy
 * handlers go the other way: sendGetCMD fills VMget from the device, and some handlers then copy
 * those fields into VMset. Each handler that talks to the device first returns silently if
 * VMget.scan or its localUDP is null. Quick setup ends by rebooting the device and hiding the
 * guide tab.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using 边缘网关lite版配置工具.Protocol;
using 边缘网关lite版配置工具.FUNC;
using 边缘网关lite版配置工具.VM;
using System.Runtime.CompilerServices;
using 边缘网关lite版配置工具.Protocol.Model5G;
using Microsoft.Win32;
using Path = System.IO.Path;
using SoftUpdata;
using Newtonsoft.Json;

namespace 边缘网关lite版配置工具
{
    public partial class MainWindow : Window
    {
        #region 《Tab 快速配置》

        /// <summary>
        /// 快速配置
        /// </summary>
        private async void btn_Guide_Click(object sender, RoutedEventArgs e)
        {
            // Without a scanned device and its UDP channel there is nothing to send to, so the
            // click does nothing.
            if(VMget.scan == null || VMget.scan.localUDP == null)
                    return;

            // Routing is always switched on here, and netcard picks the uplink: 1 for 4G, 2 for
            // WiFi, and 0 when neither radio button is checked, which also disables both radios.
            VMset.devRoute.enable = 1;

            if (rb_Guide4G.IsChecked.GetValueOrDefault())
            {
                VMset.devGPRS.net_enable = 1;
                VMset.devWifi.net_enable = 0;
                VMset.devRoute.netcard = 1;
            }
            else if (rb_GuideWIFI.IsChecked.GetValueOrDefault())
            {
                VMset.devGPRS.net_enable = 0;
                VMset.devWifi.net_enable = 1;
                VMset.devRoute.netcard = 2;
            }
            else
            {
                VMset.devGPRS.net_enable = 0;
                VMset.devWifi.net_enable = 0;
                VMset.devRoute.netcard = 0;
            }
            // 下发4Gwifi
            if (VMget.scan.modelType == MODTYPE.Model5G)
            {
                // 5G models need their own request type, so the APN and credential fields are
                // copied from devGPRS and the two checkboxes are added as 1 when checked, 0
                // otherwise.
                Protocol.Model5G.set_mobile_net_req devMobile5G = new Protocol.Model5G.set_mobile_net_req();
                devMobile5G.net_enable = VMset.devGPRS.net_enable;
                devMobile5G.apn = VMset.devGPRS.apn;
                devMobile5G.user_name = VMset.devGPRS.user_name;
                devMobile5G.password = VMset.devGPRS.password;
                devMobile5G.lock_sa = ckb_saLock.IsChecked.GetValueOrDefault() ? 1 : 0;
                devMobile5G.is_ipv6 = ckb_IPv6.IsChecked.GetValueOrDefault() ? 1 : 0;
                await sendSetCMD<Protocol.Model5G.set_mobile_net_req>(devMobile5G);
            }
            else
            {
                // Other models send the bound devGPRS model as it is.
                await sendSetCMD<Protocol.set_mobile_net_req>(VMset.devGPRS);
            }
            // WiFi checks run only when WiFi is enabled. The mobile request has already been sent,
            // so returning here stops every later step but leaves that request applied.
            if (VMset.devWifi.net_enable == 1)
            {
                if (string.IsNullOrEmpty(VMset.devWifi.ssid))
                {
                    MessageBox.Show(InnerStrings.InnerStringSSIDEmptyError);
                    return;
                }
                if (VMset.devWifi.verification_method == 1)
                {
                    // With verification_method 1 the password must pass validatePassword with a
                    // length argument of 8.
                    if (false == Validates.validatePassword(VMset.devWifi.password, 8))
                    {
                        MessageBox.Show(InnerStrings.InnerStringPasswordLenthError);
                        return;
                    }
                }
                // Only net_type 1 requires the WiFi ipv4 to be a valid address.
                if (VMset.devWifi.net_type == 1)
                {
                    if (false == Validates.validateIPAddress(VMset.devWifi.ipv4))
                    {
                        MessageBox.Show(InnerStrings.InnerStringIPAddressError);
                        return;
                    }
                }

            }
            // The WiFi request is sent even when WiFi is disabled, so the device also receives
            // net_enable 0.
            await sendSetCMD<Protocol.set_wifi_net_req>(VMset.devWifi);

            if (string.IsNullOrEmpty(VMset.devEthernet[0].gateway))
                VMset.devEthernet[0].gateway = VMset.devEthernet[0].ipv4;
            // 本地接口开启中继
            if (VMset.devEthernet[1].net_type == 2)
            {
                // When eth1 has net_type 2, two new requests are filled by TransReflection from
                // the bound models. eth1 then takes eth0's address, mask, gateway and DNS, so both
                // ports carry the same addressing.
                set_eth_net_req[] ethtmp = new set_eth_net_req[2] { new set_eth_net_req("eth0"), new set_eth_net_req("eth1") };
                TransReflection(VMset.devEthernet[0], ref ethtmp[0]);
                TransReflection(VMset.devEthernet[1], ref ethtmp[1]);
                ethtmp[1].ipv4 = ethtmp[0].ipv4;
                ethtmp[1].subnet_mask = ethtmp[0].subnet_mask;
                ethtmp[1].gateway = ethtmp[0].gateway;
                ethtmp[1].dns = ethtmp[0].dns;
                // Only eth0 is checked, because eth1 has just been given the same values.
                if (false == Validates.validateIPAddress(ethtmp[0].ipv4))
                {
                    MessageBox.Show("eth0" + InnerStrings.InnerStringIPAddressError);
                    return;
                }
                if (false == Validates.validateIPAddress(ethtmp[0].subnet_mask))
                {
                    MessageBox.Show("eth0" + InnerStrings.InnerStringSubMaskError);
                    return;
                }
                if (false == Validates.validateIPAddress(ethtmp[0].gateway))
                {
                    MessageBox.Show("eth0" + InnerStrings.InnerStringGatewayError);
                    return;
                }
                await sendSetCMD<set_eth_net_req>(ethtmp);
            }
            else
            {
                // Otherwise each port is checked on its own. A port with net_type 1 is skipped,
                // and any other port needs a valid address, mask and gateway.
                for (int i = 0; i < 2; i++)
                {
                    set_eth_net_req eth = VMset.devEthernet[i];
                    if (eth.net_type == 1)
                    {
                        continue;
                    }
                    else
                    {
                        if (false == Validates.validateIPAddress(eth.ipv4))
                        {
                            MessageBox.Show("eth"+ i +InnerStrings.InnerStringIPAddressError);
                            return;
                        }
                        if (false == Validates.validateIPAddress(eth.subnet_mask))
                        {
                            MessageBox.Show("eth" + i + InnerStrings.InnerStringSubMaskError);
                            return;
                        }
                        if (false == Validates.validateIPAddress(eth.gateway))
                        {
                            MessageBox.Show("eth" + i + InnerStrings.InnerStringGatewayError);
                            return;
                        }
                        // A DNS entry is checked only if it exists and is not empty, so a blank
                        // primary or secondary server is allowed.
                        if (eth.dns != null && eth.dns.Count > 0 && eth.dns[0] != "")
                        {
                            if (false == Validates.validateIPAddress(eth.dns[0]))
                            {
                                MessageBox.Show("eth" + i + InnerStrings.InnerStringDNS0Error);
                                return;
                            }
                        }
                        if (eth.dns != null && eth.dns.Count > 1 && eth.dns[1] != "")
                        {
                            if (false == Validates.validateIPAddress(eth.dns[1]))
                            {
                                MessageBox.Show("eth" + i + InnerStrings.InnerStringDNS1Error);
                                return;
                            }
                        }
                    }
                }
                // Both ports go out together as one array once every port has passed.
                await sendSetCMD<set_eth_net_req>(VMset.devEthernet.ToArray());
            }
            // Route and serial settings follow the network settings and are not checked here.
            await sendSetCMD<set_route_req>(VMset.devRoute);
            await sendSetCMD<set_serial_req>(VMset.devSerial.ToArray());
            // 重启
            {
                // The loading overlay covers the window while the reboot request runs on a
                // background task. Afterwards the overlay and the guide tab are hidden whatever
                // the request returned.
                gd_Loading.Visibility = Visibility.Visible;
                bool suc = await Task.Run(async () =>
                {
                    return await VMget.scan.localUDP.packageSetCMD<reboot_dev_req>(VMget.scan, new reboot_dev_req(), 5);
                });
                gd_Loading.Visibility = Visibility.Collapsed;// 隐藏加载框
                tbc_guide.Visibility = Visibility.Collapsed ;
                showGuide = false;
                
            }

        }
        #endregion

        #region 《Tab Mqtt&Lora》

        /// <summary>
        /// refresh Mqtt&Lora 参数
        /// </summary>
        private async void btn_RefreshLora_Click(object sender, RoutedEventArgs e)
        {
            // Both reads are awaited one after the other and pass true to sendGetCMD.
            if (VMget.scan != null && VMget.scan.localUDP != null)
            {
                await sendGetCMD<Protocol.get_mqtt_req>(true);
                await sendGetCMD<Protocol.get_lora_req>(true);
            }
        }

        /// <summary>
        /// Save Mqtt&Lora 参数
        /// </summary>
        private async void btn_SetLoraParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;
            // The port range 0 to 65535 is enforced only when MQTT is enabled, so a disabled MQTT
            // setting can be saved with any port.
            if (VMset.devMQTT.mqtt_enable == 1)
            {
                if (VMset.devMQTT.server_port > 65535 || VMset.devMQTT.server_port < 0)
                {
                    MessageBox.Show(InnerStrings.InnerStringPortOutRange);
                    return;
                }
            }
            // The local LoRa address and every slave address must lie between 0 and 255.
            if(VMset.devLora.addr <0 || VMset.devLora.addr >255 || VMset.devLora.addrItem.Any(a=>a.addr < 0 || a.addr > 255))
            {
                MessageBox.Show(InnerStrings.InnerStringLoraAddrOutOfRange);
                return;
            }
            // Rejects a slave that reuses the local address, or two slaves with the same address.
            // For example, local 3 with slaves [1, 3] fails, and slaves [2, 2] fail through the
            // GroupBy count.
            if (VMset.devLora.addrItem.Any(a => a.addr==VMset.devLora.addr) || 
                VMset.devLora.addrItem.GroupBy(b=>b.addr).Any(c=>c.Count() > 1))
            {
                MessageBox.Show(InnerStrings.InnerStringLoraAddrrepeat);
                return;
            }

            // LoRa is sent before MQTT, with waitDelay(10) after each. Both are then read back so
            // VMget shows what the device now holds.
            await sendSetCMD<Protocol.set_lora_req>(VMset.devLora);
            await waitDelay(10);
            await sendSetCMD<Protocol.set_mqtt_req>(VMset.devMQTT);
            await waitDelay(10);
            await sendGetCMD<Protocol.get_mqtt_req>(true);
            await sendGetCMD<Protocol.get_lora_req>(true);
        }



        #endregion



        #region Copy
        /// <summary>
        /// 复制Mqtt&Lora 参数
        /// </summary>
        private async void btn_CopyLoraParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;
            // The current device values are read first, so the copy below uses fresh VMget data.
            await sendGetCMD<Protocol.get_mqtt_req>(true);
            await sendGetCMD<Protocol.get_lora_req>(true);
            // 复制mqtt
            VMset.devMQTT.mqtt_enable = VMget.devMQTT.mqtt_enable;
            VMset.devMQTT.server_ip = VMget.devMQTT.server_ip;
            VMset.devMQTT.server_port = VMget.devMQTT.server_port;
            VMset.devMQTT.heartbeat_interval = VMget.devMQTT.heartbeat_interval;
            VMset.devMQTT.verification = VMget.devMQTT.verification;
            // A null username or password becomes an empty string in the editable model.
            VMset.devMQTT.username = VMget.devMQTT.username ?? "";
            VMset.devMQTT.password = VMget.devMQTT.password ?? "";
            // Mode and the three topics are reset to defaults instead of being copied from the
            // device.
            VMset.devMQTT.mode = 0;
            VMset.devMQTT.sub_topic = "";
            VMset.devMQTT.pub_topic = "";
            VMset.devMQTT.will_topic = "";
            // 复制lora
            VMset.devLora.function = VMget.devLora.function;
            VMset.devLora.addr= VMget.devLora.addr;
            VMset.devLora.channel = VMget.devLora.channel;
            // The slave list is rebuilt from the device's subset. A null subset leaves the list
            // empty.
            VMset.devLora.addrItem.Clear();
            if (VMget.devLora.subset != null)
            {
                foreach (var item in VMget.devLora.subset)
                {
                    VMset.devLora.addrItem.Add(new Protocol.AddressItem { addr=item });
                }
            }
        }

        #endregion

        #region AddOrRemove 

        /// <summary>
        /// Lora Add Slave
        /// </summary>
        private void btn_addLoraSlave_Click(object sender, RoutedEventArgs e)
        {
            // A null list or one already holding 8 slaves makes the lifted comparison false, so
            // nothing is added.
            if (!(VMset.devLora.addrItem?.Count < 8))
            {
                return;
            }
            else if (VMset.devLora.addrItem.Count == 0)
            {
                // The first slave starts at address 1.
                VMset.devLora.addrItem.Add(new Protocol.AddressItem { addr = 1 });
            }
            else
            {
                // Each new slave gets the last slave's address plus one, stopping at 255. For
                // example, last 5 gives 6, but last 255 gives 255 again, and the duplicate check
                // rejects that on save.
                Protocol.AddressItem lastAddrItem = VMset.devLora.addrItem.LastOrDefault();
                int tmp = lastAddrItem.addr;
                if (tmp < 255)
                {
                    tmp += 1;
                }
                VMset.devLora.addrItem.Add(new Protocol.AddressItem { addr = tmp});
            }
        }

        /// <summary>
        /// Lora Remove Slave
        /// </summary>
        private void btn_LoraRemoveSlave_Click(object sender, RoutedEventArgs e)
        {
            // Each row's remove button has that row's AddressItem as its DataContext. It is
            // removed only if it is still in the list.
            Button btnRemove = sender as Button;
            Protocol.AddressItem item= btnRemove.DataContext as Protocol.AddressItem;
            if (item != null && VMset.devLora.addrItem.Contains(item))
            {
                VMset.devLora.addrItem.Remove(item);
            }
        }
        #endregion

        /// <summary>
        /// 复制以太网和串口参数
        /// </summary>
        private async void btn_CopyEthAndSerialParas_Click(object sender, RoutedEventArgs e)
        {
            if (VMget.scan == null || VMget.scan.localUDP == null)
                return;

            // Ethernet settings for both ports are read with the extra argument 10, and seven
            // fields per port are copied into the editable models.
            await sendGetCMD<Protocol.get_eth_net_req>(true,10);
            for (int i = 0; i < 2; i++)
            {
                VMset.devEthernet[i].net_enable = VMget.ethParas[i].net_enable;
                VMset.devEthernet[i].net_type = VMget.ethParas[i].net_type;
                VMset.devEthernet[i].ipv4 = VMget.ethParas[i].ipv4;
                VMset.devEthernet[i].subnet_mask = VMget.ethParas[i].subnet_mask;
                VMset.devEthernet[i].gateway = VMget.ethParas[i].gateway;
                VMset.devEthernet[i].ipv6 = VMget.ethParas[i].ipv6;
                VMset.devEthernet[i].dhcp_server = VMget.ethParas[i].dhcp_server;
                // DNS is replaced only when the device reports exactly two entries. Any other
                // count leaves the current editable DNS list unchanged.
                if (VMget.ethParas[i].dns.Count == 2)
                {
                    VMset.devEthernet[i].dns.Clear();
                    foreach (var item in VMget.ethParas[i].dns)
                    {
                        VMset.devEthernet[i].dns.Add(item);
                    }
                }
            }

            // Serial settings are read next, and baud rate, data, check and stop bits are copied
            // for both ports.
            await sendGetCMD<Protocol.get_serial_req>(true, 5);
            for (int i = 0; i < 2; i++)
            {
                VMset.devSerial[i].baud_rate = VMget.serialParas[i].baud_rate;
                VMset.devSerial[i].data_bit = VMget.serialParas[i].data_bit;
                VMset.devSerial[i].check_bit = VMget.serialParas[i].check_bit;
                VMset.devSerial[i].stop_bit = VMget.serialParas[i].stop_bit;
            }
        }

    }
}
