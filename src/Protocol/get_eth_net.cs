/*
 * Defines data shapes for an Ethernet query and for GPS readings. get_eth_net_req and get_gps_req
 * are plain auto-property holders. get_gps_rep carries the same nine GPS fields as get_gps_req,
 * but behind setters that each raise a change through the inherited NotifyPropertyChanged, passing
 * the property's own name. The two GPS classes match field for field, so a value can be copied
 * across by name.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    /// <summary>
    /// Holds two strings, one per interface name, and raises no notifications.
    /// </summary>
    public class get_eth_net_req
    {
        public string eth0 { get; set; }
        public string eth1 { get; set; }
    }
    /// <summary>
    /// Every setter stores the value and then notifies without an equality check, so assigning an
    /// unchanged value still raises the event. The string passed must stay spelled exactly like the
    /// property, or listeners keyed on the property name will not see the change.
    /// </summary>
    public class get_gps_rep : BasePropertyChange
    {
        private int _gps_state;
        private int _starnum;
        private string _latitude;
        /// <summary>
        /// The direction is kept as a separate string beside latitude and longitude, which are
        /// strings too, so no numeric conversion happens in this class.
        /// </summary>
        private string _latitude_direction;
        private string _longitude;
        private string _longitude_direction;
        private int _speed;
        private int _angle;
        private int _high;
        public int gps_state
        {
            get
            {
                return _gps_state;
            }
            set
            {
                _gps_state = value;
                NotifyPropertyChanged("gps_state");
            }
        }
        public int starnum
        {
            get
            {
                return _starnum;
            }
            set
            {
                _starnum = value;
                NotifyPropertyChanged("starnum");
            }
        }

        public string latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                _latitude = value;
                NotifyPropertyChanged("latitude");
            }
        }

        public string latitude_direction
        {
            get
            {
                return _latitude_direction;
            }
            set
            {
                _latitude_direction = value;
                NotifyPropertyChanged("latitude_direction");
            }
        }
        public string longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                _longitude = value;
                NotifyPropertyChanged("longitude");
            }
        }
        public string longitude_direction
        {
            get
            {
                return _longitude_direction;
            }
            set
            {
                _longitude_direction = value;
                NotifyPropertyChanged("longitude_direction");
            }
        }
        public int speed
        {
            get
            {
                return _speed;
            }
            set
            {
                _speed = value;
                NotifyPropertyChanged("speed");
            }
        }
        public int angle
        {
            get
            {
                return _angle;
            }
            set
            {
                _angle = value;
                NotifyPropertyChanged("angle");
            }
        }
        public int high
        {
            get
            {
                return _high;
            }
            set
            {
                _high = value;
                NotifyPropertyChanged("high");
            }
        }
    }
    /// <summary>
    /// This is the plain counterpart of get_gps_rep, with the same names and types but no
    /// notifications, so changes to it are not announced to any listener.
    /// </summary>
    public class get_gps_req
    {
        public int gps_state { get; set; }
        public int starnum { get; set; }
        public string latitude { get; set; }
        public string latitude_direction { get; set; }
        public string longitude { get; set; }
        public string longitude_direction { get; set; }
        public int speed { get; set; }
        public int angle { get; set; }
        public int high { get; set; }
    }
}
