/*
 * Editable remote-agent request. Its log_dir is not stored directly but derived from logpiece, the
 * part after a fixed "/log/" prefix, so the UI edits only that tail while JSON carries the full
 * path. The other fields are plain notifying properties.
 */
using Newtonsoft.Json;
using System;

namespace 边缘网关lite版配置工具.Protocol
{
	public class set_agent_req:BasePropertyChange
	{
		private int _enable;
        private string _server_ip;
        private int _server_port;
        private string _dev_name;
        private string _token;
        private string _bin;
		[JsonIgnore]
        private string _logpiece;
        private int _log_level;


		/// <summary>
		/// Assigning log_dir here runs its setter, which sets logpiece to empty before logpiece is
		/// then set again directly.
		/// </summary>
		public set_agent_req()
		{
			server_ip = "";
			dev_name = "";
			token = "";
			bin = "/usr/sbin/_elcoagents";
            log_dir = "";
            log_level = 0;
            logpiece = "";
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
		/// Reads as "/log/" plus the trimmed logpiece, turning a null logpiece into empty first.
		/// Writing strips a leading "/log/" if present, so setting "/log/agent" stores "agent" and
		/// reads back as "/log/agent". Writing null stores empty. The setter notifies both log_dir
		/// and logpiece.
		/// </summary>
		public string log_dir { 
			get
			{
                if (logpiece == null)
                    logpiece = "";
                return "/log/" + logpiece.Trim();
			}
			set 
			{
                if (value == null)
                    logpiece = "";
                else if (value.IndexOf("/log/") == 0)
                    logpiece = value.Substring(5);
                    
                else
					logpiece = value;
				NotifyPropertyChanged("log_dir");
				NotifyPropertyChanged("logpiece");
			}
                   

		}

		public string logpiece { 
			get
			{
				return _logpiece;
			}
			set 
			{
				_logpiece = value;
				NotifyPropertyChanged("logpiece");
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

	}
}
