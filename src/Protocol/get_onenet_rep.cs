/*
 * Reply with notifying product_id and product_key. With no constructor, both stay null until
 * filled.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class get_onenet_rep : BasePropertyChange
	{
        private string _product_id;
        private string _product_key;

		public string product_id { 
			get
			{
				return _product_id;
			}
			set 
			{
				_product_id = value;
				NotifyPropertyChanged("product_id");
			}
		}

		public string product_key { 
			get
			{
				return _product_key;
			}
			set 
			{
				_product_key = value;
				NotifyPropertyChanged("product_key");
			}
		}

	}
}
