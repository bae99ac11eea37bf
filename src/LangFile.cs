/*
 * Pairs two settable strings, name and path, with no checks.
 */
namespace 边缘网关lite版配置工具
{
    public class LangFile
    {
        public string name { get; set; }
        public string path { get; set; }
    }
}
