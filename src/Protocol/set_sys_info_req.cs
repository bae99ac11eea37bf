/*
 * Editable host name that notifies on change. The constructor sets it to an empty string, so it
 * starts non-null.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_sys_info_req: BasePropertyChange
    {
        string _host_name;
        public set_sys_info_req ()
        {
            host_name = "";
        }
        public string host_name { get { return _host_name; }
            set
            {
                _host_name = value;
                NotifyPropertyChanged("host_name");
            }
        }
    }
}
