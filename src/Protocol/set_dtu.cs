/*
 * Covers dtu settings, Ethernet status and their requests. set_dtu_req and get_dtu_rep share the
 * same eight settings plus a collection of DestinationItem, each behind a notifying setter.
 * set_dtu_req fills defaults in its constructor, while get_dtu_rep adds remoteList, a text view of
 * its destinations. get_eth_net_rep rewrites known interface names into labels as they are set and
 * exposes its DNS list joined into one string. The computed properties have no storage and are
 * refreshed only by the setter that replaces their source collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace 边缘网关lite版配置工具.Protocol
{
    /// <summary>
    /// Outgoing dtu settings; the name comes from the constructor argument, and every setter
    /// notifies with its own property name.
    /// </summary>
    public class set_dtu_req : BasePropertyChange
    {
        private string _name;
        private int _enable;
        private int _dtu_protocol;
        private int _transmit_protocol;
        private int _alive_interval;
        private int _alive_retry;
        private int _alive_type;
        private string _alive_data;
        private ObservableCollection<DestinationItem> _destination;

        /// <summary>
        /// Seeds alive_interval with 60, alive_retry with 5, alive_data with a fixed text and
        /// destination with an empty collection, so callers can add destinations without a null
        /// check. enable, dtu_protocol, transmit_protocol and alive_type stay at 0.
        /// </summary>
        public set_dtu_req(string n)
        {
            name = n;
            alive_interval = 60;            
            alive_retry = 5;
            alive_data = "aaa";
            destination = new ObservableCollection<DestinationItem>();
        }
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("name");
            }
        }
        public int enable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;
                NotifyPropertyChanged("enable");
            }
        }

        public int dtu_protocol
        {
            get
            {
                return _dtu_protocol;
            }
            set
            {
                _dtu_protocol = value;
                NotifyPropertyChanged("dtu_protocol");
            }
        }

        public int transmit_protocol
        {
            get
            {
                return _transmit_protocol;
            }
            set
            {
                _transmit_protocol = value;
                NotifyPropertyChanged("transmit_protocol");
            }
        }

        public int alive_interval
        {
            get
            {
                return _alive_interval;
            }
            set
            {
                _alive_interval = value;
                NotifyPropertyChanged("alive_interval");
            }
        }

        public int alive_retry
        {
            get
            {
                return _alive_retry;
            }
            set
            {
                _alive_retry = value;
                NotifyPropertyChanged("alive_retry");
            }
        }

        public int alive_type
        {
            get
            {
                return _alive_type;
            }
            set
            {
                _alive_type = value;
                NotifyPropertyChanged("alive_type");
            }
        }

        public string alive_data
        {
            get
            {
                return _alive_data;
            }
            set
            {
                _alive_data = value;
                NotifyPropertyChanged("alive_data");
            }
        }

        /// <summary>
        /// Replacing the collection raises destination; unlike get_dtu_rep, this class has no text
        /// view to refresh.
        /// </summary>
        public ObservableCollection<DestinationItem> destination
        {
            get
            {
                return _destination;
            }
            set
            {
                _destination = value;
                NotifyPropertyChanged("destination");
            }
        }
    }
    /// <summary>
    /// Snapshot of one network interface. Every field notifies under its own name except dns, whose
    /// setter raises DNSaddress instead.
    /// </summary>
    public class get_eth_net_rep : BasePropertyChange
    {
        private string _name;
        private string _interface;
        private int _net_state;
        private int _net_enable;
        private int _net_type;
        private string _ipv4;
        private string _subnet_mask;
        private string _gateway;
        private List<string> _dns;
        private string _mac;
        private string _ipv6;
        private int _dhcp_server;

        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                // Maps eth1 to LAN/WAN and eth0 to LAN and stores only the label, so reading name
                // after setting eth0 yields LAN. Any other value, including null, is kept as
                // given.
                if (value == "eth1")
                    _name = "LAN/WAN";
                else if (value == "eth0")
                    _name = "LAN";
                else
                    _name = value;
                NotifyPropertyChanged("name");
            }
        }
        public string @interface
        {
            get
            {
                return _interface;
            }
            set
            {
                _interface = value;
                NotifyPropertyChanged("interface");
            }
        }

        public int net_state
        {
            get
            {
                return _net_state;
            }
            set
            {
                _net_state = value;
                NotifyPropertyChanged("net_state");
            }
        }

        public int net_enable
        {
            get
            {
                return _net_enable;
            }
            set
            {
                _net_enable = value;
                NotifyPropertyChanged("net_enable");
            }
        }

        public int net_type
        {
            get
            {
                return _net_type;
            }
            set
            {
                _net_type = value;
                NotifyPropertyChanged("net_type");
            }
        }

        public string ipv4
        {
            get
            {
                return _ipv4;
            }
            set
            {
                _ipv4 = value;
                NotifyPropertyChanged("ipv4");
            }
        }

        public string subnet_mask
        {
            get
            {
                return _subnet_mask;
            }
            set
            {
                _subnet_mask = value;
                NotifyPropertyChanged("subnet_mask");
            }
        }

        public string gateway
        {
            get
            {
                return _gateway;
            }
            set
            {
                _gateway = value;
                NotifyPropertyChanged("gateway");
            }
        }

        public List<string> dns
        {
            get
            {
                return _dns;
            }
            set
            {
                _dns = value;
                // Announces DNSaddress, the joined view, and not dns. Changing items inside the
                // existing list raises nothing here.
                NotifyPropertyChanged("DNSaddress");
            }
        }
        /// <summary>
        /// Joins the addresses with a slash; for example, a list of d1 and d2 gives d1/d2. A null
        /// list gives an empty string, and so does an empty list.
        /// </summary>
        public string DNSaddress
        {
            get
            {
                if (_dns == null) return "";
                // string.Join writes null entries as empty, so a null item leaves two adjacent
                // slashes.
                return string.Join("/", _dns);
            }
        }

        public string mac
        {
            get
            {
                return _mac;
            }
            set
            {
                _mac = value;
                NotifyPropertyChanged("mac");
            }
        }

        public string ipv6
        {
            get
            {
                return _ipv6;
            }
            set
            {
                _ipv6 = value;
                NotifyPropertyChanged("ipv6");
            }
        }

        public int dhcp_server
        {
            get
            {
                return _dhcp_server;
            }
            set
            {
                _dhcp_server = value;
                NotifyPropertyChanged("dhcp_server");
            }
        }
    }
    /// <summary>
    /// Holds two strings and raises no notifications.
    /// </summary>
    public class get_dtu_req
    {
        public string dtu1 { get; set; }
        public string dtu2 { get; set; }
    }
    /// <summary>
    /// The reply counterpart of set_dtu_req, with the same eight settings but no constructor
    /// defaults. Unsent fields stay 0 or null, so destination may be null until it is assigned.
    /// </summary>
    public class get_dtu_rep : BasePropertyChange
    {
        private string _name;
        private int _enable;
        private int _dtu_protocol;
        private int _transmit_protocol;
        private int _alive_interval;
        private int _alive_retry;
        private int _alive_type;
        private string _alive_data;
        private ObservableCollection<DestinationItem> _destination;

        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("name");
            }
        }
        public int enable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = value;
                NotifyPropertyChanged("enable");
            }
        }

        public int dtu_protocol
        {
            get
            {
                return _dtu_protocol;
            }
            set
            {
                _dtu_protocol = value;
                NotifyPropertyChanged("dtu_protocol");
            }
        }

        public int transmit_protocol
        {
            get
            {
                return _transmit_protocol;
            }
            set
            {
                _transmit_protocol = value;
                NotifyPropertyChanged("transmit_protocol");
            }
        }

        public int alive_interval
        {
            get
            {
                return _alive_interval;
            }
            set
            {
                _alive_interval = value;
                NotifyPropertyChanged("alive_interval");
            }
        }

        public int alive_retry
        {
            get
            {
                return _alive_retry;
            }
            set
            {
                _alive_retry = value;
                NotifyPropertyChanged("alive_retry");
            }
        }

        public int alive_type
        {
            get
            {
                return _alive_type;
            }
            set
            {
                _alive_type = value;
                NotifyPropertyChanged("alive_type");
            }
        }

        public string alive_data
        {
            get
            {
                return _alive_data;
            }
            set
            {
                _alive_data = value;
                NotifyPropertyChanged("alive_data");
            }
        }

        public ObservableCollection<DestinationItem> destination
        {
            get
            {
                return _destination;
            }
            set
            {
                _destination = value;
                // Raises only remoteList, the text built from this collection. Adding or removing
                // items in the existing collection does not refresh it from this class.
                NotifyPropertyChanged("remoteList");
            }
        }
        /// <summary>
        /// Joins each DestinationItem's ToString with CRLF, one destination per line; two items
        /// give address1:port1 and address2:port2 on separate lines. A null collection gives an
        /// empty string. An item with no address contributes null, which string.Join writes as an
        /// empty line.
        /// </summary>
        public string remoteList
        {
            get
            {
                if (_destination == null) return "";
                return string.Join("\r\n", destination);
            }
        }
    }
    /// <summary>
    /// One remote endpoint; remote_address starts as an empty string and remote_port as 0.
    /// </summary>
    public class DestinationItem :BasePropertyChange
    {
        public string remote_address {
            get
            {
                return _remote_address;
            }
            set
            {
                _remote_address = value;
                NotifyPropertyChanged("remote_address");
            }
        }

        private string _remote_address = "";

        private int _remote_port;
        public int remote_port
        {
            get
            {
                return _remote_port;
            }
            set
            {
                _remote_port = value;
                NotifyPropertyChanged("remote_port");
            }
        }

        public override string ToString()
        {
            // Returns null instead of a bare port when the address is null or empty, so an unset
            // row shows nothing. Otherwise it returns address, colon, port; for example, address h
            // with port 502 gives h:502.
            if (string.IsNullOrEmpty(remote_address)) return null;
            return remote_address + ":" + remote_port.ToString();
        }
    }
}
