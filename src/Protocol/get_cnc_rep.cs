/*
 * CNC forwarding reply with connection settings as notifying properties, plus a collection of
 * CncItem entries that each hold an ip and a port. cncips renders those entries as one line of
 * text for display. Replacing the cnc collection notifies both cnc and cncips.
 */
using System.Linq;
using System.Collections.ObjectModel;

namespace 边缘网关lite版配置工具.Protocol
{
    /// <summary>
    /// Has no constructor, so cnc is null until assigned, and cncips returns empty in that state.
    /// </summary>
    public class get_cnc_rep : BasePropertyChange
    {
        private int _enable;
        private string _server_ip;
        private int _server_port;
        private int _heart;
        private int _verification;
        private string _username;
        private string _password;
        private ObservableCollection<CncItem> _cnc;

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
        /// Also notifies cncips, because that text is rebuilt from this collection on every read.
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
                NotifyPropertyChanged("cncips");
            }
        }

        /// <summary>
        /// Returns empty when cnc is null. Otherwise it returns a leading tab followed by
        /// tab-separated ip:port pairs, skipping items whose cnc_ip is null or empty. For example,
        /// items ("a", 1), ("", 2) and ("b", 3) give a tab, a:1, a tab and b:3. An empty collection
        /// gives a single tab.
        /// </summary>
        public string cncips
        {
            get
            {
                if (cnc == null)
                    return "";
                return "\t"+string.Join("\t", cnc.Where(b=>!string.IsNullOrEmpty(b.cnc_ip)).Select(a => a.cnc_ip+":"+a.cnc_port));
            }
            set
            {

            }
        }
    }

    /// <summary>
    /// One forwarding target, used by both the CNC reply and set_cnc_req. Setting either field
    /// calls NotifyPropertyChanged with that field's name.
    /// </summary>
    public class CncItem : BasePropertyChange
    {
        private string _cnc_ip;
        private int _cnc_port;

        public string cnc_ip
        {
            get
            {
                return _cnc_ip;
            }
            set
            {
                _cnc_ip = value;
                NotifyPropertyChanged("cnc_ip");
            }
        }

        public int cnc_port
        {
            get
            {
                return _cnc_port;
            }
            set
            {
                _cnc_port = value;
                NotifyPropertyChanged("cnc_port");
            }
        }
    }
}
