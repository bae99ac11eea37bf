/*
 * Plain WiFi shape with auto-properties and no notifications. Names and types match
 * get_wifi_net_rep, whose dns setter also refreshes the joined DNSaddress text.
 */
using System.Collections.Generic;

namespace 边缘网关lite版配置工具.Protocol
{
    public class get_wifi_net_req
    {
        public int net_enable { get; set; }
        public int net_type { get; set; }
        public string ssid { get; set; }
        public int verification_method { get; set; }
        public string password { get; set; }
        public string ipv4 { get; set; }
        public List<string> dns { get; set; }
        public string mac { get; set; }
        public int ap_connect_num { get; set; }
        public int sta_connect_sta { get; set; }
        public int csq { get; set; }
    }
}
