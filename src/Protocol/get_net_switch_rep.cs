/*
 * Reply that mirrors the failover request field for field. Each setter stores the value and calls
 * NotifyPropertyChanged with its own name.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	/// <summary>
	/// Has no constructor, so until it is filled, ping_address is null and every int is zero. The
	/// request instead defaults to an empty address and to 30 for interval_time and timeout.
	/// </summary>
	public class get_net_switch_rep : BasePropertyChange
	{
        private int _enable;
        private int _priority;
        private int _mode;
        private string _ping_address;
        private int _interval_time;
        private int _timeout;
        private int _netback;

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

		public int priority { 
			get
			{
				return _priority;
			}
			set 
			{
				_priority = value;
				NotifyPropertyChanged("priority");
			}
		}

		public int mode { 
			get
			{
				return _mode;
			}
			set 
			{
				_mode = value;
				NotifyPropertyChanged("mode");
			}
		}

		public string ping_address { 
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

		public int interval_time { 
			get
			{
				return _interval_time;
			}
			set 
			{
				_interval_time = value;
				NotifyPropertyChanged("interval_time");
			}
		}

		public int timeout { 
			get
			{
				return _timeout;
			}
			set 
			{
				_timeout = value;
				NotifyPropertyChanged("timeout");
			}
		}

		public int netback { 
			get
			{
				return _netback;
			}
			set 
			{
				_netback = value;
				NotifyPropertyChanged("netback");
			}
		}

	}
}
