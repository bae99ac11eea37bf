/*
 * Holds the bindable state behind the configuration UI. VMmain carries UI status values, and each
 * of its setters raises a property-change notification. VMsetParas collects one request object
 * (the _req types) per device setting, seeded with two Ethernet ports, two serial ports and two
 * DTU channels. VMgetParas holds the matching reply objects (the _rep types) and pre-sizes its
 * port lists to the same two entries each.
 */
using System;
using System.Collections.ObjectModel;
using 边缘网关lite版配置工具.Protocol;

namespace 边缘网关lite版配置工具.VM
{
    /// <summary>
    /// Every setter stores the value and calls NotifyPropertyChanged even when the value is
    /// unchanged; the string passed must match the property name exactly, including the spelling
    /// pingNetResault, or bound controls won't refresh.
    /// </summary>
    public class VMmain : BasePropertyChange
    {
        private string _log;
        public string log
        {
            get { return this._log; }
            set
            {
                this._log = value;
                this.NotifyPropertyChanged("log");
            }
        }
        private string _updateState;
        public string updateState
        {
            get { return this._updateState; }
            set
            {
                this._updateState = value;
                this.NotifyPropertyChanged("updateState");
            }
        }
        private Int32 _upSpeed;
        public Int32 upSpeed
        {
            get { return this._upSpeed; }
            set
            {
                this._upSpeed = value;
                this.NotifyPropertyChanged("upSpeed");
            }
        }
        private Int32 _page;
        public Int32 page
        {
            get { return this._page; }
            set
            {
                this._page = value;
                this.NotifyPropertyChanged("page");
            }
        }
        private bool _canSelect;
        public bool canSelect
        {
            get { return this._canSelect; }
            set
            {
                this._canSelect = value;
                this.NotifyPropertyChanged("canSelect");
            }
        }
        private string _pingNetResault;
        public string pingNetResault
        {
            get { return this._pingNetResault; }
            set
            {
                this._pingNetResault = value;
                this.NotifyPropertyChanged("pingNetResault");
            }
        }
        private bool _autoCheckUpdate;
        public bool autoCheckUpdate
        {
            get {
                return this._autoCheckUpdate;
            }
            set {
                this._autoCheckUpdate = value;
                this.NotifyPropertyChanged("autoCheckUpdate");
            }
        }

    }
    /// <summary>
    /// Has no change notification of its own, so replacing one of these objects after binding won't
    /// update the UI; the ObservableCollection members notify only on adds and removes.
    /// </summary>
    public class VMsetParas
    {

        /// <summary>
        /// deviceName, devTime, localUp, pingNet and devOpenVPNCertificate are public fields rather
        /// than properties, so WPF binding paths cannot reach them; the other members are
        /// auto-properties.
        /// </summary>
        public set_sys_info_req deviceName = new set_sys_info_req();
        public set_dev_time_req devTime = new set_dev_time_req();
        public ObservableCollection<set_eth_net_req> devEthernet { get; set; } = new ObservableCollection<set_eth_net_req>();
        public set_mobile_net_req devGPRS { get; set; } = new set_mobile_net_req();
        public set_wifi_net_req devWifi { get; set; } = new set_wifi_net_req();
        public set_mqtt_req devMQTT { get; set; } = new set_mqtt_req();
        public set_route_req devRoute { get; set; } = new set_route_req();
        public set_portmap_req devPortMap { get; set; } = new set_portmap_req();
        public set_openvpn_req devOpenVPN { get; set; } = new set_openvpn_req();
        public ObservableCollection<set_modbus_req> devModbus { get; set; } = new ObservableCollection<set_modbus_req>();
        public set_modbus_parm_req devModbusRemote { get; set; } = new set_modbus_parm_req();
        public ObservableCollection<set_serial_req> devSerial { get; set; } = new ObservableCollection<set_serial_req>();
        public ObservableCollection<set_dtu_req> devDtu { get; set; } = new ObservableCollection<set_dtu_req>();
        public set_remote_upgrade_req devRemoteUp { get; set; } = new set_remote_upgrade_req();

        public set_cnc_req devCNC { get; set; } = new set_cnc_req();

        public set_onenet_req devOnenet { get; set; } = new set_onenet_req();
        public set_agent_req devIotHub { get; set; } = new set_agent_req();

        public set_opcua_req devOpcua { get; set; } = new set_opcua_req();
        public set_net_switch_req devNetSwitch { get; set; } = new set_net_switch_req();
        public local_upgrade_req localUp = new local_upgrade_req();
        public ping_net_req pingNet = new ping_net_req();
        public set_lora_req devLora { get; set; } = new set_lora_req();

        public import_openvpn_req devOpenVPNCertificate = new import_openvpn_req();
        /// <summary>
        /// Positions follow the add order, so index 0 is eth0, rs232 and dtu1, and index 1 is eth1,
        /// rs485 and dtu2.
        /// </summary>
        public VMsetParas()
        {
            devEthernet.Add(new set_eth_net_req("eth0"));
            devEthernet.Add(new set_eth_net_req("eth1"));
            devSerial.Add(new set_serial_req("rs232"));
            devSerial.Add(new set_serial_req("rs485"));
            // Baud rates are stored as strings: 9600 for rs232 and 115200 for rs485.
            devSerial[0].baud_rate = "9600";
            devSerial[1].baud_rate = "115200";
            devDtu.Add(new set_dtu_req("dtu1"));
            devDtu.Add(new set_dtu_req("dtu2"));
            // eth1 gets two DNS slots with the second left blank; eth0's dns list is not touched
            // here.
            devEthernet[1].dns.Add("114.114.114.114");
            devEthernet[1].dns.Add("");
            // The two ports start with different net_type values: 0 for eth0 and 1 for eth1.
            devEthernet[0].net_type = 0;
            devEthernet[1].net_type = 1;

        }
    }
    /// <summary>
    /// Holds the values read back from the device, all as fields. ethParas, serialParas and dtuParas
    /// start with two blank entries, matching the two ports seeded in VMsetParas. spiderParas and
    /// devModbus start empty.
    /// </summary>
    public class VMgetParas
    {
        public scan_dev_rep scan = new scan_dev_rep();
        public get_sys_state_rep state = new get_sys_state_rep();
        public get_dev_time_rep devTime = new get_dev_time_rep();
        public ObservableCollection<get_eth_net_rep> ethParas;
        public get_addrlanalloc_rep devLanalloc = new get_addrlanalloc_rep();
        public get_portmap_rep devPortMap = new get_portmap_rep();
        public get_mobile_net_rep devMobile = new get_mobile_net_rep();
        public get_gps_rep devGPS = new get_gps_rep();
        public get_mqtt_rep devMQTT = new get_mqtt_rep();
        public ObservableCollection<get_spider_rep> spiderParas;
        public ObservableCollection<get_serial_rep> serialParas;
        public ObservableCollection<get_dtu_rep> dtuParas;
        public get_wifi_net_rep devWifi = new get_wifi_net_rep();
        public get_remote_upgrade_rep devRemoteUp = new get_remote_upgrade_rep();
        public get_route_rep devRoute = new get_route_rep();
        /// <summary>
        /// Initialized inline, unlike the other collections, which the constructor creates.
        /// </summary>
        public ObservableCollection<get_modbus_rep> devModbus = new ObservableCollection<get_modbus_rep>();
        public get_openvpn_rep devOpenVPN = new get_openvpn_rep();
        public get_modbus_parm_rep devModbusRemote = new get_modbus_parm_rep();
        public get_cnc_rep devCNC = new get_cnc_rep();
        public get_onenet_rep devOnenet = new get_onenet_rep();
        public get_agent_rep devIotHub = new get_agent_rep();
        public get_opcua_rep devOpcua = new get_opcua_rep();
        public get_net_switch_rep devNetSwitch = new get_net_switch_rep();
        public get_lora_rep devLora = new get_lora_rep();
        /// <summary>
        /// The two placeholders in each port list let code write into ethParas[1], serialParas[1]
        /// or dtuParas[1] before any entries are added.
        /// </summary>
        public VMgetParas()
        {
            ethParas = new ObservableCollection<get_eth_net_rep>();
            ethParas.Add(new get_eth_net_rep());
            ethParas.Add(new get_eth_net_rep());
            spiderParas = new ObservableCollection<get_spider_rep>();
            serialParas = new ObservableCollection<get_serial_rep>();
            serialParas.Add(new get_serial_rep());
            serialParas.Add(new get_serial_rep());
            dtuParas = new ObservableCollection<get_dtu_rep>();
            dtuParas.Add(new get_dtu_rep());
            dtuParas.Add(new get_dtu_rep());
        }
    }
    
}
