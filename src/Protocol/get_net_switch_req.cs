/*
 * Plain failover request with the same seven fields as the reply, without change notification.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class get_net_switch_req
	{
		public int enable { get; set; }

		public int priority { get; set; }

		public int mode { get; set; }

		public string ping_address { get; set; }

		public int interval_time { get; set; }

		public int timeout { get; set; }

		public int netback { get; set; }
	}
}
