/*
 * Editable NTP settings: an on/off flag and a bindable list of server names, each setter raising a
 * notification under its property name.
 */
namespace 边缘网关lite版配置工具.Protocol.Protocol1
{
    public class set_dev_time_req: BasePropertyChange
    {
        int _ntp_enable;

        public int ntp_enable
        {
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
                _ntp_server = value;
                NotifyPropertyChanged("ntp_server");
            }
        }
        /// <summary>
        /// Field initializers run before the constructor, so ntp_server is an empty collection, not
        /// null, until it is replaced. ntp_enable starts at 0.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<string> _ntp_server = new System.Collections.ObjectModel.ObservableCollection<string>();
        public set_dev_time_req()
        {
        }
    }
}
