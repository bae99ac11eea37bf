/*
 * Plain request with the product_id and product_key strings.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class get_onenet_req
	{
		public string product_id { get; set; }

		public string product_key { get; set; }

	}
}
