/*
 * Holds the text result of a ping as reported back.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class ping_net_rep
    {
        public string result { get; set; }
    }
}
