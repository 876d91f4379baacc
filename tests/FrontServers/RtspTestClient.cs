/*
 * Sends RTSP requests over one local TCP connection and reads the replies. Request numbers each
 * message with the next CSeq and adds a digest Authorization header once a challenge and user are
 * held. It then reads one reply and stores the realm and nonce from any 401. ReadReply and
 * ReadExactly are static so the HTTP tunnel test can read replies from its GET stream. The
 * parameterless instance has no stream, so only Authorization and TakeChallenge can be used on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace SSM.Tests.FrontServers
{
    /// <summary>An RTSP client over one TCP connection, with HTTP Digest (qop auth) answers.</summary>
    internal sealed class RtspTestClient : IDisposable
    {
        /// <summary>
        /// Headers match names case-insensitively; Body stays "" unless Content-Length is above 0.
        /// </summary>
        public class Reply
        {
            public int Status;
            public string Text;
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string Body = "";
        }

        private readonly TcpClient m_Tcp = new TcpClient();
        private readonly Stream m_Stream;
        /// <summary>
        /// Pre-incremented, so the first CSeq is 1.
        /// </summary>
        private int m_nSeq;
        public string Realm, Nonce, User, Password, Session;

        /// <summary>Only for building Authorization headers (the HTTP tunnel test sends them itself).</summary>
        public RtspTestClient()
        {
        }

        public RtspTestClient(int port)
        {
            m_Tcp.Connect("127.0.0.1", port);
            m_Stream = m_Tcp.GetStream();
            // Reads on this socket throw IOException after 10 s without data.
            m_Tcp.ReceiveTimeout = 10000;
        }

        public string Authorization(string method, string uri)
        {
            // Without a challenge or a user, no Authorization header is sent, as with the first
            // OPTIONS.
            if (Nonce == null || User == null)
                return null;
            // Each call makes a new cnonce while nc stays 00000001.
            string cnonce = CsTestClient.Md5(Guid.NewGuid().ToString());
            string ha1 = CsTestClient.Md5(User + ":" + Realm + ":" + Password);
            // HA2 covers the method and URI, so the header is only valid for the request line it
            // is built for; Request passes the same pair to both.
            string ha2 = CsTestClient.Md5(method + ":" + uri);
            string response = CsTestClient.Md5(ha1 + ":" + Nonce + ":00000001:" + cnonce + ":auth:" + ha2);
            return string.Format("Digest username=\"{0}\", realm=\"{1}\", nonce=\"{2}\", uri=\"{3}\", response=\"{4}\", qop=auth, nc=00000001, cnonce=\"{5}\"",
                User, Realm, Nonce, uri, response, cnonce);
        }

        public static string Message(string method, string uri, int seq, string authorization, params string[] headers)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(method).Append(' ').Append(uri).Append(" RTSP/1.0\r\n");
            sb.Append("CSeq: ").Append(seq).Append("\r\n");
            if (authorization != null)
                sb.Append("Authorization: ").Append(authorization).Append("\r\n");
            foreach (string h in headers)
                sb.Append(h).Append("\r\n");
            // The blank line ends the headers; these messages have no body.
            sb.Append("\r\n");
            return sb.ToString();
        }

        public Reply Request(string method, string uri, params string[] headers)
        {
            string msg = Message(method, uri, ++m_nSeq, Authorization(method, uri), headers);
            byte[] b = Encoding.ASCII.GetBytes(msg);
            m_Stream.Write(b, 0, b.Length);
            Reply r = ReadReply(m_Stream);
            // Only a 401 with WWW-Authenticate replaces Realm and Nonce; other replies leave them
            // as they were.
            TakeChallenge(r);
            return r;
        }

        public void TakeChallenge(Reply r)
        {
            string auth;
            if (r.Status == 401 && r.Headers.TryGetValue("WWW-Authenticate", out auth))
            {
                Realm = Regex.Match(auth, "realm=\"([^\"]*)\"").Groups[1].Value;
                Nonce = Regex.Match(auth, "nonce=\"([^\"]*)\"").Groups[1].Value;
            }
        }

        /// <summary>Reads one reply, skipping interleaved RTP/RTCP frames ('$' ...).</summary>
        public static Reply ReadReply(Stream s)
        {
            while (true)
            {
                int first = s.ReadByte();
                if (first < 0)
                    throw new EndOfStreamException();
                // An interleaved frame is '$', a channel byte and a big-endian length; for example
                // h = {0, 0x01, 0x00} skips 256 bytes.
                if (first == '$')
                {
                    byte[] h = ReadExactly(s, 3);
                    ReadExactly(s, (h[1] << 8) | h[2]);
                    continue;
                }

                StringBuilder head = new StringBuilder();
                head.Append((char)first);
                // Reads one byte at a time up to the blank line, so no body bytes are consumed
                // here. Each byte is cast straight to a char.
                while (!head.ToString().EndsWith("\r\n\r\n"))
                {
                    int c = s.ReadByte();
                    if (c < 0)
                        throw new EndOfStreamException();
                    head.Append((char)c);
                }
                Reply r = new Reply();
                string[] lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                // Split into at most three parts: "RTSP/1.0 200 OK" gives status 200 and text
                // "OK", and an HTTP/1.0 status line parses the same way.
                string[] status = lines[0].Split(new[] { ' ' }, 3);
                r.Status = int.Parse(status[1]);
                r.Text = status.Length > 2 ? status[2] : "";
                for (int i = 1; i < lines.Length; i++)
                {
                    // Splitting at the first colon keeps values that contain colons whole; a
                    // repeated header keeps its last value.
                    int colon = lines[i].IndexOf(':');
                    if (colon > 0)
                        r.Headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
                }
                string len;
                if (r.Headers.TryGetValue("Content-Length", out len) && int.Parse(len) > 0)
                    r.Body = Encoding.UTF8.GetString(ReadExactly(s, int.Parse(len)));
                return r;
            }
        }

        public static byte[] ReadExactly(Stream s, int n)
        {
            byte[] buf = new byte[n];
            int pos = 0;
            while (pos < n)
            {
                // Read may return fewer bytes than asked; 0 means the stream ended.
                int r = s.Read(buf, pos, n - pos);
                if (r <= 0)
                    throw new EndOfStreamException();
                pos += r;
            }
            return buf;
        }

        public bool IsClosedByServer()
        {
            try
            {
                m_Tcp.ReceiveTimeout = 5000;
                while (true)
                {
                    // Drains whatever arrives until a read returns 0, the sign of a close.
                    if (m_Stream.Read(new byte[4096], 0, 4096) == 0)
                        return true;
                }
            }
            catch (IOException)
            {
                // Unlike CsTestClient, a timeout here counts as still open.
                return false;
            }
        }

        public void Dispose()
        {
            m_Tcp.Close();
        }
    }
}
