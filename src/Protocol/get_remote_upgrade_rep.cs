/*
 * Bindable remote-upgrade settings: an enable flag, a server address and a port, each setter
 * storing its value and raising a notification under its property name. With no constructor, the
 * flag and port start at 0 and the address at null.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class get_remote_upgrade_rep : BasePropertyChange
    {
        int _upgrade_enable;
        string _server_ip;
        int _server_port;

        public int upgrade_enable
        {
            get { return _upgrade_enable; }

            set
            {
                _upgrade_enable = value;
                NotifyPropertyChanged("upgrade_enable");
            }
        }
        public string server_ip
        {
            get { return _server_ip; }
            set
            {
                _server_ip = value;
                NotifyPropertyChanged("server_ip");
            }
        }
        public int server_port
        {
            get { return _server_port; }
            set
            {
                _server_port = value;
                NotifyPropertyChanged("server_port");
            }
        }
    }
}
