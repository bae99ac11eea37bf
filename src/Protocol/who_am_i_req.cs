/*
 * Request type with no fields; its constructor does nothing.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class who_am_i_req
    {
        public who_am_i_req()
        {
        }
    }
}
