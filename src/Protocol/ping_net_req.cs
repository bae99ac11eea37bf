/*
 * Ping target address that notifies on change. The constructor presets a default public host name
 * through the setter.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public  class ping_net_req: BasePropertyChange
    {
        string _address;
        public ping_net_req()
        {
            address = "www.baidu.com";
        }

        public string address
        {
            get { return _address; }
            set
            {
                _address = value;
                NotifyPropertyChanged("address");
            }
        }
    }
}
