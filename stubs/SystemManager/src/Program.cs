// Stand-in for the System Manager server process: REST on 127.0.0.1 (plain port and SSL port) and
// the message broker on 127.0.0.1:61616, answering from a JSON data file.
//   mono SystemManager.exe [--data FILE] [--port N] [--ssl-port N] [--mq-port N]
// Ports default to the setting 023 DataService reads: registry
// HKLM\SOFTWARE\[Wow6432Node\]Fensafen\Velnelor\TSM-2100\Mgmt, DWORD values SMPort (else 9999) and
// SMSSLPort (else 9991); the broker port is DataService's 61616. Port 0 picks a free port.
using System;
using System.IO;
using System.Net;
using System.Threading;
using Apache.NMS.Loopback;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace SystemManagerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemManager.json");
            int port = RegistryPort("SMPort", 9999);
            int sslPort = RegistryPort("SMSSLPort", 9991);
            int mqPort = 61616;

            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data": dataFile = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--ssl-port": sslPort = int.Parse(args[i + 1]); break;
                    case "--mq-port": mqPort = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine("usage: SystemManager.exe [--data FILE] [--port N] [--ssl-port N] [--mq-port N]");
                        return 2;
                }
            }

            JObject data = JObject.Parse(File.ReadAllText(dataFile));
            DomainCertificate certificate = new DomainCertificate("127.0.0.1");

            Broker broker = new Broker(IPAddress.Loopback, mqPort);
            broker.Start();

            SmServer server = new SmServer(data, certificate, broker);
            server.ReceiveGatewayEvents(broker.Port);
            HttpServer https = new HttpServer(IPAddress.Loopback, sslPort, certificate.Certificate, server.Handle);
            https.Start();
            server.SslPort = https.Port;
            HttpServer http = new HttpServer(IPAddress.Loopback, port, null, server.Handle);
            http.Start();

            Console.WriteLine("System Manager stand-in: http 127.0.0.1:{0}, https 127.0.0.1:{1}, broker 127.0.0.1:{2}, data {3}",
                http.Port, https.Port, broker.Port, dataFile);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Same key and rule as 023 DataService.GetSmPort/GetSmSslPort: only a DWORD value counts.</summary>
        private static int RegistryPort(string name, int fallback)
        {
            string arch = (Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") ?? "").ToLower();
            string path = Registry.LocalMachine.ToString() + (arch == "x64" || arch == "amd64"
                ? "\\SOFTWARE\\Fensafen\\Velnelor\\TSM-2100\\Mgmt"
                : "\\SOFTWARE\\Wow6432Node\\Fensafen\\Velnelor\\TSM-2100\\Mgmt");
            try
            {
                object value = Registry.GetValue(path, name, null);
                return value is int ? (int)value : fallback;
            }
            catch (Exception)
            {
                return fallback;
            }
        }
    }
}
