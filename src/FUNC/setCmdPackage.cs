using Newtonsoft.Json;

namespace 边缘网关lite版配置工具.FUNC
{
    /// <summary>
    /// 设置命令打包：the same envelope as getCmdPackage, with the object or array as data.
    /// </summary>
    public static class setCmdPackage
    {
        public static string setCmd<T>(T obj, string sn, string password)
        {
            return JsonConvert.SerializeObject(new { sn = sn, protocol = typeof(T).Name, password = password, data = obj });
        }

        public static string setCmd<T>(T[] obj, string sn, string password)
        {
            return JsonConvert.SerializeObject(new { sn = sn, protocol = typeof(T).Name, password = password, data = obj });
        }
    }
}
