/*
 * Local upgrade request. Server address, port and file path are plain auto-properties; csv is the
 * only property that raises a notification.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class local_upgrade_req : BasePropertyChange
    {
        string _csv;
        public local_upgrade_req()
        {
            // Defaults are an empty csv, root path "/" and a fixed port; server_ip stays null
            // until set.
            csv = "";
            file_path = "/";
            server_port = 17563;
        }

        public string server_ip { get; set; }

        public int server_port { get; set; }

        public string file_path { get; set; }
        public string csv { get { return _csv; }
            set { _csv = value;
                NotifyPropertyChanged("csv");
            }
        }
    }
}
