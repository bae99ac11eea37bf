/*
 * Plain new-password holder that starts as an empty string, without notifications.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class set_sys_pwd_req
    {
        public set_sys_pwd_req()
        {
            new_password = "";
        }
        public string new_password { get; set; }
    }
}
