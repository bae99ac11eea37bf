/*
 * Editable WiFi settings whose defaults are applied through the setters. Each setter stores its
 * field and raises a notification under the property name.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_wifi_net_req: BasePropertyChange
    {
        int _net_enable;
        int _net_type;
        string _ssid;
        int _verification_method;
        string _password;
        string _ipv4;
        /// <summary>
        /// Unlike the List&lt;string&gt; in get_wifi_net_rep, this collection raises its own events
        /// when entries are added or removed.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<string> _dns;

        /// <summary>
        /// Defaults: net_enable, net_type and verification_method 0, a fixed SSID, an empty
        /// password, a fixed ipv4 address, and an empty dns list rather than null.
        /// </summary>
        public set_wifi_net_req()
        {
            net_enable = 0;
            net_type = 0;
            ssid = "VELVORO";
            verification_method = 0;
            password = "";
            ipv4 = "192.168.5.1";
            dns = new System.Collections.ObjectModel.ObservableCollection<string>();

        }
        /// <summary>
        /// No equality check, so reassigning 0 still notifies.
        /// </summary>
        public int net_enable { get { return _net_enable; }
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
        public string ssid {
            get { return _ssid; }
            set
            {
                _ssid = value;
                NotifyPropertyChanged("ssid");
            }
        }
        public int verification_method {
            get { return _verification_method; }
            set
            {
                _verification_method = value;
                NotifyPropertyChanged("verification_method");
            }
        }
        public string password {
            get { return _password; }
            set
            {
                _password = value;
                NotifyPropertyChanged("password");
            }
        }
        public string ipv4
        {
            get { return _ipv4; }
            set
            {
                _ipv4 = value;
                NotifyPropertyChanged("ipv4");
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<string> dns
        {
            get { return _dns; }
            set
            {
                // Replacing the collection notifies dns. Changes to its items come through
                // ObservableCollection's own events.
                _dns = value;
                NotifyPropertyChanged("dns");
            }
        }
    }
}
