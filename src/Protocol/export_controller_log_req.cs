/*
 * Plain request that carries a server address and port together with a file path and a file name.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class export_controller_log_req
	{
		public string server_ip { get; set; }

		public int server_port { get; set; }

		public string file_path { get; set; }

		public string file_name { get; set; }

	}
}
