/*
 * The scan reply carries its result as one list string. wifiNameAndSignal pairs a name, empty by
 * default, with a signal value.
 */
namespace 边缘网关lite版配置工具.Protocol
{
	/// <summary>
	/// 扫描WIFI
	/// </summary>
	public class scan_wifi_rep
	{
        public string list { get; set; }
	}

    public class wifiNameAndSignal
    {
        public string name { get; set; } = string.Empty;
        public double signal { get; set; }
    }

}
