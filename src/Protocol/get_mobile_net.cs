/*
 * Models a mobile network status reply and a system info reply. get_mobile_net_rep stores each
 * field behind a notifying setter and adds two read-only values, signal and signalLever, which are
 * computed on every read from csq and freq_band. Because those two have no storage of their own,
 * the csq and freq_band setters raise their change events too. get_sys_info_rep is a plain holder
 * of five strings.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class get_mobile_net_rep : BasePropertyChange
    {
        private int _net_state;
        private string _imei;
        private int _csq;
        private string _iccid;
        private string _operator;
        private int _net_enable;
        private string _apn;
        private string _user_name;
        private string _password;
        private int _lock_sa;
        private int _freq_band;
        private int _is_ipv6;
        private string _ipv4;
        private string _ipv6;
        private int _ping_enable;
        private string _ping_address;

        public int net_state
        {
            get
            {
                return _net_state;
            }
            set
            {
                _net_state = value;
                NotifyPropertyChanged("net_state");
            }
        }

        public string imei
        {
            get
            {
                return _imei;
            }
            set
            {
                _imei = value;
                NotifyPropertyChanged("imei");
            }
        }
        /// <summary>
        /// The setter raises csq and the two values derived from it, signal and signalLever.
        /// </summary>
        public int csq {
            get {
                return _csq;
            }
            set {
                _csq = value;
                NotifyPropertyChanged("csq");
                NotifyPropertyChanged("signal");
                NotifyPropertyChanged("signalLever");
            }
            }
        /// <summary>
        /// Reads freq_band to choose a scale. When it is 1, csq in 0..126 maps to csq - 157;
        /// otherwise csq in 0..31 maps to csq * 2 - 113. Out-of-range input, including negative
        /// input, gives 0, which lies outside both result ranges. Example: freq_band 0 and csq 20
        /// give 20 * 2 - 113 = -73; freq_band 1 and csq 60 give 60 - 157 = -97.
        /// </summary>
        public int signal {
            get {
                if (freq_band == 1)
                {
                    if (csq < 0 || csq > 126) return 0;
                    return csq - 157;
                }
                else
                {
                    if (csq < 0 || csq > 31) return 0;
                    return csq * 2 - 113;
                }
            }
        }
        /// <summary>
        /// Buckets csq into a fraction from 0 to 1 in steps of 0.2, using the same freq_band switch
        /// as signal. With freq_band 1, values below 10 or above 126 give 0, and the thresholds 30,
        /// 55, 80 and 100 split the rest. Otherwise values below 3 or above 31 give 0, and the
        /// thresholds 10, 16, 22 and 28 apply. Example: freq_band 0 and csq 20 is under 22 but not
        /// under 16, so it gives 0.6; csq 28..31 gives 1.
        /// </summary>
        public double signalLever
        {
            get {
                if (freq_band == 1)
                {
                    if (csq < 10 || csq > 126) return 0;
                    else if (csq < 30) return 0.2;
                    else if (csq < 55) return 0.4;
                    else if (csq < 80) return 0.6;
                    else if (csq < 100) return 0.8;
                    else return 1;
                }
                else
                {
                    if (csq < 3 || csq > 31) return 0;
                    else if (csq < 10) return 0.2;
                    else if (csq < 16) return 0.4;
                    else if (csq < 22) return 0.6;
                    else if (csq < 28) return 0.8;
                    else return 1;
                }
                
            }
            }

        public string iccid
        {
            get
            {
                return _iccid;
            }
            set
            {
                _iccid = value;
                NotifyPropertyChanged("iccid");
            }
        }

        /// <summary>
        /// Prefixed with @ because operator is a C# keyword; the member's actual name, and the name
        /// passed in the notification, are both plain operator.
        /// </summary>
        public string @operator
        {
            get
            {
                return _operator;
            }
            set
            {
                _operator = value;
                NotifyPropertyChanged("operator");
            }
        }

        public int net_enable
        {
            get
            {
                return _net_enable;
            }
            set
            {
                _net_enable = value;
                NotifyPropertyChanged("net_enable");
            }
        }

        public string apn
        {
            get
            {
                return _apn;
            }
            set
            {
                _apn = value;
                NotifyPropertyChanged("apn");
            }
        }

        public string user_name
        {
            get
            {
                return _user_name;
            }
            set
            {
                _user_name = value;
                NotifyPropertyChanged("user_name");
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

        public int lock_sa
        {
            get
            {
                return _lock_sa;
            }
            set
            {
                _lock_sa = value;
                NotifyPropertyChanged("lock_sa");
            }
        }

        /// <summary>
        /// Also raises signal and signalLever, since both branch on freq_band. A csq value set
        /// before the band arrives is recomputed on the new scale once this is set.
        /// </summary>
        public int freq_band
        {
            get
            {
                return _freq_band;
            }
            set
            {
                _freq_band = value;
                NotifyPropertyChanged("freq_band");
                NotifyPropertyChanged("signal");
                NotifyPropertyChanged("signalLever");
            }
        }

        public int is_ipv6
        {
            get
            {
                return _is_ipv6;
            }
            set
            {
                _is_ipv6 = value;
                NotifyPropertyChanged("is_ipv6");
            }
        }

        public string ipv4
        {
            get
            {
                return _ipv4;
            }
            set
            {
                _ipv4 = value;
                NotifyPropertyChanged("ipv4");
            }
        }

        public string ipv6
        {
            get
            {
                return _ipv6;
            }
            set
            {
                _ipv6 = value;
                NotifyPropertyChanged("ipv6");
            }
        }

        public int ping_enable
        {
            get
            {
                return _ping_enable;
            }
            set
            {
                _ping_enable = value;
                NotifyPropertyChanged("ping_enable");
            }
        }

        public string ping_address
        {
            get
            {
                return _ping_address;
            }
            set
            {
                _ping_address = value;
                NotifyPropertyChanged("ping_address");
            }
        }
    }
    /// <summary>
    /// Has no notifications, so values set after a view has read them are not announced.
    /// </summary>
    public class get_sys_info_rep
    {
        public string sn { get; set; }
        public string host_name { get; set; }
        public string dev_type { get; set; }
        public string code_version { get; set; }
        public string sys_version { get; set; }
    }
}
