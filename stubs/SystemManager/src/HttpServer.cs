// Stand-in for the System Manager's web server front: a small HTTP/1.1 server on a loopback TCP
// port, plain or TLS (SslStream), one request per connection (answers carry Connection: close).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace SystemManagerStandIn
{
    public class HttpRequest
    {
        public string Method;
        /// <summary>Request target as sent: path and query, the text the client signs.</summary>
        public string Target;
        public string Path;
        public Dictionary<string, string> Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];

        public string BodyText { get { return Encoding.UTF8.GetString(Body); } }

        public string Header(string name)
        {
            string v;
            return Headers.TryGetValue(name, out v) ? v : null;
        }
    }

    public class HttpResponse
    {
        public int Status = 200;
        public string ContentType = "application/json;charset=UTF-8";
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public byte[] Body = new byte[0];

        public static HttpResponse Json(int status, string json)
        {
            return new HttpResponse { Status = status, Body = Encoding.UTF8.GetBytes(json ?? "") };
        }
    }

    public class HttpServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly X509Certificate2 certificate;
        private readonly Func<HttpRequest, HttpResponse> handler;
        private volatile bool stopped;

        /// <summary>certificate null: plain HTTP; else HTTPS with that certificate.</summary>
        public HttpServer(IPAddress address, int port, X509Certificate2 certificate, Func<HttpRequest, HttpResponse> handler)
        {
            listener = new TcpListener(address, port);
            this.certificate = certificate;
            this.handler = handler;
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "Http.Accept" }.Start();
        }

        public void Dispose()
        {
            stopped = true;
            listener.Stop();
        }

        private void AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true, Name = "Http.Client" }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    if (certificate != null)
                    {
                        SslStream ssl = new SslStream(stream, false);
                        ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
                        stream = ssl;
                    }
                    HttpRequest req = ReadRequest(stream);
                    if (req == null) return;
                    HttpResponse res;
                    try { res = handler(req); }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(e);
                        res = HttpResponse.Json(500, "{\"code\":\"TSM-ERROR-500\",\"message\":\"internal error\",\"description\":\"" + e.GetType().Name + "\"}");
                    }
                    Console.WriteLine("{0} {1} -> {2}", req.Method, req.Target, res.Status);
                    WriteResponse(stream, res);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("connection: " + e.Message);
                }
            }
        }

        private static string ReadLine(Stream s)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                if (b == '\n') return sb.ToString().TrimEnd('\r');
                sb.Append((char)b);
            }
            return sb.Length > 0 ? sb.ToString() : null;
        }

        private static HttpRequest ReadRequest(Stream s)
        {
            string line = ReadLine(s);
            if (string.IsNullOrEmpty(line)) return null;
            string[] parts = line.Split(' ');
            if (parts.Length < 2) return null;
            HttpRequest req = new HttpRequest { Method = parts[0].ToUpperInvariant(), Target = parts[1] };

            while (!string.IsNullOrEmpty(line = ReadLine(s)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0) req.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }

            int q = req.Target.IndexOf('?');
            req.Path = Uri.UnescapeDataString(q >= 0 ? req.Target.Substring(0, q) : req.Target);
            if (q >= 0)
            {
                foreach (string pair in req.Target.Substring(q + 1).Split('&'))
                {
                    if (pair.Length == 0) continue;
                    int eq = pair.IndexOf('=');
                    string k = Uri.UnescapeDataString(eq >= 0 ? pair.Substring(0, eq) : pair);
                    req.Query[k] = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' ')) : "";
                }
            }

            int length;
            // Only a body announced by Content-Length is read. A chunked request body
            // (Transfer-Encoding: chunked), which an HTTP/1.1 server must accept, is never read
            // here, so the handler sees an empty Body.
            if (int.TryParse(req.Header("Content-Length"), out length) && length > 0)
            {
                if (string.Equals(req.Header("Expect"), "100-continue", StringComparison.OrdinalIgnoreCase))
                {
                    byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                    s.Write(cont, 0, cont.Length);
                    s.Flush();
                }
                req.Body = new byte[length];
                int off = 0;
                while (off < length)
                {
                    int n = s.Read(req.Body, off, length - off);
                    if (n <= 0) break;
                    off += n;
                }
            }
            return req;
        }

        private static void WriteResponse(Stream s, HttpResponse res)
        {
            StringBuilder head = new StringBuilder();
            head.AppendFormat("HTTP/1.1 {0} {1}\r\n", res.Status, Reason(res.Status));
            head.AppendFormat("Content-Type: {0}\r\n", res.ContentType);
            head.AppendFormat("Content-Length: {0}\r\n", res.Body.Length);
            foreach (KeyValuePair<string, string> h in res.Headers) head.AppendFormat("{0}: {1}\r\n", h.Key, h.Value);
            head.Append("Connection: close\r\n\r\n");
            byte[] bytes = Encoding.ASCII.GetBytes(head.ToString());
            s.Write(bytes, 0, bytes.Length);
            s.Write(res.Body, 0, res.Body.Length);
            s.Flush();
        }

        private static string Reason(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 400: return "Bad Request";
                case 401: return "Unauthorized";
                case 404: return "Not Found";
                case 405: return "Method Not Allowed";
                // Codes not listed get the phrase "Error", or "Internal Server Error" for any 5xx,
                // instead of their standard HTTP reason phrase. For example, 403 goes out as "403
                // Error" and 503 as "503 Internal Server Error".
                default: return status >= 500 ? "Internal Server Error" : "Error";
            }
        }
    }
}
