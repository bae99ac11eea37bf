/*
 * Shapes for openvpn settings: set_openvpn_req sends only enable, get_openvpn_rep reads back
 * enable and ip with notifying setters, and get_openvpn_req is a plain holder of the same two
 * fields without notifications.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_openvpn_req : BasePropertyChange
    {
        private int _enable;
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
    }
    public class get_openvpn_rep : BasePropertyChange
    {
        private int _enable;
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
        /// <summary>
        /// ip has no counterpart in set_openvpn_req, so that request never carries it.
        /// </summary>
        private string _ip;
        public string ip
        {
            get
            {
                return _ip;
            }
            set
            {
                _ip = value;
                NotifyPropertyChanged("ip");
            }
        }
    }
    public class get_openvpn_req
    {
        public int enable { get; set; }
        public string ip { get; set; }
    }
}
