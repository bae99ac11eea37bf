/*
 * Editable import request whose four fields call NotifyPropertyChanged with their own names when
 * set.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    /// <summary>
    /// 导入openvpn哦
    /// </summary>
    public class import_openvpn_req : BasePropertyChange
    {
        private string _server_ip;
        private int _server_port;
        private string _file_path;
        private string _zip;

        /// <summary>
        /// By default, zip is an empty string, file_path is "/" and server_port is 17564. server_ip
        /// is left null until assigned.
        /// </summary>
        public import_openvpn_req()
        {
            zip = "";
            file_path = @"/";
            server_port = 17564;
        }
        public string server_ip
        {
            get
            {
                return _server_ip;
            }
            set
            {
                _server_ip = value;
                NotifyPropertyChanged("server_ip");
            }
        }

        public int server_port
        {
            get
            {
                return _server_port;
            }
            set
            {
                _server_port = value;
                NotifyPropertyChanged("server_port");
            }
        }

        public string file_path
        {
            get
            {
                return _file_path;
            }
            set
            {
                _file_path = value;
                NotifyPropertyChanged("file_path");
            }
        }

        public string zip
        {
            get
            {
                return _zip;
            }
            set
            {
                _zip = value;
                NotifyPropertyChanged("zip");
            }
        }
    }
}
