/*
 * Reply holding a list of LAN entries, each with an ip, a mac and an ipv6 string. Both classes
 * call NotifyPropertyChanged with the property's name whenever a property is set.
 */
using System.Collections.ObjectModel;

namespace 边缘网关lite版配置工具.Protocol
{
	public class get_addrlanalloc_rep : BasePropertyChange
	{
        private ObservableCollection<lanalloc> _addr;

		/// <summary>
		/// Starts with an empty collection, so addr is never null on a new instance.
		/// </summary>
		public get_addrlanalloc_rep()

		{
           addr = new ObservableCollection<lanalloc>();
		}

		/// <summary>
		/// Assigning a new collection notifies addr. Adding or removing items in place does not
		/// pass through this setter.
		/// </summary>
		public ObservableCollection<lanalloc> addr { 
            get 
            {
                return _addr;
            }
            set
            {
                _addr = value;
                NotifyPropertyChanged("addr");
            }
        }

	}

	/// <summary>
	/// lanalloc
	/// </summary>
	public class lanalloc :BasePropertyChange
	{
        private string _ip;
        private string _mac;
        private string _ipv6;

		public string ip 
		{ 
			get
			{
				return _ip;
			}
			set 
			{
				_ip = value;
				NotifyPropertyChanged("ip");
			}
		}

		public string mac { 
			get
			{
				return _mac;
			}
			set 
			{
				_mac = value;
				NotifyPropertyChanged("mac");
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
	}
}
