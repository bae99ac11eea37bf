/*
 * Editable failover request with seven notifying fields. Each setter stores the value and calls
 * NotifyPropertyChanged with the property's name.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class set_net_switch_req : BasePropertyChange
	{
        private int _enable;
        private int _priority;
        private int _mode;
        private string _ping_address;
        private int _interval_time;
        private int _timeout;
        private int _netback;

		/// <summary>
		/// Starts ping_address as empty rather than null, and sets both interval_time and timeout
		/// to 30. enable, priority, mode and netback stay at zero.
		/// </summary>
		public set_net_switch_req()
		{
			ping_address = "";
			interval_time = 30;
			timeout = 30;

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

		/// <summary>
		/// This is the only string field. The constructor default keeps it non-null until something
		/// assigns null.
		/// </summary>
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
