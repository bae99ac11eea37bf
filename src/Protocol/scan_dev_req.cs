/*
 * Plain scan reply shape holding the identity fields that scan_dev_rep exposes as bindable
 * properties.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class scan_dev_req
    {
        public scan_dev_req()
        {
        }
        public string sn { get; set; }
        public string host_name { get; set; }
        public string dev_type { get; set; }
        public string code_version { get; set; }
        public string sys_version { get; set; }
    }
}
