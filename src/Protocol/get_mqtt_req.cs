/*
 * Plain MQTT settings shape with auto-properties and no notifications. Its property names and
 * types match get_mqtt_rep one for one.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class get_mqtt_req
    {
        public int mqtt_enable { get; set; }
        public string server_ip { get; set; }
        public int server_port { get; set; }
        public int heartbeat_interval { get; set; }
        public int verification { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        /// <summary>
        /// mode, verification and offline_storage are integer codes kept exactly as received.
        /// </summary>
        public int mode { get; set; }
        public string sub_topic { get; set; }
        public string pub_topic { get; set; }
        public string will_topic { get; set; }
        public int offline_storage { get; set; }
        public string client_id { get; set; }
    }
}
