/*
 * Modbus forwarding reply with notifying fields. Setting collect_interval also builds
 * intervalWithUnit, a display string whose unit depends on the size of the value. intervalWithUnit
 * is stored rather than computed, so it changes only when collect_interval is set or when it is
 * assigned directly.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class get_modbus_parm_rep : BasePropertyChange
    {
        private int _enable;
        private string _server_ip;
        private int _server_port;
        private int _heartbeat_interval;
        private int _verification;
        private string _username;
        private string _password;
        private int _collect_interval;
        private string _intervalWithUnit;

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

		public string server_ip { 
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

		public int server_port { 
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

		public int heartbeat_interval { 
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

		public int verification { 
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

		public string username { 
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

		public string password { 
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
		/// Below 10000, the raw value is shown with the DevStateRunTimeMilliSecond text. From 10000
		/// up, it is divided by 1000 with integer division and shown with the DevStateRunTimeSecond
		/// text. So 500 gives 500 with the first text, and 15500 gives 15 with the second, dropping
		/// the remainder. intervalWithUnit is notified before collect_interval.
		/// </summary>
		public int collect_interval { 
			get
			{
				return _collect_interval;
			}
			set 
			{
				_collect_interval = value;
                if (collect_interval < 10000)
                    intervalWithUnit = collect_interval + InnerStrings.DevStateRunTimeMilliSecond;
                else
                    intervalWithUnit = (collect_interval/1000) + InnerStrings.DevStateRunTimeSecond;
				NotifyPropertyChanged("collect_interval");
			}
		}

        public string intervalWithUnit
        {
            get
            {
                return _intervalWithUnit;
            }
            set
            {
                _intervalWithUnit = value;
                NotifyPropertyChanged("intervalWithUnit");
            }
        }
	}
}
