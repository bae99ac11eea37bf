/*
 * Plain OPC UA request holding enable, port, the anonymous flag, username and password.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class get_opcua_req
	{
		public int enable { get; set; }

		public int port { get; set; }

		public int anonymous { get; set; }

		public string username { get; set; }

		public string password { get; set; }

	}
}
