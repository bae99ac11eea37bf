using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;
using 边缘网关lite版配置工具;

namespace GatewayTool.Tests
{
    /// <summary>
    /// The tool's FTP server as a client other than the stand-in meets it: the login, a failed
    /// command, passive mode, name listings and directory changes.
    /// </summary>
    public class FtpServerTests
    {
        private readonly string dir = Directory.CreateTempSubdirectory("gw-ftp-").FullName;
        private readonly FTPServer ftp = new FTPServer();

        public FtpServerTests()
        {
            ftp.updateFileDir = dir;
            // The login test shows that this is the source address allowed to log in.
            ftp.deviceIP = "127.0.0.1";
            // The server starts listening on its own thread.
            DeviceFixture.WaitFor(() =>
            {
                try
                {
                    // The using closes the probe connection at once; the probe only shows that the
                    // listener is up.
                    using (new TcpClient("127.0.0.1", ftp.port))
                        return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// A control connection from the given local address; each call sends a line and reads
        /// the reply.
        /// </summary>
        private sealed class Client : IDisposable
        {
            private readonly TcpClient tcp;
            private readonly StreamReader reader;
            private readonly StreamWriter writer;

            public Client(int port, string from = "127.0.0.1")
            {
                tcp = new TcpClient(new IPEndPoint(IPAddress.Parse(from), 0));
                tcp.Connect(IPAddress.Loopback, port);
                // A reply that never comes makes ReadLine throw an IOException after 5 seconds
                // instead of hanging the test.
                tcp.ReceiveTimeout = 5000;
                reader = new StreamReader(tcp.GetStream(), Encoding.ASCII);
                writer = new StreamWriter(tcp.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                // The greeting is read here so that the first Send gets the reply to its own
                // command.
                Assert.StartsWith("220", reader.ReadLine());
            }

            public string Send(string line)
            {
                writer.WriteLine(line);
                // Reads one line, so each command under test must answer in a single line.
                return reader.ReadLine();
            }

            public void Login()
            {
                Assert.StartsWith("331", Send("USER gateway"));
                Assert.StartsWith("230", Send("PASS gateway"));
            }

            /// <summary>
            /// PASV, then the command over the data connection at the address the reply names:
            /// the one this client reached the server by.
            /// </summary>
            public string Passive(string command)
            {
                string reply = Send("PASV");
                Assert.StartsWith("227", reply);
                // From a reply like "227 Entering Passive Mode (127,0,0,1,195,80)" this takes the
                // six numbers after the parenthesis: four address bytes and two port bytes.
                string[] h = reply.Substring(reply.IndexOf('(') + 1).TrimEnd(')').Split(',');
                Assert.Equal("127,0,0,1", string.Join(",", h, 0, 4));
                using (TcpClient data = new TcpClient())
                {
                    // Shift binds tighter than or, so the port is h[4] × 256 + h[5]; 195 and 80
                    // give 50000.
                    data.Connect(IPAddress.Parse(string.Join(".", h, 0, 4)), int.Parse(h[4]) << 8 | int.Parse(h[5]));
                    // The data connection is opened before the command is sent, so it is already
                    // in place when the server answers 150.
                    writer.WriteLine(command);
                    Assert.StartsWith("150", reader.ReadLine());
                    // ReadToEnd returns when the server closes the data connection, and only then
                    // is the 226 on the control connection read.
                    string text = new StreamReader(data.GetStream()).ReadToEnd();
                    Assert.StartsWith("226", reader.ReadLine());
                    return text;
                }
            }

            public void Dispose()
            {
                tcp.Close();
            }
        }

        [Fact]
        public void OnlyTheChosenDeviceLogsIn()
        {
            using (Client other = new Client(ftp.port, "127.0.0.2"))
            {
                Assert.StartsWith("331", other.Send("USER gateway"));
                Assert.StartsWith("530", other.Send("PASS gateway"));
                // Without a login the command gets 501 and is not carried out.
                Assert.StartsWith("501", other.Send("RETR upgrade.csv"));
            }
            // The refused client does not stop the chosen address from logging in afterward.
            using (Client device = new Client(ftp.port))
            {
                device.Login();
            }
        }

        [Fact]
        public void AFailedCommandIsAnswered()
        {
            using (Client device = new Client(ftp.port))
            {
                device.Login();
                Assert.StartsWith("550", device.Send("RETR missing.bin"));
                // After the 550 the session still works, and the current directory is still the
                // root.
                Assert.StartsWith("257 '/'", device.Send("PWD"));
            }
        }

        [Fact]
        public void PassiveNameListingSendsTheNames()
        {
            File.WriteAllText(Path.Combine(dir, "a.bin"), "content of a");
            File.WriteAllText(Path.Combine(dir, "b.bin"), "content of b");
            using (Client device = new Client(ftp.port))
            {
                device.Login();
                string names = device.Passive("NLST");

                // Splitting on both CR and LF and dropping empty parts accepts either line ending;
                // sorting makes the listing's order irrelevant.
                Assert.Equal(new[] { "a.bin", "b.bin" }, names.Split('\r', '\n').Where(a => a != "").OrderBy(a => a));
            }
        }

        [Fact]
        public void DirectoryChangesAndListingsKeepThePath()
        {
            Directory.CreateDirectory(Path.Combine(dir, "sub", "inner"));
            File.WriteAllText(Path.Combine(dir, "sub", "inner", "deep.txt"), "deep");
            using (Client device = new Client(ftp.port))
            {
                device.Login();
                Assert.StartsWith("250", device.Send("CWD sub"));
                // Two relative changes nest, so the path becomes /sub/inner/.
                Assert.StartsWith("250", device.Send("CWD inner"));

                // The -l argument to LIST still gives a listing of the current directory.
                Assert.Contains("deep.txt", device.Passive("LIST -l"));
                Assert.StartsWith("257 '/sub/inner/'", device.Send("PWD"));
                // RETR takes the name relative to the current directory.
                Assert.Equal("deep", device.Passive("RETR deep.txt").Trim());
            }
        }
    }
}
