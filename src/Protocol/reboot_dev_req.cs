/*
 * Empty request type with no fields or behaviour.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class reboot_dev_req
    {
    }
}
