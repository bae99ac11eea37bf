using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using Xunit;
using 边缘网关lite版配置工具;
using 边缘网关lite版配置工具.Protocol;

namespace GatewayTool.Tests
{
    /// <summary>
    /// The gateway stand-in on 127.0.0.1:1025 and the tool's UDPSocket on 127.0.0.1, joined as
    /// the window joins them: replies come in through ReceiveMes.
    /// </summary>
    public sealed class DeviceFixture : IDisposable
    {
        public GatewayDevice.Device Device { get; }
        public string DeviceFiles { get; } = Path.Combine(Path.GetTempPath(), "gw-device-" + Guid.NewGuid().ToString("N"));
        public UDPSocket Udp { get; } = new UDPSocket(IPAddress.Loopback);
        public ConcurrentQueue<UDPNetEventArgs> Replies { get; } = new ConcurrentQueue<UDPNetEventArgs>();

        public DeviceFixture()
        {
            Device = new GatewayDevice.Device(IPAddress.Loopback, Path.Combine(AppContext.BaseDirectory, "device.json"), DeviceFiles);
            Device.Start();
            Udp.ReceiveMes += args =>
            {
                // Dropping null bufs lets Scan and LastReply read a.buf without a null check.
                if (args.buf != null)
                    Replies.Enqueue(args);
            };
        }

        public DevAnswer LastReply(string protocol)
        {
            // Gives default when no reply of that protocol has come in yet.
            return Replies.Select(a => a.buf).LastOrDefault(a => a.protocol == protocol);
        }

        /// <summary>
        /// The scan by address as btn_Scan_Click sends it, read as udp_ReceiveMes reads the reply.
        /// </summary>
        public scan_dev_rep Scan()
        {
            Udp.sendScanByAddress("127.0.0").Wait();
            // Last throws InvalidOperationException when no scan reply is queued, which fails the
            // calling test.
            UDPNetEventArgs args = Replies.Last(a => a.buf.protocol == "scan_dev_rep");
            scan_dev_rep scan = JsonConvert.DeserializeObject<scan_dev_rep>(args.buf.data.ToString());
            scan.localUDP = args.netWork;
            scan.endPoint = args.endPoint;
            scan.protocolVer = args.buf.version;
            return scan;
        }

        /// <summary>
        /// Polls every 100 ms, at most seconds × 10 times (150 for the default 15), then checks
        /// once more, so the test fails only if the condition is still false after the wait.
        /// </summary>
        public static void WaitFor(Func<bool> done, int seconds = 15)
        {
            for (int i = 0; i < seconds * 10 && !done(); i++)
                Thread.Sleep(100);
            Assert.True(done());
        }

        public void Dispose()
        {
            Device.Dispose();
        }
    }

    [CollectionDefinition("device")]
    public class DeviceCollection : ICollectionFixture<DeviceFixture>
    {
    }
}
