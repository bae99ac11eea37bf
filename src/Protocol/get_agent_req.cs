/*
 * Plain remote-agent request with the same ten fields as the reply, including running_state and
 * mount_state, and no change notification.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class get_agent_req
	{
		public int enable { get; set; }

		public string server_ip { get; set; }

		public int server_port { get; set; }

		public string dev_name { get; set; }

		public string token { get; set; }

		public string bin { get; set; }

		public string log_dir { get; set; }

		public int log_level { get; set; }

		public int running_state { get; set; }

        public int mount_state { get; set; }
    }
}
