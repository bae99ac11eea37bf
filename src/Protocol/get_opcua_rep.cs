/*
 * OPC UA reply with the same five notifying fields as the request.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	/// <summary>
	/// Has no constructor, so username and password start null and anonymous starts at zero. The
	/// request starts the credentials empty and anonymous at 1.
	/// </summary>
	public class get_opcua_rep : BasePropertyChange
	{
        private int _enable;
        private int _port;
        private int _anonymous;
        private string _username;
        private string _password;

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

		public int port { 
			get
			{
				return _port;
			}
			set 
			{
				_port = value;
				NotifyPropertyChanged("port");
			}
		}

		public int anonymous { 
			get
			{
				return _anonymous;
			}
			set 
			{
				_anonymous = value;
				NotifyPropertyChanged("anonymous");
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

	}
}
