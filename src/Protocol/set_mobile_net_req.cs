/*
 * Editable mobile network settings: an enable flag, APN credentials and ping options. Each setter
 * stores its field and raises a notification under the property name.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_mobile_net_req: BasePropertyChange
    {
        int _net_enable;
        string _apn;
        string _user_name;
        string _password;
        int _ping_enable;
        string _ping_address;
        /// <summary>
        /// Sets four fields through their setters, so each raises a notification. ping_enable stays
        /// 0 and ping_address stays null until assigned.
        /// </summary>
        public set_mobile_net_req()
        {
            net_enable = 0;
            apn = "";
            user_name = "";
            password = "";
        }
        public int net_enable {
            get { return _net_enable; }
            set
            {
                _net_enable = value;
                NotifyPropertyChanged("net_enable");
            }
        }
        public string apn {
            get { return _apn; }
            set
            {
                _apn = value;
                NotifyPropertyChanged("apn");
            }
        }
        public string user_name {
            get { return _user_name; }
            set
            {
                _user_name = value;
                NotifyPropertyChanged("user_name");
            }
        }
        public string password {
            get { return _password; }
            set
            {
                // No equality check, so assigning the same value notifies again. The notified name
                // must match the property name exactly for listeners to pick it up.
                _password = value;
                NotifyPropertyChanged("password");
            }
        }
        public int ping_enable
        {
            get { return _ping_enable; }
            set
            {
                _ping_enable = value;
                NotifyPropertyChanged("ping_enable");
            }
        }
        public string ping_address {
            get { return _ping_address; }
            set
            {
                _ping_address = value;
                NotifyPropertyChanged("ping_address");
            }
        }
    }
}
