/*
 * Editable OPC UA request whose five fields each call NotifyPropertyChanged with their own name
 * when set.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class set_opcua_req : BasePropertyChange
	{
        private int _enable;
        private int _port;
        private int _anonymous;
        private string _username;
        private string _password;

		/// <summary>
		/// Sets anonymous to 1 and both credentials to empty strings so they are not null. enable
		/// and port stay at zero until assigned.
		/// </summary>
		public set_opcua_req()
		{
			anonymous = 1;
			username = "";
			password = "";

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
