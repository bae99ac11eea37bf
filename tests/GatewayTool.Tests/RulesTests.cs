/*
 * Unit tests of the rules the tool's pages rest on, with no device or network: the flags and
 * figures derived in protocol classes, the Validates checks and the Config store. Most cases go
 * through Newtonsoft.Json, either deserializing the fields a device sends or serializing a
 * request. This shows which properties are sent and which are only computed from them.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using 边缘网关lite版配置工具;
using 边缘网关lite版配置工具.FUNC;
using 边缘网关lite版配置工具.Protocol;

namespace GatewayTool.Tests
{
    /// <summary>
    /// The rules the jobs rest on: which tabs a model shows, the address and password checks,
    /// the figures the status page shows, the Modbus upload interval, the LoRa slave list, the
    /// device clock and the saved settings.
    /// </summary>
    public class RulesTests
    {
        [Theory]
        [InlineData("EDGE-A54G-000811L", false, true)]
        [InlineData("EDGE-A412-010802L", true, true)]
        [InlineData("EDGE-Tool kit-001", true, true)]
        [InlineData("EDGE-A405-010800L", true, false)]
        public void DevTypeDecidesMobileAndWifiTabs(string devType, bool gprs, bool wifi)
        {
            // Only dev_type is set, so the two flags come from it alone.
            scan_dev_rep dev = JsonConvert.DeserializeObject<scan_dev_rep>("{\"dev_type\":\"" + devType + "\"}");

            Assert.Equal(gprs, dev.showGPRS);
            Assert.Equal(wifi, dev.showWifi);
        }

        [Fact]
        public void ValidatesAddressesAndPasswords()
        {
            Assert.True(Validates.validateIPAddress("192.168.1.254"));
            // 256 is outside the byte range and three parts are too few; empty and null give false
            // rather than throwing.
            Assert.False(Validates.validateIPAddress("192.168.1.256"));
            Assert.False(Validates.validateIPAddress("192.168.1"));
            Assert.False(Validates.validateIPAddress(""));
            Assert.False(Validates.validateIPAddress(null));

            Assert.True(Validates.validatePassword("abcd1234", 8));
            // Seven characters fail where eight pass, and a space fails even at nine characters.
            Assert.False(Validates.validatePassword("abc1234", 8));
            Assert.False(Validates.validatePassword("abcd 1234", 8));
            Assert.False(Validates.validatePassword(null, 8));
        }

        [Fact]
        public void SysStateFiguresBecomeNumbersAndFractions()
        {
            get_sys_state_rep state = JsonConvert.DeserializeObject<get_sys_state_rep>(
                "{\"cpu_utilization\":\"37.5\",\"used_memory\":\"64\",\"total_memory\":\"256\",\"used_storage\":\"5\",\"total_storage\":\"0\"}");

            // "37.5" is a percentage, so it becomes 0.375; memory 64 of 256 gives 0.25 and 192
            // remaining.
            Assert.Equal(0.375, state.cpuLoad);
            Assert.Equal(0.25, state.memoryLoad);
            Assert.Equal(192, state.remaining_memory);
            // A total storage of "0" gives 0 rather than a division by zero.
            Assert.Equal(0, state.storageLoad);

            // Text that is not a number also gives 0.
            state.cpu_utilization = "n/a";
            Assert.Equal(0, state.cpuLoad);
        }

        [Fact]
        public void ModbusUploadIntervalIsSentInMilliseconds()
        {
            set_modbus_parm_req set = new set_modbus_parm_req();
            // timeUnit[1] turns 2.5 into 2500, so it counts 1000 ms a unit; timeUnit[2] turns 5
            // into 300000, so 60000 ms a unit.
            set.unit = set.timeUnit[1];
            set.intervalWithUnit = 2.5;
            Assert.Equal(2500, set.collect_interval);

            // Here the interval is set before the unit, the reverse of above; both orders give the
            // right collect_interval.
            set.intervalWithUnit = 5;
            set.unit = set.timeUnit[2];
            Assert.Equal(300000, set.collect_interval);

            // Only collect_interval goes out in the request; the page's interval and unit are left
            // out of the JSON.
            JObject sent = JObject.FromObject(set);
            Assert.Equal(300000, (int)sent["collect_interval"]);
            Assert.Null(sent["intervalWithUnit"]);
            Assert.Null(sent["unit"]);

            // The reply side picks the unit: 500 stays in milliseconds, while 15500 shows as 15
            // seconds with the 500 ms remainder dropped.
            Assert.Equal("500" + InnerStrings.DevStateRunTimeMilliSecond, new get_modbus_parm_rep { collect_interval = 500 }.intervalWithUnit);
            Assert.Equal("15" + InnerStrings.DevStateRunTimeSecond, new get_modbus_parm_rep { collect_interval = 15500 }.intervalWithUnit);
        }

        [Fact]
        public void LoraSlaveListProjectsAndSorts()
        {
            set_lora_req set = new set_lora_req();
            set.addrItem.Add(new AddressItem { addr = 7 });
            set.addrItem.Add(new AddressItem { addr = 3 });
            string json = JsonConvert.SerializeObject(set);
            // addrItem goes out as subset in insertion order, 7 then 3, unsorted; addrItem itself
            // is not written.
            Assert.Equal(new[] { 7, 3 }, JObject.Parse(json)["subset"].ToObject<int[]>());
            Assert.Null(JObject.Parse(json)["addrItem"]);

            // The parameter file import reads the same text back into a new request.
            set_lora_req imported = JsonConvert.DeserializeObject<set_lora_req>(json);
            Assert.Equal(new[] { 7, 3 }, imported.subset);

            get_lora_rep got = JsonConvert.DeserializeObject<get_lora_rep>("{\"subset\":[9,2,5]}");
            // The reply's list is sorted and joined with semicolons: [9,2,5] gives "2;5;9".
            Assert.Equal("2;5;9", got.subsetToString);
        }

        [Fact]
        public void DeviceTimeKeepsItsOffsetFromThePcClock()
        {
            get_dev_time_rep time = new get_dev_time_rep();
            // A new reply has no time until one is set.
            Assert.Null(time.local_time);

            time.local_time = DateTime.Now.AddHours(1);
            // Setting null keeps the offset from the PC clock taken when the time was set, so
            // reading returns the PC clock plus one hour; the range allows six seconds either way.
            time.local_time = null;
            Assert.InRange((time.local_time.Value - DateTime.Now).TotalMinutes, 59.9, 60.1);

            time.ntp_server = new System.Collections.Generic.List<string> { "a.org", "b.org" };
            // The list shows joined by spaces, and text set there is split on spaces back into the
            // list.
            Assert.Equal("a.org b.org", time.NTPServer);
            time.NTPServer = "c.org d.org";
            Assert.Equal(new[] { "c.org", "d.org" }, time.ntp_server);
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            Config.saveConfig(new LangFile { name = "English", path = "/langs/English.xaml" }, "LangFile");
            LangFile loaded = new LangFile();
            // loadConfig fills an existing object with what saveConfig stored under the same key.
            Config.loadConfig(loaded, "LangFile");
            Assert.Equal("English", loaded.name);
            Assert.Equal("/langs/English.xaml", loaded.path);

            Config.AddUpdateAppSettings("AutoCheckUpdate", "True");
            // A value written with AddUpdateAppSettings is read back by ReadSetting under the same
            // key.
            Assert.Equal("True", Config.ReadSetting("AutoCheckUpdate"));
        }
    }
}
