/*
 * Scan request that carries a single list string.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	/// <summary>
	/// 扫描WIFI
	/// </summary>
	public class scan_wifi_req
	{
        public string list { get; set; }


	}
}
