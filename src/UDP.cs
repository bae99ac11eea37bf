/*
 * Finds and configures devices over UDP with JSON messages. Each UDPSocket binds a
 * broadcast-enabled socket to one local address. A background thread turns every incoming datagram
 * into a DevAnswer, keeps it as the latest answer and raises ReceiveMes. The scan and command
 * methods share one busy flag: each waits for it through waitSending, sends, polls the latest
 * answer until its own reply arrives or time runs out, then clears the flag. Sent text and send
 * errors also go out through ReceiveMes, so one event stream logs both directions.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using 边缘网关lite版配置工具.FUNC;
using 边缘网关lite版配置工具.Protocol;

namespace 边缘网关lite版配置工具
{
    #region 事件
    /// <summary>
    /// Carries one logged message: the socket it passed through, the remote end point, the parsed
    /// answer (null for sent text and errors) and the raw text with a direction prefix.
    /// </summary>
    public class UDPNetEventArgs : EventArgs
    {
        #region 属性
        private UDPSocket _netWork;

        public UDPSocket netWork
        {
            get { return _netWork; }
            set { _netWork = value; }
        }

        private EndPoint _endPoint;
        public EndPoint endPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }

        private DevAnswer _buf;
        public DevAnswer buf
        {
            get { return _buf; }
            set { _buf = value; }
        }

        private string _raw;
        public string raw
        {
            get { return _raw; }
            set { _raw = value; }
        }
        #endregion



        public UDPNetEventArgs(UDPSocket n, EndPoint e, DevAnswer m, string r)
        {
            _netWork = n;
            _endPoint = e;
            _buf = m;
            _raw = r;
        }
    }
    #endregion
    public class UDPSocket
    {
        public delegate void ReceiveClientMes(UDPNetEventArgs args);
        /// <summary>
        /// Raised on the receive thread for incoming answers and on the sender's thread for sends
        /// and errors, so a handler that touches WPF controls has to marshal to the dispatcher.
        /// </summary>
        public event ReceiveClientMes ReceiveMes;
        private Socket udpBroadCast = null;
        private IPAddress serverIP = null;
        /// <summary>
        /// Busy flag shared by every scan and command on this socket. It stays set while one is in
        /// flight and is cleared when that one finishes or times out.
        /// </summary>
        public bool sending = false;
        /// <summary>
        /// receive and answer are written by the receive thread and read by the polling loops. Each
        /// command clears receive before sending, so a reply that arrived earlier cannot end its
        /// wait.
        /// </summary>
        private bool receive = false;
        private DevAnswer answer = null;

        public UDPSocket(IPAddress ipa)
        {
            serverIP = ipa;
            udpBroadCast = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            udpBroadCast.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            // Port 0 lets the system choose a free local port; device replies come back to this
            // address and port.
            udpBroadCast.Bind(new IPEndPoint(ipa, 0));

            // A background thread, so it does not keep the process alive when the application
            // exits.
            Thread thread = new Thread(UdpReceiveData);
            thread.IsBackground = true;
            thread.Start();
        }
        public override string ToString()
        {
            return serverIP.ToString();
        }

        public IPAddress getIP
        {
            get
            {
                return serverIP;
            }
        }

        private void UdpReceiveData()
        {
            // Loops for the life of the object. Any exception, including a rethrown parse error,
            // is swallowed by the outer catch, and the next datagram is awaited.
            while (udpBroadCast != null)
            {
                try
                {
                    EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                    // A 1 MB buffer is allocated for each datagram, and only the bytes received
                    // are copied out before decoding as UTF-8.
                    byte[] buffer = new byte[1024 * 1024];
                    int num = udpBroadCast.ReceiveFrom(buffer, ref ep);

                    byte[] receiveBuffer = new byte[num];
                    Array.Copy(buffer, receiveBuffer, num);
                    if (num > 0)
                    {
                        string tmp = Encoding.UTF8.GetString(receiveBuffer);
                        try
                        {
                            // answer is overwritten by every datagram that parses, whatever its
                            // protocol, which is why the polling loops check the protocol name.
                            answer = JsonConvert.DeserializeObject<DevAnswer>(tmp);

                            if (answer != null)
                            {
                                // receive is set only when ReceiveMes has a subscriber; without
                                // one, no command ever sees its reply and each one times out.
                                if (ReceiveMes != null)
                                {
                                    receive = true;
                                    ReceiveMes(new UDPNetEventArgs(this, ep, answer, "接收:" + tmp));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                            throw;
                        }
                    }
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Waits at most 100 × 100 ms = 10 s for another command to clear the flag. True means it
        /// is still busy, and the caller gives up. False means the flag is now set for the caller:
        /// the check and the set are one step, so two commands never both pass.
        /// </summary>
        private Task<bool> waitSending()
        {
            return Task.Run(() =>
             {
                 for (int i = 0; i < 100; i++)
                 {
                     lock (this)
                     {
                         if (sending == false)
                         {
                             sending = true;
                             return false;
                         }
                     }
                     Thread.Sleep(100);
                 }
                 return true;
             });
        }

        public async Task sendScan()
        {
            if (await waitSending() == true)
                return;
            sending = true;
            // Sends one scan request to the limited broadcast address on port 1025. The flag then
            // stays set for one second while replies arrive, and the results reach callers only
            // through ReceiveMes.
            IPEndPoint iep = new IPEndPoint(IPAddress.Broadcast, 1025);
            string cmd = getCmdPackage.getCmd<scan_dev_req>("00", "123456");
            sendMessage(iep, cmd);
            await Task.Delay(1000);
            sending = false;
        }

        public async Task sendScanByAddress(string ipBefore)
        {
            if (await waitSending() == true)
                return;
            sending = true;
            string cmd = getCmdPackage.getCmd<scan_dev_req>("00", "123456");
            IPAddress tmpipaddress = null;
            IPEndPoint iep;
            for (int i = 0; i < 256; i++)
            {
                if (IPAddress.TryParse(ipBefore + "." + i.ToString(), out tmpipaddress) == false)
                    continue;
                iep = new IPEndPoint(tmpipaddress, 1025);
                sendMessage(iep, cmd);
            }
            await Task.Delay(2000);
            sending = false;
        }

        public async Task<bool> packageSetCMD<T>(scan_dev_rep dev, T obj, int delay = 5) where T : class
        {
            if (await waitSending() == true)
                return false;
            sending = true;
            // The command is built with the serial number and password from the device's scan
            // reply, and goes to the end point stored in that reply.
            string cmd = setCmdPackage.setCmd<T>(obj, dev.sn, dev.password);
            receive = false;
            if (!sendMessage(dev.endPoint, cmd))
            {
                sending = false;
                return false;
            }

            // delay is in seconds, polled every 100 ms: the default 5 gives 50 polls. The loop
            // stops early when the reply protocol, minus "_rep", equals the type name minus "_req"
            // ("abc_rep" matches abc_req; import_config_rep, a request named like a reply, matches
            // its own name).
            bool suc = false;
            for (int i = 0; i < delay * 10; i++)
            {
                if (receive && answer != null && answer.protocol != null && answer.protocol.Replace("_rep", "") == typeof(T).Name.Replace("_req", "").Replace("_rep", ""))
                {
                    // Only the command's own reply counts, and only with code 0.
                    suc = answer.code == 0;
                    break;
                }
                Thread.Sleep(100);
            }
            sending = false;
            return suc;
        }

        public async Task<bool> packageSetCMD<T>(scan_dev_rep dev, T[] obj, int delay = 5) where T : class
        {
            if (await waitSending() == true)
                return false;
            sending = true;
            // Same as the single-object overload, except that an array of objects is packaged into
            // one command.
            string cmd = setCmdPackage.setCmd<T>(obj, dev.sn, dev.password);
            receive = false;
            if (!sendMessage(dev.endPoint, cmd))
            {
                sending = false;
                return false;
            }

            bool suc = false;
            for (int i = 0; i < delay * 10; i++)
            {
                if (receive && answer != null && answer.protocol != null && answer.protocol.Replace("_rep", "") == typeof(T).Name.Replace("_req", "").Replace("_rep", ""))
                {
                    suc = answer.code == 0;
                    break;
                }
                Thread.Sleep(100);
            }
            sending = false;
            return suc;
        }

        public async Task<bool> packageGetCMD<T>(scan_dev_rep dev, int delay = 5) where T : class
        {
            if (await waitSending())
                return false;
            sending = true;
            string cmd = getCmdPackage.getCmd<T>(dev.sn, dev.password);
            receive = false;
            if (!sendMessage(dev.endPoint, cmd))
            {
                sending = false;
                return false;
            }

            bool suc = false;
            for (int i = 0; i < delay * 10; i++)
            {
                // Unlike the set commands, only "_req" is stripped from the type name, so T named
                // abc_req matches a reply protocol abc_rep. A nonzero code returns false at once.
                if (receive && answer != null && answer.protocol != null && answer.protocol.Replace("_rep", "") == typeof(T).Name.Replace("_req", ""))
                {
                    if (answer.code != 0)
                    {
                        sending = false;
                        return false;
                    }
                    suc = true;
                    break;
                }

                Thread.Sleep(100);
            }
            sending = false;
            // Only the command's own reply counts; another one in the window leaves suc false.
            return suc;
        }

        public bool sendMessage(EndPoint endPoint, string buf)
        {
            // The send is logged through ReceiveMes even when it failed, so a failure raises the
            // error event first and then this one.
            bool state = sendMessage(endPoint, Encoding.UTF8.GetBytes(buf));
            if (ReceiveMes != null)
                ReceiveMes(new UDPNetEventArgs(this, endPoint, null, "发送:" + buf));
            return state;
        }

        public bool sendMessage(EndPoint endPoint, byte[] buf)
        {
            try
            {
                // Returns false instead of throwing, and reports the exception message through
                // ReceiveMes.
                udpBroadCast.SendTo(buf, endPoint);
                return true;
            }
            catch (Exception e)
            {
                if (ReceiveMes != null)
                    ReceiveMes(new UDPNetEventArgs(this, endPoint, null, "错误:" + e.Message));
                return false;
            }
        }


    }
}
