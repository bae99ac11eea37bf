/*
 * Plain remote-upgrade settings shape matching get_remote_upgrade_rep, without notifications.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class get_remote_upgrade_req
    {
        public int upgrade_enable { get; set; }
        public string server_ip { get; set; }
        public int server_port { get; set; }
    }
}
