using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using 边缘网关lite版配置工具;
using 边缘网关lite版配置工具.Protocol;

namespace GatewayTool.Tests
{
    /// <summary>
    /// The tool's UDP and FTP paths, through UDPSocket, FTPServer and the request and reply
    /// classes, against the gateway stand-in.
    /// </summary>
    [Collection("device")]
    public class DeviceTests
    {
        private readonly DeviceFixture fx;

        public DeviceTests(DeviceFixture fixture)
        {
            fx = fixture;
        }

        [Fact]
        public void ScanByAddressFindsTheDevice()
        {
            scan_dev_rep dev = fx.Scan();

            Assert.Equal("GW2026000001", dev.sn);
            Assert.Equal("EDGE-A412-010802L", dev.dev_type);
            Assert.Equal("127.0.0.1", dev.deviceIP);
            Assert.Equal("2.1", dev.protocolVer);
            // The two flags follow from dev_type alone; RulesTests expects true for both with this
            // type.
            Assert.True(dev.showGPRS && dev.showWifi);
        }

        [Fact]
        public async Task GetReadsTheDeviceState()
        {
            scan_dev_rep dev = fx.Scan();

            Assert.True(await fx.Udp.packageGetCMD<get_sys_state_req>(dev, 5));

            get_sys_state_rep state = JsonConvert.DeserializeObject<get_sys_state_rep>(fx.LastReply("get_sys_state_rep").data.ToString());
            Assert.Equal(0.375, state.memoryLoad);
            Assert.NotNull(state.runTime);
        }

        [Fact]
        public async Task SetOfAnArrayComesBackFromGet()
        {
            scan_dev_rep dev = fx.Scan();
            // Two ports go in one set request; the get reply returns them as an array in the same
            // order, rs232 at index 0 and rs485 at 1.
            set_serial_req[] serial = { new set_serial_req("rs232") { baud_rate = "19200" }, new set_serial_req("rs485") { baud_rate = "4800", check_bit = 2 } };

            Assert.True(await fx.Udp.packageSetCMD<set_serial_req>(dev, serial, 5));
            Assert.True(await fx.Udp.packageGetCMD<get_serial_req>(dev, 5));

            // The cast throws InvalidCastException if the reply data is not a JSON array.
            JArray got = (JArray)fx.LastReply("get_serial_rep").data;
            Assert.Equal("19200", got[0].ToObject<get_serial_rep>().baud_rate);
            Assert.Equal(2, got[1].ToObject<get_serial_rep>().check_bit);
        }

        [Fact]
        public async Task WrongPasswordGetsCode3AndFails()
        {
            scan_dev_rep dev = fx.Scan();
            // Only the password differs from a good scan result, so a failure can come only from
            // the password check.
            dev.password = "wrong1";

            // The device answers with code 3, and the call returns false.
            Assert.False(await fx.Udp.packageGetCMD<get_dev_time_req>(dev, 5));
            Assert.Equal(3, fx.LastReply("get_dev_time_rep").code);
            // The single-object set fails the same way; the reply code is checked only for the
            // array form below.
            Assert.False(await fx.Udp.packageSetCMD(dev, new set_sys_info_req { host_name = "x" }, 5));
            Assert.False(await fx.Udp.packageSetCMD(dev, new[] { new set_serial_req("rs232") }, 5));
            Assert.Equal(3, fx.LastReply("set_serial_rep").code);
        }

        [Fact]
        public async Task AnotherCommandsReplyDoesNotCount()
        {
            using (UdpClient peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // A peer that answers every command with a reply to another one,
                // from a thread of its own as a device would, not from the tool's thread pool.
                _ = Task.Factory.StartNew(() =>
                {
                    // The reply always names get_dev_time_rep with code 0, whatever was asked.
                    byte[] reply = Encoding.UTF8.GetBytes("{\"protocol\":\"get_dev_time_rep\",\"code\":0,\"data\":{}}");
                    // Runs until the using block closes peer and Receive throws, which ends the
                    // task.
                    while (true)
                    {
                        IPEndPoint from = null;
                        peer.Receive(ref from);
                        peer.Send(reply, reply.Length, from);
                    }
                }, TaskCreationOptions.LongRunning);
                scan_dev_rep dev = new scan_dev_rep { sn = "00", endPoint = peer.Client.LocalEndPoint };

                // Each of the first three calls gets a reply, but one meant for another command,
                // and must return false; the last asks for get_dev_time_rep, so the same reply
                // counts and it returns true.
                Assert.False(await fx.Udp.packageGetCMD<get_sys_state_req>(dev, 1));
                Assert.False(await fx.Udp.packageSetCMD(dev, new set_sys_info_req { host_name = "x" }, 1));
                Assert.False(await fx.Udp.packageSetCMD(dev, new[] { new set_serial_req("rs232") }, 1));
                Assert.True(await fx.Udp.packageGetCMD<get_dev_time_req>(dev, 1));
            }
        }

        [Fact]
        public async Task NoDeviceFailsAfterItsWait()
        {
            // A socket of its own, so nothing reaches the fixture's queue.
            UDPSocket udp = new UDPSocket(IPAddress.Loopback);
            udp.ReceiveMes += args => { };
            scan_dev_rep nobody = new scan_dev_rep { sn = "00", endPoint = new IPEndPoint(IPAddress.Loopback, 1026) };

            Assert.False(await udp.packageGetCMD<get_sys_state_req>(nobody, 1));
        }

        [Fact]
        public async Task LocalUpgradeDownloadsEveryFile()
        {
            scan_dev_rep dev = fx.Scan();
            string dir = Directory.CreateTempSubdirectory("gw-upgrade-").FullName;
            // The list names only firmware.bin, while the wait below compares every file in the
            // directory, upgrade.csv and app.tar included.
            File.WriteAllText(Path.Combine(dir, "upgrade.csv"), "name,md5\nfirmware.bin,0\n");
            // Holds 100000 bytes whose values repeat 0 to 255, since (byte)i keeps the low eight
            // bits: i = 256 gives 0.
            File.WriteAllBytes(Path.Combine(dir, "firmware.bin"), Enumerable.Range(0, 100000).Select(i => (byte)i).ToArray());
            File.WriteAllBytes(Path.Combine(dir, "app.tar"), new byte[] { 0, 255, 13, 10, 26 });
            FTPServer ftp = new FTPServer();
            ConcurrentQueue<string> states = new ConcurrentQueue<string>();
            ftp.ReceiveMes += (str, state) => states.Enqueue(state);
            ftp.updateFileDir = dir;
            // The server lets only this address log in, as FtpServerTests shows with 127.0.0.2.
            ftp.deviceIP = dev.deviceIP;
            // Points the device at the tool's own server and port; the device connects out to it
            // as an FTP client.
            local_upgrade_req req = new local_upgrade_req { server_ip = "127.0.0.1", server_port = ftp.port, file_path = "/", csv = "upgrade.csv" };

            Assert.True(await fx.Udp.packageSetCMD(dev, req, 5));

            // "发送完成" comes around the 226 reply, before the device has its copy on disk, so
            // the wait is for the copies themselves.
            DeviceFixture.WaitFor(() => Directory.GetFiles(dir).All(file => SameBytes(file, Path.Combine(fx.DeviceFiles, Path.GetFileName(file)))));
            Assert.Contains("设备接入", states);
        }

        /// <summary>
        /// Any IOException, such as a missing copy (FileNotFoundException) or one still held open,
        /// counts as not the same yet, so WaitFor keeps polling.
        /// </summary>
        private static bool SameBytes(string served, string copy)
        {
            try
            {
                return File.ReadAllBytes(served).SequenceEqual(File.ReadAllBytes(copy));
            }
            catch (IOException)
            {
                return false;
            }
        }

        [Fact]
        public async Task ExportConfigUploadsToTheChosenFile()
        {
            scan_dev_rep dev = fx.Scan();
            string dir = Directory.CreateTempSubdirectory("gw-export-").FullName;
            FTPServer ftp = new FTPServer();
            ConcurrentQueue<string> states = new ConcurrentQueue<string>();
            ftp.ReceiveMes += (str, state) => states.Enqueue(state);
            ftp.updateFileDir = dir;
            ftp.deviceIP = dev.deviceIP;
            // The upload is saved in dir under this name, which is how ZipFile.OpenRead below
            // finds it; req.zip is the name given to the device.
            ftp.updateFileName = "GW2026000001_V2.1.0_configuration.zip";
            export_config_req req = new export_config_req { server_ip = "127.0.0.1", server_port = ftp.port, file_path = "/", zip = "config.zip" };

            Assert.True(await fx.Udp.packageSetCMD(dev, req, 5));

            // Waits for the upload's end state rather than for a file, and the zip is read only
            // after that state is raised.
            DeviceFixture.WaitFor(() => states.Contains("上传完成"));
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(dir, ftp.updateFileName)))
            using (StreamReader sr = new StreamReader(zip.GetEntry("settings.json").Open()))
            {
                // This host name holds whatever order the tests run in, since every host_name set
                // in this class either uses a wrong password or goes to the peer.
                Assert.Equal("gateway-1", (string)JObject.Parse(sr.ReadToEnd())["sys_info"]["host_name"]);
            }
        }
    }
}
