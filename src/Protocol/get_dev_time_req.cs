/*
 * Plain time request with a non-nullable local_time, a time zone, an NTP flag and a list of NTP
 * servers.
 */
using System;
using System.Collections.Generic;

namespace 边缘网关lite版配置工具.Protocol
{
	public class get_dev_time_req
	{
		public System.DateTime local_time { get; set; }

		public string time_zone { get; set; }

		public int ntp_enable { get; set; }

		public  System.Collections.Generic.List<string> ntp_server { get; set; }




	}
}
