// Stand-in for the DDNS server process:
//   mono DdnsServer.exe [--address 127.0.0.1] [--port 7016]
// The media gateway finds it through its DDNS_URL setting (config.ini) = the address; the port is
// the protocol's 7016 (018 DdnsManager DDNS_REGI_PORT). Port 0 picks a free port.
using System;
using System.Net;
using System.Threading;

namespace DdnsStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            IPAddress address = IPAddress.Loopback;
            int port = 7016;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--address": address = IPAddress.Parse(args[i + 1]); break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("usage: DdnsServer.exe [--address A] [--port N]");
                        return 2;
                }
            }
            DdnsServer server = new DdnsServer(address, port);
            server.Start();
            Console.WriteLine("DDNS stand-in: {0}:{1}", address, server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
