/*
 * Editable request with two notifying strings, product_id and product_key. The constructor starts
 * both as empty strings, so neither is null before editing.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class set_onenet_req : BasePropertyChange
	{
        private string _product_id;
        private string _product_key;

		public set_onenet_req()
		{
			product_id = "";
			product_key = "";

		}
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
