/*
 * Editable remote-upgrade settings. The constructor presets enable flag 1, a fixed server address
 * and a fixed port through the setters. Each setter stores its field and raises a notification
 * under the property name.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_remote_upgrade_req : BasePropertyChange
    {
        int _upgrade_enable;
        string _server_ip;
        int _server_port;

        public set_remote_upgrade_req()
        {
            upgrade_enable = 1;
            server_ip = "203.0.113.10";
            // The port is not range-checked here or in the setter.
            server_port = 9529;
        }

        public int upgrade_enable { get { return _upgrade_enable; }
            
            set {
                _upgrade_enable = value;
                NotifyPropertyChanged("upgrade_enable");
            }
                 }
        public string server_ip { 
            get { return _server_ip; }
            set {
                _server_ip = value;
                NotifyPropertyChanged("server_ip");
            }
                }
        public int server_port {
            get { return _server_port; }
            set {
                _server_port = value;
                NotifyPropertyChanged("server_port");
            }
        }
    }
}
