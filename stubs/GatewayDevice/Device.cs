/*
 * Stand-in for the edge gateway, a device that is not rebuilt here. It plays the device's side of
 * the tool so the tool's own code runs on a desk with no gateway: the JSON commands on UDP 1025,
 * settings kept in memory (starting from device.json), and the file jobs as an FTP client of the
 * tool's FTP server in active mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace GatewayDevice
{
    public class Device : IDisposable
    {
        public const int Port = 1025;

        private readonly JObject state;
        private readonly string fileDir;
        private readonly UdpClient udp;
        private readonly DateTime started = DateTime.Now;
        private readonly List<string> commandLog = new List<string>();
        private TimeSpan clockOffset = TimeSpan.Zero;
        private volatile bool running;

        /// <summary>
        /// dataFile holds the starting settings, one entry per get; fetched files land in fileDir.
        /// </summary>
        public Device(IPAddress address, string dataFile, string fileDir)
        {
            state = JObject.Parse(File.ReadAllText(dataFile));
            this.fileDir = fileDir;
            Directory.CreateDirectory(fileDir);
            udp = new UdpClient(new IPEndPoint(address, Port));
        }

        public void Start()
        {
            running = true;
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            running = false;
            udp.Close();
        }

        private void Run()
        {
            while (running)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] buf;
                try
                {
                    buf = udp.Receive(ref from);
                }
                catch (Exception)
                {
                    if (!running)
                        return;
                    continue;
                }
                try
                {
                    Action after;
                    string reply = Handle(Encoding.UTF8.GetString(buf), from, out after);
                    byte[] answer = Encoding.UTF8.GetBytes(reply);
                    udp.Send(answer, answer.Length, from);
                    if (after != null)
                    {
                        Task.Run(() => FileJob(after));
                    }
                }
                catch (Exception ex)
                {
                    Log(from + " bad request: " + ex.Message);
                }
            }
        }

        private void FileJob(Action job)
        {
            try
            {
                job();
            }
            catch (Exception ex)
            {
                Log("file job failed: " + ex.Message);
            }
        }

        private void Log(string line)
        {
            line = DateTime.Now.ToString("HH:mm:ss") + " " + line;
            Console.WriteLine(line);
            lock (commandLog)
            {
                commandLog.Add(line);
            }
        }

        private string Answer(string protocol, int code, JToken data)
        {
            JObject reply = new JObject();
            reply["sn"] = state["sys_info"]["sn"];
            reply["protocol"] = protocol;
            reply["version"] = state["protocol_version"];
            reply["code"] = code;
            reply["data"] = data;
            return reply.ToString(Newtonsoft.Json.Formatting.None);
        }

        private string Handle(string text, IPEndPoint from, out Action after)
        {
            after = null;
            JObject req = JObject.Parse(text);
            string name = (string)req["protocol"];
            JToken data = req["data"];
            string rep = name.EndsWith("_req") ? name.Substring(0, name.Length - 4) + "_rep" : name;
            Log(from + " " + name);
            lock (state)
            {
                if (name != "scan_dev_req" && (string)req["password"] != (string)state["password"])
                {
                    return Answer(rep, 3, null);
                }
                switch (name)
                {
                    case "scan_dev_req":
                        return Answer(rep, 0, state["sys_info"]);
                    case "get_sys_state_req":
                        JObject sys = (JObject)state["sys_state"].DeepClone();
                        sys["running_time"] = (int)(DateTime.Now - started).TotalSeconds;
                        return Answer(rep, 0, sys);
                    case "get_dev_time_req":
                        JObject time = (JObject)state["dev_time"].DeepClone();
                        time["local_time"] = (DateTime.Now + clockOffset).ToString("yyyy-MM-dd HH:mm:ss");
                        return Answer(rep, 0, time);
                    case "set_dev_time_req":
                        string localTime = (string)data["local_time"];
                        if (!string.IsNullOrEmpty(localTime))
                        {
                            clockOffset = DateTime.Parse(localTime, CultureInfo.InvariantCulture) - DateTime.Now;
                        }
                        state["dev_time"] = Merge(state["dev_time"], data);
                        return Answer(rep, 0, null);
                    case "set_sys_pwd_req":
                        state["password"] = data["new_password"];
                        return Answer(rep, 0, null);
                    case "set_sys_info_req":
                        state["sys_info"] = Merge(state["sys_info"], data);
                        return Answer(rep, 0, null);
                    case "reboot_dev_req":
                    case "who_am_i_req":
                        return Answer(rep, 0, null);
                    case "ping_net_req":
                        return Answer(rep, 0, new JObject { ["result"] = PingAddress((string)data["address"]) });
                    case "scan_wifi_req":
                        return Answer(rep, 0, new JObject { ["list"] = WifiList() });
                    case "scan_spider_req":
                        JArray spider = (JArray)state["spider"];
                        foreach (JToken found in state["spider_found"])
                        {
                            if (!spider.Any(a => (int)a["address"] == (int)found["address"]))
                                spider.Add(found.DeepClone());
                        }
                        return Answer(rep, 0, null);
                    case "del_spider_req":
                        HashSet<int> gone = new HashSet<int>(data["address"].Select(a => (int)a));
                        state["spider"] = new JArray(state["spider"].Where(a => !gone.Contains((int)a["address"])));
                        return Answer(rep, 0, null);
                    case "local_upgrade_req":
                        after = () => FetchUpgrade(data);
                        return Answer(rep, 0, null);
                    case "import_config_rep":
                        after = () => ImportConfig(data);
                        return Answer(rep, 0, null);
                    case "import_openvpn_req":
                        after = () => Fetch(data, (string)data["zip"]);
                        return Answer(rep, 0, null);
                    case "export_config_req":
                        after = () => Upload(data, (string)data["zip"], ExportConfig());
                        return Answer(rep, 0, null);
                    case "export_controller_log_req":
                        after = () => Upload(data, (string)data["file_name"], CommandLogText());
                        return Answer(rep, 0, null);
                }
                string key = name.Length > 8 ? name.Substring(4, name.Length - 8) : "";
                if (name.StartsWith("get_") && name.EndsWith("_req") && state[key] != null)
                {
                    return Answer(rep, 0, state[key]);
                }
                if (name.StartsWith("set_") && name.EndsWith("_req") && data != null)
                {
                    state[key] = Merge(state[key], data);
                    return Answer(rep, 0, null);
                }
                return Answer(rep, 1, null);
            }
        }

        /// <summary>
        /// A set replaces what it names and keeps what only the device reports (mac, net_state).
        /// An array is replaced item by item, so a shorter list drops the rest.
        /// </summary>
        private static JToken Merge(JToken old, JToken set)
        {
            JsonMergeSettings settings = new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace };
            if (old is JArray oldArray && set is JArray setArray)
            {
                JArray merged = new JArray();
                for (int i = 0; i < setArray.Count; i++)
                {
                    merged.Add(Merge(i < oldArray.Count ? oldArray[i] : null, setArray[i]));
                }
                return merged;
            }
            if (old is JObject oldObject && set is JObject)
            {
                JObject merged = (JObject)oldObject.DeepClone();
                merged.Merge(set, settings);
                return merged;
            }
            return set.DeepClone();
        }

        private static string PingAddress(string address)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    PingReply reply = ping.Send(address, 2000);
                    return "PING " + address + ": " + reply.Status + (reply.Status == IPStatus.Success ? " time=" + reply.RoundtripTime + "ms" : "");
                }
            }
            catch (Exception ex)
            {
                return "PING " + address + ": " + (ex.InnerException ?? ex).Message;
            }
        }

        /// <summary>
        /// The scan in iwlist's text form: an ESSID line (bytes above 0x7F as \xHH) with its
        /// Quality line right after it.
        /// </summary>
        private string WifiList()
        {
            StringBuilder sb = new StringBuilder();
            int cell = 1;
            foreach (JToken wifi in state["wifi_scan"])
            {
                StringBuilder essid = new StringBuilder();
                foreach (byte b in Encoding.UTF8.GetBytes((string)wifi["essid"]))
                {
                    essid.Append(b < 0x80 ? ((char)b).ToString() : "\\x" + b.ToString("X2"));
                }
                int quality = (int)wifi["quality"];
                // Each Address is built from the cell number, unlike a real iwlist scan, which
                // reports each access point's own MAC.
                sb.Append("Cell " + cell.ToString("00") + " - Address: 02:00:00:00:00:" + cell.ToString("X2") + "\n");
                sb.Append("          ESSID:\"" + essid + "\"\n");
                sb.Append("          Quality=" + quality + "/100  Signal level=" + (quality / 2 - 100) + " dBm\n");
                cell++;
            }
            return sb.ToString();
        }

        private void FetchUpgrade(JToken req)
        {
            string csv = (string)req["csv"];
            using (FtpSession ftp = new FtpSession((string)req["server_ip"], (int)req["server_port"]))
            {
                string listing = Encoding.UTF8.GetString(ftp.Retrieve("LIST"));
                List<string> names = listing.Split('\n').Where(a => a.StartsWith("-"))
                    .Select(a => a.Split('\t').Last().Trim()).Where(a => a != csv).ToList();
                names.Insert(0, csv);
                foreach (string file in names)
                {
                    File.WriteAllBytes(Path.Combine(fileDir, file), ftp.Retrieve("RETR " + file));
                    Log("upgrade file received: " + file);
                }
            }
        }

        private byte[] Fetch(JToken req, string file)
        {
            byte[] content;
            using (FtpSession ftp = new FtpSession((string)req["server_ip"], (int)req["server_port"]))
            {
                content = ftp.Retrieve("RETR " + file);
            }
            File.WriteAllBytes(Path.Combine(fileDir, file), content);
            Log("file received: " + file);
            return content;
        }

        private void Upload(JToken req, string file, byte[] content)
        {
            using (FtpSession ftp = new FtpSession((string)req["server_ip"], (int)req["server_port"]))
            {
                ftp.Store(file, content);
            }
            Log("file sent: " + file);
        }

        /// <summary>
        /// A configuration zip holds settings.json: every setting but the password.
        /// </summary>
        private byte[] ExportConfig()
        {
            JObject settings;
            lock (state)
            {
                settings = (JObject)state.DeepClone();
            }
            settings.Remove("password");
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                using (StreamWriter sw = new StreamWriter(zip.CreateEntry("settings.json").Open()))
                {
                    sw.Write(settings.ToString());
                }
                return ms.ToArray();
            }
        }

        private void ImportConfig(JToken req)
        {
            byte[] content = Fetch(req, (string)req["zip"]);
            using (ZipArchive zip = new ZipArchive(new MemoryStream(content), ZipArchiveMode.Read))
            using (StreamReader sr = new StreamReader(zip.GetEntry("settings.json").Open()))
            {
                JObject settings = JObject.Parse(sr.ReadToEnd());
                lock (state)
                {
                    foreach (JProperty p in settings.Properties().Where(a => a.Name != "password"))
                    {
                        state[p.Name] = p.Value;
                    }
                }
            }
            Log("configuration imported");
        }

        private byte[] CommandLogText()
        {
            lock (commandLog)
            {
                return Encoding.UTF8.GetBytes(string.Join("\n", commandLog) + "\n");
            }
        }
    }
}
