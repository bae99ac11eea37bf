/*
 * Bindable WiFi status and settings. Each setter stores its field and raises a notification. Two
 * read-only values are derived: DNSaddress joins the dns list, and wifiRssi scales csq. The
 * setters for dns and csq announce those derived names so displays refresh.
 */
using System.Collections.Generic;
using System.Linq;

namespace 边缘网关lite版配置工具.Protocol
{
    public class get_wifi_net_rep: BasePropertyChange
    {
        int _net_enable;
        int _net_type;
        string _ssid;
        int _verification_method;
        string _password;
        string _ipv4;
        List<string> _dns;
        string _mac;
        int _ap_connect_num;
        int _sta_connect_sta;
        /// <summary>
        /// No range check on csq, so values above 100 give a wifiRssi above 1.
        /// </summary>
        int _csq;
        public int net_enable
        {
            get { return _net_enable; }
            set
            {
                _net_enable = value;
                NotifyPropertyChanged("net_enable");
            }
        }
        public int net_type
        {
            get { return _net_type; }
            set
            {
                _net_type = value;
                NotifyPropertyChanged("net_type");
            }
        }
        public string ssid
        {
            get { return _ssid; }
            set
            {
                _ssid = value;
                NotifyPropertyChanged("ssid");
            }
        }
        public int verification_method
        {
            get { return _verification_method; }
            set
            {
                _verification_method = value;
                NotifyPropertyChanged("verification_method");
            }
        }
        public string password
        {
            get { return _password; }
            set
            {
                _password = value;
                NotifyPropertyChanged("password");
            }
        }
        public string ipv4
        {
            get { return  _ipv4; }
            set
            {
                _ipv4 = value;
                NotifyPropertyChanged("ipv4");
            }
        }
        public List<string> dns
        {
            get { return _dns; }
            set
            {
                _dns = value;
                // Only DNSaddress is announced, not dns. Items added later through the list
                // reference raise nothing, since List<string> has no change events.
                NotifyPropertyChanged("DNSaddress");
            }
        }
        public string DNSaddress
        {
            get
            {
                // A null list gives an empty string. Otherwise entries are joined with "/": ["a",
                // "b"] gives "a/b", and an empty last entry leaves a trailing slash.
                if (_dns == null)
                    return "";
                return string.Join("/", _dns);
            }
        }
        public string mac
        {
            get { return _mac; }
            set
            {
                _mac = value;
                NotifyPropertyChanged("mac");
            }
        }
        public int ap_connect_num
        {
            get { return _ap_connect_num; }
            set
            {
                _ap_connect_num = value;
                NotifyPropertyChanged("ap_connect_num");
            }
        }

        public int sta_connect_sta
        {
            get
            {
                return _sta_connect_sta;
            }
            set
            {
                _sta_connect_sta = value;
                NotifyPropertyChanged("sta_connect_sta");
            }
        }

        public int csq
        {
            get { return _csq; }
            set
            {
                _csq = value;
                // csq is shown itself and feeds wifiRssi, so both names are announced.
                NotifyPropertyChanged("csq");
                NotifyPropertyChanged("wifiRssi");
            }
        }
        public double wifiRssi
        {
            // Divides the integer csq by 100 as a double: 65 gives 0.65, 0 gives 0.
            get { return csq / 100d; }
        }

    }
}
