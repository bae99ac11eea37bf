/*
 * Models port mapping settings: an enable flag, a type, a list of PortmapItem rules and one
 * DMZItem. set_portmap_req starts enabled, with an empty rule list and a DMZItem whose four
 * addresses are empty strings. get_portmap_rep has no defaults and adds mapList, an aligned text
 * listing of its rules built with LINQ. get_portmap_req holds a single PortmapItem and holds dmz
 * as a string, a different shape from the other two classes.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace 边缘网关lite版配置工具.Protocol
{
    public class set_portmap_req : BasePropertyChange
    {
        private int _enable;
        private ObservableCollection<PortmapItem> _portmap;
        private int _type;
        private DMZItem _dmz;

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

        public ObservableCollection<PortmapItem> portmap
        {
            get
            {
                return _portmap;
            }
            set
            {
                _portmap = value;
                NotifyPropertyChanged("portmap");
            }
        }

        public int type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                NotifyPropertyChanged("type");
            }
        }

        public DMZItem dmz
        {
            get
            {
                return _dmz;
            }
            set
            {
                _dmz = value;
                NotifyPropertyChanged("dmz");
            }
        }

        /// <summary>
        /// enable starts at 1 and type at 0. The DMZ strings start empty rather than null, so
        /// reading them returns text until they are changed.
        /// </summary>
        public set_portmap_req()
        {
            enable = 1;
            portmap = new ObservableCollection<PortmapItem>();
            dmz = new DMZItem()
            {
                local_ipv4 = "",
                inner_ipv4 = "",
                local_ipv6 = "",
                inner_ipv6 = ""
            };
        }
    }
    public class get_portmap_rep : BasePropertyChange
    {
        private int _enable;
        private ObservableCollection<PortmapItem> _portmap;
        private int _type;
        private DMZItem _dmz;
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

        public ObservableCollection<PortmapItem> portmap
        {
            get
            {
                return _portmap;
            }
            set
            {
                _portmap = value;
                // Raises only mapList, the text built from the rules. Adding to or editing the
                // existing collection does not refresh it from this class.
                NotifyPropertyChanged("mapList");
            }
        }

        public string mapList
        {
            get
            {
                // Returns an empty string for a null or empty list. This also keeps Max from
                // running on an empty sequence, where it would throw.
                if (portmap == null || portmap.Count == 0) return "";
                // Width of the longest local part (local_ip plus colon plus port) across all
                // rules.
                int len = portmap.Select(a => a.getLenth()).Max();
                // Pads each local part with spaces to that width before a tab-arrow-tab separator,
                // one rule per CRLF line. Example: local parts of 12 and 14 characters give len
                // 14, so the first gets 2 spaces and the second none, and the arrows line up when
                // both fall in the same tab stop.
                return string.Join("\r\n",portmap.Select(a => a.local_ip+":"+a.local_port.ToString()+"".PadLeft(len - a.getLenth(),' ') + "\t->\t" + a.inner_ip + ":" + a.inner_port.ToString()));
            }
        }

        public int type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                NotifyPropertyChanged("type");
            }
        }

        public DMZItem dmz
        {
            get
            {
                return _dmz;
            }
            set
            {
                _dmz = value;
                NotifyPropertyChanged("dmz");
            }
        }
    }
    public class PortmapItem : BasePropertyChange
    {
        private string _local_ip;
        private int _local_port;
        private string _inner_ip;
        private int _inner_port;

        public string local_ip
        {
            get
            {
                return _local_ip;
            }
            set
            {
                _local_ip = value;
                NotifyPropertyChanged("local_ip");
            }
        }

        public int local_port
        {
            get
            {
                return _local_port;
            }
            set
            {
                _local_port = value;
                NotifyPropertyChanged("local_port");
            }
        }

        public string inner_ip
        {
            get
            {
                return _inner_ip;
            }
            set
            {
                _inner_ip = value;
                NotifyPropertyChanged("inner_ip");
            }
        }

        public int inner_port
        {
            get
            {
                return _inner_port;
            }
            set
            {
                _inner_port = value;
                NotifyPropertyChanged("inner_port");
            }
        }

        /// <summary>
        /// Counts the characters of local_ip, colon and port. A null local_ip concatenates as
        /// empty, so a null ip with port 80 counts 3.
        /// </summary>
        public int getLenth()
        {
            return (local_ip + ":" + local_port.ToString()).Length;
        }
    }
    /// <summary>
    /// Four address strings for the DMZ rule, local and inner for IPv4 and IPv6; every setter
    /// notifies under its own name.
    /// </summary>
    public class DMZItem :BasePropertyChange
    {
        private string _local_ipv4;
        private string _inner_ipv4;
        private string _local_ipv6;
        private string _inner_ipv6;
        
        public string local_ipv4
        {
            get
            {
                return _local_ipv4;
            }
            set
            {
                _local_ipv4 = value;
                NotifyPropertyChanged("local_ipv4");
            }
        }

        
        public string inner_ipv4
        {
            get
            {
                return _inner_ipv4;
            }
            set
            {
                _inner_ipv4 = value;
                NotifyPropertyChanged("inner_ipv4");
            }
        }

        
        public string local_ipv6
        {
            get
            {
                return _local_ipv6;
            }
            set
            {
                _local_ipv6 = value;
                NotifyPropertyChanged("local_ipv6");
            }
        }

        
        public string inner_ipv6
        {
            get
            {
                return _inner_ipv6;
            }
            set
            {
                _inner_ipv6 = value;
                NotifyPropertyChanged("inner_ipv6");
            }
        }
    }

    /// <summary>
    /// A plain holder without notifications. portmap here is one PortmapItem and dmz is a string,
    /// so values cannot be copied into the other classes by name without conversion.
    /// </summary>
    public class get_portmap_req
    {
        public int enable { get; set; }
        public PortmapItem portmap { get; set; }
        public int type { get; set; }
        public string dmz { get; set; }
    }
}
