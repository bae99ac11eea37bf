/*
 * The gateway stand-in's start: GatewayDevice [address] [--data device.json] [--files dir].
 * It answers on UDP 1025 at address (every address when none is given) until stopped.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace GatewayDevice
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            IPAddress address = IPAddress.Any;
            string data = Path.Combine(AppContext.BaseDirectory, "device.json");
            string files = "received";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data")
                    data = args[++i];
                else if (args[i] == "--files")
                    files = args[++i];
                else
                    address = IPAddress.Parse(args[i]);
            }
            using (Device device = new Device(address, data, files))
            {
                device.Start();
                Console.WriteLine("gateway stand-in on " + address + ":" + Device.Port + ", files in " + Path.GetFullPath(files));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
