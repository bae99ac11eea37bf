/*
 * Part of the gateway stand-in: the device's FTP client, in active mode (PORT), binary type.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GatewayDevice
{
    public class FtpSession : IDisposable
    {
        private readonly TcpClient control;
        private readonly StreamReader reader;
        private readonly StreamWriter writer;

        public FtpSession(string ip, int port)
        {
            control = new TcpClient(AddressFamily.InterNetwork);
            control.Connect(IPAddress.Parse(ip), port);
            NetworkStream stream = control.GetStream();
            reader = new StreamReader(stream, Encoding.UTF8);
            writer = new StreamWriter(stream, Encoding.UTF8) { AutoFlush = true, NewLine = "\r\n" };
            Expect("220");
            Command("USER gateway", "331");
            Command("PASS gateway", "230");
            Command("TYPE I", "2");
        }

        private string Expect(string code)
        {
            string line = reader.ReadLine();
            if (line == null || !line.StartsWith(code))
                throw new IOException("FTP server answered: " + line);
            return line;
        }

        private string Command(string command, string code)
        {
            writer.WriteLine(command);
            return Expect(code);
        }

        /// <summary>
        /// Opens a data port on this side, tells the server with PORT and sends the command; the
        /// server connects back for the transfer.
        /// </summary>
        private TcpClient OpenData(string command)
        {
            IPAddress local = ((IPEndPoint)control.Client.LocalEndPoint).Address;
            TcpListener listener = new TcpListener(local, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Command("PORT " + local.ToString().Replace('.', ',') + "," + (port >> 8) + "," + (port & 255), "200");
                Command(command, "150");
                return listener.AcceptTcpClient();
            }
            finally
            {
                listener.Stop();
            }
        }

        public byte[] Retrieve(string command)
        {
            MemoryStream content = new MemoryStream();
            using (TcpClient data = OpenData(command))
            {
                data.GetStream().CopyTo(content);
            }
            Expect("226");
            return content.ToArray();
        }

        public void Store(string file, byte[] content)
        {
            using (TcpClient data = OpenData("STOR " + file))
            {
                data.GetStream().Write(content, 0, content.Length);
                data.Client.Shutdown(SocketShutdown.Send);
            }
            Expect("226");
        }

        public void Dispose()
        {
            try
            {
                writer.WriteLine("QUIT");
            }
            catch (IOException)
            {
            }
            control.Close();
        }
    }
}
