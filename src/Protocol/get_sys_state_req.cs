/*
 * Raw system status as received, with numbers carried as strings. get_sys_state_rep's setters
 * parse them, and remaining_memory has no setter there because that class computes it.
 */
namespace 边缘网关lite版配置工具.Protocol
{
    public class get_sys_state_req
    {
        public int running_time { get; set; }
        public string cpu_temprature { get; set; }
        public string cpu_utilization { get; set; }
        public string used_memory { get; set; }
        public string remaining_memory { get; set; }
        public string total_memory { get; set; }
        public string used_storage { get; set; }
        public string total_storage { get; set; }

    }
}
