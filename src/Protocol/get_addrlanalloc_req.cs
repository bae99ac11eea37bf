/*
 * Request whose only field is the addr string.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	public class get_addrlanalloc_req
	{
		public string addr { get; set; }
    }
}
