/*
 * Holds modbus connection parameters and lets a view edit the collection interval in a chosen time
 * unit. collect_interval is the serialized value. intervalWithUnit, unit and timeUnit are marked
 * JsonIgnore and exist only to convert. Setting intervalWithUnit or unit recomputes
 * collect_interval as intervalWithUnit times unit.multiple, and setting collect_interval mirrors
 * back into intervalWithUnit only while the first unit is selected. initTimeUnit must run before
 * unit is set, because unit is taken from that array and the mirror compares against its first
 * entry.
 */
using Newtonsoft.Json;

namespace 边缘网关lite版配置工具.Protocol
{
    /// <summary>
    /// OptOut serializes every public property unless it is marked JsonIgnore, so the helper
    /// properties below stay out of the payload.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class set_modbus_parm_req : BasePropertyChange
    {
        private int _enable;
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
        private string _server_ip;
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
        private int _server_port;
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
        private int _heartbeat_interval;
        public int heartbeat_interval
        {
            get
            {
                return _heartbeat_interval;
            }
            set
            {
                _heartbeat_interval = value;
                NotifyPropertyChanged("heartbeat_interval");
            }
        }
        private int _verification;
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
        private string _username;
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
        private string _password;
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
        private int _collect_interval;
        public int collect_interval
        {
            get
            {
                return _collect_interval;
            }
            set
            {
                _collect_interval = value;
                // Mirrors only when unit is null or is, by reference, entry 0, whose multiple of 1
                // makes both values equal. With another unit selected, intervalWithUnit keeps its
                // old value.
                if(unit == null || unit == timeUnit[0])
                {
                    _intervalWithUnit = _collect_interval;
                    NotifyPropertyChanged("intervalWithUnit");
                }
                NotifyPropertyChanged("collect_interval");
            }
        }

        private double _intervalWithUnit;
        [JsonIgnore]
        public double intervalWithUnit
        {
            get
            {
                return _intervalWithUnit;
            }
            set
            {
                _intervalWithUnit = value;
                if(unit == null)
                {
                    _collect_interval = (int)intervalWithUnit;
                }
                else
                {
                    // Truncates toward zero after scaling; for example, 2.5 with multiple 1000
                    // gives 2500, and 0.0004 with 1000 gives 0. This setter raises only
                    // intervalWithUnit, not collect_interval.
                    _collect_interval = (int)(intervalWithUnit * unit.multiple);
                }
                
                NotifyPropertyChanged("intervalWithUnit");
            }
        }

        private TimeUnit _unit;
        [JsonIgnore]
        public TimeUnit unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
                // Keeps intervalWithUnit and rescales collect_interval, so switching unit changes
                // the serialized value. For example, 5 under multiple 1 gives 5, and switching to
                // multiple 1000 makes it 5000. No collect_interval notification is raised.
                if (unit == null)
                {
                    _collect_interval = (int)intervalWithUnit;
                }
                else
                {
                    _collect_interval = (int)(intervalWithUnit * unit.multiple);
                }
                NotifyPropertyChanged("unit");
            }
        }

        private TimeUnit[] _timeUnit;
        [JsonIgnore]
        public TimeUnit[] timeUnit
        {
            get
            {
                return _timeUnit;
            }
            set
            {
                _timeUnit = value;
                NotifyPropertyChanged("timeUnit");
            }
        }

        /// <summary>
        /// Sets defaults for server address, port 1883 and heartbeat 60, builds the unit table,
        /// then selects entry 0. That unit assignment recomputes collect_interval from
        /// intervalWithUnit, which is still 0, so collect_interval starts at 0. Moving the unit
        /// line above initTimeUnit would index a null array.
        /// </summary>
        public set_modbus_parm_req()
        {
            server_ip = "203.0.113.10";
            server_port = 1883;
            heartbeat_interval = 60;
            initTimeUnit();
            unit = timeUnit[0];
            username = "";
            password = "";
        }

        /// <summary>
        /// Creates a three-entry array only when none exists and fills empty slots with multiples
        /// 1, 1000 and 60000. Existing entries keep their object and their multiple and only get
        /// their name refreshed from InnerStrings. As a result, a selected unit stays the same
        /// reference that the collect_interval setter compares against.
        /// </summary>
        public void initTimeUnit()
        {
            if(timeUnit == null)
            {
                timeUnit = new TimeUnit[3];
            }
            if(timeUnit[0] == null)
            {
                timeUnit[0] = new TimeUnit() { name = InnerStrings.DevStateRunTimeMilliSecond, multiple = 1 };
            }
            else
            {
                timeUnit[0].name = InnerStrings.DevStateRunTimeMilliSecond;
            }
            if (timeUnit[1] == null)
            {
                timeUnit[1] = new TimeUnit() { name = InnerStrings.DevStateRunTimeSecond, multiple = 1000 };
            }
            else
            {
                timeUnit[1].name = InnerStrings.DevStateRunTimeSecond;
            }
            if (timeUnit[2] == null)
            {
                timeUnit[2] = new TimeUnit() { name = InnerStrings.DevStateRunTimeMinute, multiple = 60000 };
            }
            else
            {
                timeUnit[2].name = InnerStrings.DevStateRunTimeMinute;
            }
        }
    }
    /// <summary>
    /// name is the label, and multiple is how many collect_interval units one of this unit equals.
    /// </summary>
    public class TimeUnit
    {
        public string name { get; set; }
        public int multiple { get; set; }
    }
}
