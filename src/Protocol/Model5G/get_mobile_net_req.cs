/*
 * Plain read shape for 5G mobile network state and settings, with auto-properties and no change
 * notifications.
 */
namespace 边缘网关lite版配置工具.Protocol.Model5G
{
    public class get_mobile_net_req
    {
        public int net_state { get; set; }
        public string imei { get; set; }
        public int csq { get; set; }
        public string iccid { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword serve as a property name, so the property is named
        /// operator.
        /// </summary>
        public string @operator { get; set; }
        public int net_enable { get; set; }
        public string apn { get; set; }
        public string user_name { get; set; }
        public string password { get; set; }
        public int lock_sa { get; set; }
        public int freq_band { get; set; }
        public int is_ipv6 { get; set; }

        public int ping_enable { get; set; }
        public string ping_address { get; set; }
    }
}
