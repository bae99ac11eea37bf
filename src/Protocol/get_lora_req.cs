/*
 * Plain radio request with function, addr, channel and a subset list of ints, without change
 * notification.
 */
using System.Collections.Generic;

namespace 边缘网关lite版配置工具.Protocol
{
	public class get_lora_req
	{
        public int function { get; set; }

        public int addr { get; set; }

        public int channel { get; set; }

        public List<int> subset { get; set; }

	}
}
