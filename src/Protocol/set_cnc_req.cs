/*
 * Editable CNC forwarding request with notifying connection settings and a CncItem collection.
 * Unlike the reply, it has no cncips text, and its constructor gives most fields a starting value.
 */
using System.Collections.ObjectModel;

namespace 边缘网关lite版配置工具.Protocol
{
    public class set_cnc_req : BasePropertyChange
    {
        private int _enable;
        private string _server_ip;
        private int _server_port;
        private int _heart;
        private int _verification;
        private string _username;
        private string _password;
        private ObservableCollection<CncItem> _cnc;

        /// <summary>
        /// Starts with a fixed default server address and port, a heart value of 60, an empty cnc
        /// collection and empty credentials, so no reference field is null on a new instance.
        /// enable and verification stay at zero.
        /// </summary>
        public set_cnc_req()
        {
            server_ip = "203.0.113.10";
            server_port = 1883;
            heart = 60;
            cnc = new ObservableCollection<CncItem>();
            username = "";
            password = "";

        }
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

        public int heart
        {
            get
            {
                return _heart;
            }
            set
            {
                _heart = value;
                NotifyPropertyChanged("heart");
            }
        }

        public int verification
        {
            get
            {
                return _verification;
            }
            set
            {
                _verification = value;
                NotifyPropertyChanged("verification");
            }
        }

        public string username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
                NotifyPropertyChanged("username");
            }
        }

        public string password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                NotifyPropertyChanged("password");
            }
        }

        /// <summary>
        /// Assigning a new collection notifies only cnc. Items added or removed in place raise the
        /// collection's own events rather than passing through this setter.
        /// </summary>
        public ObservableCollection<CncItem> cnc
        {
            get
            {
                return _cnc;
            }
            set
            {
                _cnc = value;
                NotifyPropertyChanged("cnc");
            }
        }
    }
}
