/*
 * Plain read shape for mobile network state, including assigned ipv4 and ipv6 addresses, with
 * auto-properties and no change notifications.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class get_mobile_net_req
    {
        public int net_state { get; set; }
        public string imei { get; set; }
        public int csq { get; set; }
        public string iccid { get; set; }
        /// <summary>
        /// The @ prefix lets the keyword operator be used as the property name.
        /// </summary>
        public string @operator { get; set; }
        public int net_enable { get; set; }
        public string apn { get; set; }
        public string user_name { get; set; }
        public string password { get; set; }
        public int is_ipv6 { get; set; }
        public string ipv4 { get; set; }
        public string ipv6 { get; set; }

        public int ping_enable { get; set; }
        public string ping_address { get; set; }
    }
}
