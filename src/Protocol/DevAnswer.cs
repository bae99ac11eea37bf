/*
 * Reply envelope from a device: identity and version fields, an integer status code and an untyped
 * data payload.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class DevAnswer
    {
        public string sn { get; set; }
        public string protocol { get; set; }
        public string version { get; set; }
        public int code { get; set; }
        public object data { get; set; }
    }
}
