/*
 * Editable 5G mobile network settings. Each property stores its value in a private field and then
 * announces its own name through the inherited NotifyPropertyChanged, so listeners see every
 * assignment.
 */
namespace 边缘网关lite版配置工具.Protocol.Model5G
{
    public class set_mobile_net_req: BasePropertyChange
    {
        int _net_enable;
        string _apn;
        string _user_name;
        string _password;
        int _lock_sa;
        int _is_ipv6;
        int _ping_enable;
        string _ping_address;
        /// <summary>
        /// These assignments go through the setters, so each of the four raises a notification.
        /// lock_sa, is_ipv6 and ping_enable stay at 0, and ping_address stays null until assigned.
        /// </summary>
        public set_mobile_net_req()
        {
            net_enable = 0;
            apn = "";
            user_name = "";
            password = "";
        }
        public int net_enable
        {
            get { return _net_enable; }
            // There is no equality check, so assigning the current value still notifies. The
            // string passed must match the property name exactly, or listeners keyed on that name
            // miss the change.
            set
            {
                _net_enable = value;
                NotifyPropertyChanged("net_enable");
            }
        }
        public string apn
        {
            get { return _apn; }
            set
            {
                _apn = value;
                NotifyPropertyChanged("apn");
            }
        }
        public string user_name
        {
            get { return _user_name; }
            set
            {
                _user_name = value;
                NotifyPropertyChanged("user_name");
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
        public int lock_sa
        {
            get { return _lock_sa; }
            set
            {
                _lock_sa = value;
                NotifyPropertyChanged("lock_sa");
            }
        }
        public int is_ipv6
        {
            get { return _is_ipv6; }
            set
            {
                _is_ipv6 = value;
                NotifyPropertyChanged("is_ipv6");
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
        public string ping_address
        {
            get { return _ping_address; }
            set
            {
                _ping_address = value;
                NotifyPropertyChanged("ping_address");
            }
        }
    }
}
