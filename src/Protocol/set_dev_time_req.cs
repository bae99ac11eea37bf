/*
 * Editable device time settings: local time, time zone, an NTP flag and a bindable list of NTP
 * server names. Each setter stores its field and raises a notification under the property name.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_dev_time_req: BasePropertyChange
    {
        string _local_time;
        string _time_zone;
        int _ntp_enable;
        /// <summary>
        /// Starts as an empty collection here, which the constructor then replaces with its own.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<string> _ntp_server = new System.Collections.ObjectModel.ObservableCollection<string>();
        public set_dev_time_req()
        {
            // Defaults go through the setters, so each raises a notification. NTP is set to 1, the
            // time and zone strings are empty, and a new list holds one server name.
            ntp_enable = 1;
            local_time = "";
            time_zone = "";
            ntp_server = new System.Collections.ObjectModel.ObservableCollection<string>();
            ntp_server.Add("cn.ntp.org.cn");
        }
        public string local_time {
            get { return _local_time; }
            set
            {
                _local_time = value;
                NotifyPropertyChanged("local_time");
            }
        }
        public string time_zone {
            get { return _time_zone; }
            set
            {
                _time_zone = value;
                NotifyPropertyChanged("time_zone");
            }
        }
        public int ntp_enable {
            get { return _ntp_enable; }
            set
            {
                _ntp_enable = value;
                NotifyPropertyChanged("ntp_enable");
            }
        }
        public System.Collections.ObjectModel.ObservableCollection<string> ntp_server
        {
            get { return _ntp_server; }
            set
            {
                // Swapping the collection notifies ntp_server. Adding or removing entries is
                // reported by the collection's own events.
                _ntp_server = value;
                NotifyPropertyChanged("ntp_server");
            }
        }
    }
}
