using Newtonsoft.Json;

namespace 边缘网关lite版配置工具.FUNC
{
    /// <summary>
    /// 查询命令打包：the request envelope that mirrors DevAnswer, with the request class's name as
    /// protocol (get_sys_state_req is answered by get_sys_state_rep).
    /// </summary>
    public static class getCmdPackage
    {
        public static string getCmd<T>(string sn, string password)
        {
            return JsonConvert.SerializeObject(new { sn = sn, protocol = typeof(T).Name, password = password });
        }
    }
}
