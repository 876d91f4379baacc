// Stand-in for the DDNS server of the media gateway's DDNS registration (018 DdnsManager,
// 016 DalbeRexDDNS), written from what those clients send and parse. BMSP/0.3 text messages over
// TCP, one per connection, ended by an empty line:
//   DIRREGISTER  (ID, PASSWORD, IP, HTTP_PORT, STREAM_PORT, MAC ...) -> "BMSP/0.3 200 OK" and the
//                ID is registered with the address the connection came from as its WAN address;
//                an empty ID -> "BMSP/0.3 400 No ID Exist"
//   DIRALIVE     (ID, IP, HTTP_PORT) -> 200 OK for a registered ID (its data updated), else 400
//   DIRGETSVRINFO (ID) -> 200 OK with "IP: <WAN address>", "STREAM_PORT: ..", "WEB_PORT: ..",
//                else "BMSP/0.3 400 No ID Exist"
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DdnsStandIn
{
    public class DdnsServer
    {
        public class Registration
        {
            public string Id;
            public string WanIp;
            public string HttpPort;
            public string StreamPort;

            public Registration Copy() { return (Registration)MemberwiseClone(); }
        }

        private readonly TcpListener listener;
        private readonly Dictionary<string, Registration> registrations = new Dictionary<string, Registration>(StringComparer.Ordinal);
        private volatile bool running;

        public DdnsServer(IPAddress address, int port)
        {
            listener = new TcpListener(address, port);
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>The registration of an ID (a copy), or null.</summary>
        public Registration Find(string id)
        {
            lock (registrations)
            {
                Registration r;
                return registrations.TryGetValue(id, out r) ? r.Copy() : null;
            }
        }

        public void Start()
        {
            listener.Start();
            running = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = "DdnsServer" }.Start();
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
        }

        private void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 5000;
                    NetworkStream stream = client.GetStream();
                    string text = ReadMessage(stream);
                    string wan = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                    string reply = Answer(text, wan);
                    Console.WriteLine("{0} -> {1}", text.Split('\r', '\n')[0], reply.Split('\r', '\n')[0]);
                    byte[] bytes = Encoding.ASCII.GetBytes(reply);
                    stream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("ddns: " + e.Message);
                }
            }
        }

        private static string ReadMessage(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            byte[] buf = new byte[1024];
            while (sb.ToString().IndexOf("\r\n\r\n", StringComparison.Ordinal) < 0)
            {
                int n = stream.Read(buf, 0, buf.Length);
                if (n <= 0) break;
                sb.Append(Encoding.ASCII.GetString(buf, 0, n).TrimEnd('\0'));
            }
            return sb.ToString();
        }

        /// <summary>The answer to one message; wan is the address the message came from.</summary>
        public string Answer(string text, string wan)
        {
            string[] lines = text.Replace("\r", "").Split('\n');
            string verb = lines[0].Split(' ')[0];
            Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0) fields[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
            }
            string id;
            fields.TryGetValue("ID", out id);
            const string NoId = "BMSP/0.3 400 No ID Exist\r\n\r\n";
            if (string.IsNullOrEmpty(id)) return NoId;

            lock (registrations)
            {
                Registration r;
                registrations.TryGetValue(id, out r);
                switch (verb)
                {
                    case "DIRREGISTER":
                        r = r ?? new Registration { Id = id };
                        r.WanIp = wan;
                        r.HttpPort = Field(fields, "HTTP_PORT", r.HttpPort);
                        r.StreamPort = Field(fields, "STREAM_PORT", r.StreamPort);
                        registrations[id] = r;
                        return "BMSP/0.3 200 OK\r\n\r\n";
                    case "DIRALIVE":
                        if (r == null) return NoId;
                        r.WanIp = wan;
                        r.HttpPort = Field(fields, "HTTP_PORT", r.HttpPort);
                        return "BMSP/0.3 200 OK\r\n\r\n";
                    case "DIRGETSVRINFO":
                        if (r == null) return NoId;
                        return "BMSP/0.3 200 OK\r\nIP: " + r.WanIp + "\r\nSTREAM_PORT: " + r.StreamPort + "\r\nWEB_PORT: " + r.HttpPort + "\r\n\r\n";
                    default:
                        return "BMSP/0.3 400 Bad Request\r\n\r\n";
                }
            }
        }

        private static string Field(Dictionary<string, string> fields, string name, string old)
        {
            string v;
            return fields.TryGetValue(name, out v) ? v : old;
        }
    }
}
