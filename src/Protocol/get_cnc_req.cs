/*
 * Plain CNC forwarding request. Unlike the reply, cnc here is a single int rather than a list of
 * items.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class get_cnc_req
    {
        public int enable { get; set; }

        public string server_ip { get; set; }

        public int server_port { get; set; }

        public int heart { get; set; }

        public int verification { get; set; }

        public string username { get; set; }

        public string password { get; set; }

        public int cnc { get; set; }
    }
}
