/*
 * Editable MQTT client settings with defaults set in the constructor, using the same property
 * names and types as get_mqtt_rep. Each setter stores its field and raises a notification carrying
 * the property's own name, with no check for an unchanged value.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_mqtt_req : BasePropertyChange
    {
        int _mqtt_enable;
        string _server_ip;
        int _server_port;
        int _heartbeat_interval;
        int _verification;
        string _username;
        string _password;
        int _mode;
        string _sub_topic;
        string _pub_topic;
        string _will_topic;
        int _offline_storage;
        string _client_id;
        /// <summary>
        /// Defaults flow through the setters, so each raises a notification. mqtt_enable,
        /// verification and mode are not set here and stay 0.
        /// </summary>
        public set_mqtt_req()
        {
            // Fixed default broker address. The 1883 below is the standard unencrypted MQTT port.
            server_ip = "203.0.113.20";
            server_port = 1883;
            // Stored as given; this class does not enforce a unit or a minimum.
            heartbeat_interval = 60;
            username = "";
            password = "";
            sub_topic = "";
            pub_topic = "";
            will_topic = "";
            // offline_storage defaults to 1. The empty strings keep every text field non-null from
            // construction.
            offline_storage = 1;
            client_id = "";
        }
        public int mqtt_enable {
            get { return _mqtt_enable; }
            set
            {
                _mqtt_enable = value;
                NotifyPropertyChanged("mqtt_enable");
            }
        }
        public string server_ip {
            get { return _server_ip; }
            set
            {
                _server_ip = value;
                NotifyPropertyChanged("server_ip");
            }
        }
        public int server_port {
            get { return _server_port; }
            set
            {
                // No range check: any int, 0 or negative included, is stored and announced.
                _server_port = value;
                NotifyPropertyChanged("server_port");
            }
        }
        public int heartbeat_interval {
            get { return _heartbeat_interval; }
            set
            {
                _heartbeat_interval = value;
                NotifyPropertyChanged("heartbeat_interval");
            }
        }
        public int verification {
            get { return _verification; }
            set
            {
                _verification = value;
                NotifyPropertyChanged("verification");
            }
        }
        public string username {
            get { return _username; }
            set
            {
                _username = value;
                NotifyPropertyChanged("username");
            }
        }
        public string password {
            get { return _password; }
            set
            {
                _password = value;
                NotifyPropertyChanged("password");
            }
        }
        public int mode {
            get { return _mode; }
            set
            {
                _mode = value;
                NotifyPropertyChanged("mode");
            }
        }
        public string sub_topic {
            get { return _sub_topic; }
            set
            {
                _sub_topic = value;
                NotifyPropertyChanged("sub_topic");
            }
        }
        public string pub_topic {
            get { return _pub_topic; }
            set
            {
                _pub_topic = value;
                NotifyPropertyChanged("pub_topic");
            }
        }
        public string will_topic {
            get { return _will_topic; }
            set
            {
                _will_topic = value;
                NotifyPropertyChanged("will_topic");
            }
        }
        public int offline_storage {
            get { return _offline_storage; }
            set
            {
                _offline_storage = value;
                NotifyPropertyChanged("offline_storage");
            }
        }
        public string client_id {
            get { return _client_id; }
            set
            {
                _client_id = value;
                // The name passed must match the property name exactly, or listeners keyed on
                // client_id miss the change.
                NotifyPropertyChanged("client_id");
            }
        }
    }
}
