/*
 * Editable Ethernet settings for one named interface, with IPv6 and DHCP-server fields included.
 * Each setter except name's stores its field and raises a notification under the property name.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_eth_net_req: BasePropertyChange
    {
        int _net_enable;
        int _net_type;
        string _ipv4;
        string _subnet_mask;
        string _gateway;
        System.Collections.ObjectModel.ObservableCollection<string> _dns;
        string _ipv6;
        int _dhcp_server;
        /// <summary>
        /// The caller supplies the interface name. Other fields get fixed defaults through the
        /// setters: enabled, net_type 0, a fixed address, mask and gateway, an empty dns list,
        /// empty ipv6 and dhcp_server 1.
        /// </summary>
        public set_eth_net_req(string n)
        {
            name = n;
            net_enable = 1;
            net_type = 0;
            ipv4 = "192.168.2.1";
            subnet_mask = "255.255.255.0";
            gateway = "192.168.2.1";
            // dns starts as an empty list, not null, so entries can be added to it without a null
            // check.
            dns = new System.Collections.ObjectModel.ObservableCollection<string>();
            ipv6 = "";
            dhcp_server = 1;
        }

        /// <summary>
        /// Plain auto-property, so reassigning it raises no notification.
        /// </summary>
        public string name { get; set; }

        public int net_enable {
            get { return _net_enable; }
            set
            {
                _net_enable = value;
                NotifyPropertyChanged("net_enable");
            }
        }
        public int net_type {
            get { return _net_type; }
            set
            {
                _net_type = value;
                NotifyPropertyChanged("net_type");
            }
        }
        public string ipv4 {
            get { return _ipv4; }
            set
            {
                _ipv4 = value;
                NotifyPropertyChanged("ipv4");
            }
        }
        public string subnet_mask {
            get { return _subnet_mask; }
            set
            {
                _subnet_mask = value;
                NotifyPropertyChanged("subnet_mask");
            }
        }
        public string gateway {
            get { return _gateway; }
            set
            {
                _gateway = value;
                NotifyPropertyChanged("gateway");
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<string> dns {
            get { return _dns; }
            set
            {
                
                // Replacing the collection notifies dns. Edits inside it are reported by
                // ObservableCollection's own events.
                _dns = value;
                NotifyPropertyChanged("dns");
            }
        }
        public string ipv6 {
            get { return _ipv6; }
            set
            {
                _ipv6 = value;
                NotifyPropertyChanged("ipv6");
            }
        }
        /// <summary>
        /// Integer flag stored as given; no check limits it to 0 or 1.
        /// </summary>
        public int dhcp_server {
            get { return _dhcp_server; }
            set
            {
                _dhcp_server = value;
                NotifyPropertyChanged("dhcp_server");
            }
        }
    }
}
