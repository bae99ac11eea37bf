/*
 * Editable Ethernet settings for one named interface, with defaults filled in by the constructor.
 * Each setter except name's stores its value and raises a notification under the property name.
 */
namespace 边缘网关lite版配置工具.Protocol.Ver10
{
    public class set_eth_net_req : BasePropertyChange
    {
        int _net_enable;
        int _net_type;
        string _ipv4;
        string _subnet_mask;
        string _gateway;
        System.Collections.ObjectModel.ObservableCollection<string> _dns;
        /// <summary>
        /// The interface name comes from the caller. Every other field gets a fixed default through
        /// its setter, so each default also raises a notification.
        /// </summary>
        public set_eth_net_req(string n)
        {
            name = n;
            net_enable = 1;
            net_type = 0;
            ipv4 = "192.168.2.1";
            subnet_mask = "255.255.255.0";
            gateway = "192.168.2.1";
            dns = new System.Collections.ObjectModel.ObservableCollection<string>();
            // dns starts with two entries, a fixed address and an empty string, so the list holds
            // two slots from the start and the second is blank.
            dns.Add("114.114.114.114");
            dns.Add("");
        }

        /// <summary>
        /// Auto-property with no notification, so changing it later does not tell listeners.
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

                // Replacing the whole collection notifies dns. Edits inside the collection are
                // reported by ObservableCollection's own events instead.
                _dns = value;
                NotifyPropertyChanged("dns");
            }
        }
    }
}
