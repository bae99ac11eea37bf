/*
 * Route settings in three shapes: set_route_req and get_route_rep carry enable and netcard behind
 * notifying setters, and get_route_req is a plain holder of the same two ints. Only set_route_req
 * has a constructor, which starts enable at 1; netcard is left at 0 in all three.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_route_req : BasePropertyChange
    {
        private int _enable;
        private int _netcard;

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

        public int netcard
        {
            get
            {
                return _netcard;
            }
            set
            {
                _netcard = value;
                NotifyPropertyChanged("netcard");
            }
        }

        public set_route_req()
        {
            enable = 1;
        }
    }
    /// <summary>
    /// Has no defaults, so unset fields read 0 until a reply fills them.
    /// </summary>
    public class get_route_rep : BasePropertyChange
    {
        private int _enable;
        private int _netcard;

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

        public int netcard
        {
            get
            {
                return _netcard;
            }
            set
            {
                _netcard = value;
                NotifyPropertyChanged("netcard");
            }
        }
    }
    public class get_route_req
    {
        public int enable { get; set; }
        public int netcard { get; set; }
    }
}
