/*
 * Remote-agent reply with the request's fields plus running_state and mount_state. Every setter
 * stores the value and calls NotifyPropertyChanged with its own name.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	/// <summary>
	/// Has no constructor, so strings start null and ints start at zero until filled.
	/// </summary>
	public class get_agent_rep: BasePropertyChange
	{
		private int _enable;
        private string _server_ip;
        private int _server_port;
        private string _dev_name;
        private string _token;
        private string _bin;
        private string _log_dir;
        private int _log_level;
        private int _running_state;
        private int _mount_state;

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

		public string dev_name { 
			get
			{
				return _dev_name;
			}
			set 
			{
				_dev_name = value;
				NotifyPropertyChanged("dev_name");
			}
		}

		public string token { 
			get
			{
				return _token;
			}
			set 
			{
				_token = value;
				NotifyPropertyChanged("token");
			}
		}

		public string bin { 
			get
			{
				return _bin;
			}
			set 
			{
				_bin = value;
				NotifyPropertyChanged("bin");
			}
		}

		/// <summary>
		/// Stored exactly as received, without the prefix handling that set_agent_req applies to
		/// its log_dir.
		/// </summary>
		public string log_dir { 
			get
			{
				return _log_dir;
			}
			set 
			{
				_log_dir = value;
				NotifyPropertyChanged("log_dir");
			}
		}

		public int log_level { 
			get
			{
				return _log_level;
			}
			set 
			{
				_log_level = value;
				NotifyPropertyChanged("log_level");
			}
		}

		/// <summary>
		/// running_state and mount_state exist only on the reply and the plain request.
		/// set_agent_req has no counterpart for either.
		/// </summary>
		public int running_state { 
			get
			{
				return _running_state;
			}
			set 
			{
				_running_state = value;
				NotifyPropertyChanged("running_state");
			}
		}

		public int mount_state { 
			get
			{
				return _mount_state;
			}
			set 
			{
				_mount_state = value;
				NotifyPropertyChanged("mount_state");
			}
		}

	}
}
