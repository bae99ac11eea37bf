/*
 * Plain Modbus forwarding request with connection, heartbeat, verification and credential fields
 * plus collect_interval, without change notification.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class get_modbus_parm_req
	{
		public int enable { get; set; }

		public string server_ip { get; set; }

		public int server_port { get; set; }

		public int heartbeat_interval { get; set; }

		public int verification { get; set; }

		public string username { get; set; }

		public string password { get; set; }

		public int collect_interval { get; set; }


	}
}
