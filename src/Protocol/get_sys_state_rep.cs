/*
 * Bindable system status that turns raw readings into display values. Numeric readings arrive as
 * strings and are parsed into doubles, with 0 replacing anything unparseable. Each setter also
 * announces the derived properties that read the same field, so ratio and remaining values refresh
 * together. Uptime in seconds is converted to a start timestamp when set, and refreshTime
 * re-announces that timestamp without recomputing it.
 */
using System;

namespace 边缘网关lite版配置工具.Protocol
{
    public class get_sys_state_rep:BasePropertyChange
    {
        int _running_time;
        DateTime? _runTime;
        string _cpu_temprature;
        double _cpu_utilization;

        double _used_memory;
        double _total_memory;

        double _used_storage;
        double _total_storage;

        public void refreshTime()
        {
            // Only raises the notification. The stored timestamp stays as the running_time setter
            // computed it.
            NotifyPropertyChanged("runTime");
        }

        public int running_time
        {
            get { return _running_time; }
            set { _running_time = value;
                // The start time is the moment of assignment minus the uptime: 3600 set at 10:00
                // gives 09:00. The value is fixed at that moment and not recomputed on read.
                _runTime = DateTime.Now - TimeSpan.FromSeconds(_running_time);
                // Only runTime is announced; running_time itself raises no notification.
                NotifyPropertyChanged("runTime");
            }
        }

        /// <summary>
        /// Read-only, and null until running_time is first set.
        /// </summary>
        public DateTime? runTime
        {
            get { return _runTime; }
        }

        public string cpu_temprature { get { return _cpu_temprature; }
            set {
                _cpu_temprature = value;
                NotifyPropertyChanged("cpu_temprature");
            }
        }

        /// <summary>
        /// The getter returns the parsed double as text, so input "037.50" reads back as "37.5".
        /// </summary>
        public string cpu_utilization { get { return _cpu_utilization.ToString(); }
            set
            {
                double v = 0;
                // double.TryParse uses the current culture. On failure, or on null or empty input,
                // the value becomes 0 rather than keeping the old one.
                if (!double.TryParse(value, out v))
                {
                    _cpu_utilization = 0;
                }
                else
                {
                    _cpu_utilization = v;
                }
                
                // Announces itself and cpuLoad, which is derived from this value.
                NotifyPropertyChanged("cpu_utilization");
                NotifyPropertyChanged("cpuLoad");
            }
        }

        /// <summary>
        /// Converts a percentage to a fraction: 37.5 gives 0.375.
        /// </summary>
        public double cpuLoad { get { return _cpu_utilization / 100; } }

        public string used_memory { get { return _used_memory.ToString(); }
            set
            {
                double v = 0;
                if (!double.TryParse(value, out v))
                {
                    _used_memory = 0;
                }else
                {
                    _used_memory = v;
                }
                // Both derived properties read _used_memory, so they are announced together with
                // it.
                NotifyPropertyChanged("used_memory");
                NotifyPropertyChanged("remaining_memory");
                NotifyPropertyChanged("memoryLoad");
            }
        }

        public string total_memory { get { return _total_memory.ToString(); }
            set
            {
                double v = 0;
                if (!double.TryParse(value, out v))
                {
                    _total_memory = 0;
                }
                else
                {
                    _total_memory = v;
                }
                NotifyPropertyChanged("total_memory");
                NotifyPropertyChanged("remaining_memory");
                NotifyPropertyChanged("memoryLoad");
            }
        }

        public double memoryLoad
        {
            get {
                // Guards the division: when total is 0, including after an unparseable input, the
                // load shows 0 instead of infinity or NaN.
                if (_total_memory == 0) return 0;
                return _used_memory / _total_memory; }
        }

        /// <summary>
        /// Not clamped: used 6 with total 4 gives -2.
        /// </summary>
        public double remaining_memory { get { return _total_memory - _used_memory; } }

        public string used_storage { get { return _used_storage.ToString(); }
            set
            {                
                double v = 0;
                if (!double.TryParse(value, out v))
                {
                    _used_storage = 0;
                }
                else
                {
                    _used_storage = v;
                }
                NotifyPropertyChanged("used_storage");
                NotifyPropertyChanged("remaining_storage");
                NotifyPropertyChanged("storageLoad");
            }
        }

        public string total_storage { get { return _total_storage.ToString(); }
            set
            {
                double v = 0;
                if (!double.TryParse(value, out v))
                {
                    _total_storage = 0;
                }
                else
                {
                    _total_storage = v;
                }
                NotifyPropertyChanged("total_storage");
                NotifyPropertyChanged("remaining_storage");
                NotifyPropertyChanged("storageLoad");
            }
        }
        public double storageLoad { get {
                // Same zero guard as memoryLoad: used 2 of total 8 gives 0.25, and total 0 gives
                // 0.
                if (_total_storage == 0) return 0;
                return _used_storage / _total_storage; } }
        public double remaining_storage { get { return _total_storage - _used_storage; } }


    }
}
