/*
 * Plain request with a server address, port, file path and zip string.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class export_config_req
	{
		public string server_ip { get; set; }

		public int server_port { get; set; }

		public string file_path { get; set; }

        public string zip { get; set; }
    }
}
