/*
 * Drives the gateway's Cs port over one local TCP connection. Send stamps each request with the
 * next sequence id and writes a fixed binary header followed by the request's data list as UTF-8
 * JSON. Read takes one header and body back, and ReadUntil skips other commands. Login runs two
 * rounds: the first draws a digest challenge, and the second answers it and stores SessionID. Send
 * puts SessionID into every later header, so Login has to come before other requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Network;

namespace SSM.Tests.FrontServers
{
    /// <summary>
    /// The console side of the Cs protocol as 013 ControlSession/MediaSession speak it: a
    /// CS_HEADER_PACKET, then the request's objects as JSON; the login answers the gateway's
    /// digest challenge (realm, nonce) the way 013 MediaService does.
    /// </summary>
    internal sealed class CsTestClient : IDisposable
    {
        /// <summary>
        /// One received frame: the decoded header and its body as text; extension bytes are read
        /// but not kept.
        /// </summary>
        public class Packet
        {
            public CS_HEADER_PACKET Header;
            public string Json;
        }

        private readonly TcpClient m_Tcp = new TcpClient();
        private readonly NetworkStream m_Stream;
        /// <summary>
        /// Pre-incremented in Send, so the first request carries 101, the next 102.
        /// </summary>
        private uint m_nSeq = 100;
        /// <summary>
        /// Stays 0 until a Login answer is SUCCESS; Send passes it to every header.
        /// </summary>
        public uint SessionID;

        public CsTestClient(int port)
        {
            m_Tcp.Connect("127.0.0.1", port);
            m_Stream = m_Tcp.GetStream();
            // A read waiting longer than 10 s throws IOException instead of blocking the test.
            m_Stream.ReadTimeout = 10000;
        }

        public uint Send(RequestObj req, CS_PACKET_TYPE bodyType = CS_PACKET_TYPE.TYPE_JSON)
        {
            // Set on req before SetHeader receives it; the returned id lets a test match the
            // answer's nSeqID.
            req.m_nSeqID = ++m_nSeq;
            // Only m_lstData is serialized, with a contract resolver for MessageType.Command.
            string json = JsonConvert.SerializeObject(req.m_lstData, Formatting.Indented,
                new JsonSerializerSettings { ContractResolver = new JsonContractResolver(MessageType.Command) });
            byte[] body = Encoding.UTF8.GetBytes(json);
            CS_HEADER_PACKET header = new CS_HEADER_PACKET();
            // The size is the UTF-8 byte count, so a non-ASCII character counts two or more.
            header.SetHeader(SessionID, bodyType, req, body.Length);
            byte[] packet = CS_HEADER_PACKET.Binary_StructuresToBytes(header, body);
            m_Stream.Write(packet, 0, packet.Length);
            return req.m_nSeqID;
        }

        public Packet Read()
        {
            // The header length is the struct's marshalled size, so the wire layout has to match
            // it byte for byte.
            int size = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            byte[] head = ReadExactly(size);
            CS_HEADER_PACKET header = CS_HEADER_PACKET.Read_BytesToHeader(head);
            byte[] body = ReadExactly(header.nBodySize);
            // Extension bytes are consumed and dropped so the next Read starts on a header.
            ReadExactly(header.nExtBodySize);
            return new Packet { Header = header, Json = Encoding.UTF8.GetString(body) };
        }

        /// <summary>Reads until a packet of the given command comes (events may come between).</summary>
        public Packet ReadUntil(ushort command)
        {
            // At most 50 packets; each one with another command is discarded.
            for (int i = 0; i < 50; i++)
            {
                Packet p = Read();
                if (p.Header.nCommand == command)
                    return p;
            }
            throw new InvalidOperationException("no packet of command " + command);
        }

        private byte[] ReadExactly(int n)
        {
            byte[] buf = new byte[n];
            int pos = 0;
            while (pos < n)
            {
                // Read may return fewer bytes than asked, so it loops; 0 means the peer closed.
                int r = m_Stream.Read(buf, pos, n - pos);
                if (r <= 0)
                    throw new EndOfStreamException();
                pos += r;
            }
            return buf;
        }

        /// <summary>
        /// Logs in (control session: parentSessionID 0) and returns the result code of the
        /// answer to the digest response.
        /// </summary>
        public RES_CODE Login(Guid domainUuid, string domainVersion, string user, string password, STREAM_TYPE sessionType, uint parentSessionID)
        {
            LoginDigest login = new LoginDigest();
            login.DomainUuid = domainUuid;
            login.DomainVersion = domainVersion;
            login.SessionType = sessionType;
            login.ClientType = MODEL_TYPE.MONITORING;
            login.ParentSessionID = parentSessionID;
            login.UserName = StrongPW.EncryptUserID(user);

            RequestObj req = new RequestObj(REQ_TYPE.LOG_IN);
            req.m_lstData.Add(login);
            // Control sessions use TYPE_JSON and every other session type uses CS_JSON; the second
            // round repeats the choice.
            Send(req, sessionType == STREAM_TYPE.CONTROL ? CS_PACKET_TYPE.TYPE_JSON : CS_PACKET_TYPE.CS_JSON);
            Packet challenge = ReadUntil((ushort)REQ_TYPE.LOG_IN);
            // Any code other than LOGIN_UNAUTHORIZED ends the login at once, and SessionID stays
            // unset.
            if ((RES_CODE)challenge.Header.nResCode != RES_CODE.LOGIN_UNAUTHORIZED)
                return (RES_CODE)challenge.Header.nResCode;

            // The challenge body is a JSON list whose first element is a LoginDigest carrying
            // Nonce and Realm.
            LoginDigest digest = (LoginDigest)JsonConvert.DeserializeObject<List<BaseObject>>(challenge.Json, new JsonObjectConverter())[0];
            login.Nonce = digest.Nonce;
            login.Realm = digest.Realm;
            login.Qop = "auth";
            login.Nc = "1";
            login.Cnonce = Md5(DateTime.Now.Ticks + ":" + user);
            // HA1 uses the plain user name, while UserName carries the encrypted ID.
            string ha1 = Md5(user + ":" + digest.Realm + ":" + password);
            // HA2 hashes domainVersion:domainUuid where HTTP digest hashes method:uri; the server
            // has to compute it the same way.
            string ha2 = Md5(domainVersion + ":" + domainUuid);
            // Response is md5(HA1:nonce:1:cnonce:auth:HA2), the qop=auth layout.
            login.Response = Md5(ha1 + ":" + digest.Nonce + ":" + login.Nc + ":" + login.Cnonce + ":auth:" + ha2);

            // The same LoginDigest is sent again with the challenge fields now filled in.
            req = new RequestObj(REQ_TYPE.LOG_IN);
            req.m_lstData.Add(login);
            Send(req, sessionType == STREAM_TYPE.CONTROL ? CS_PACKET_TYPE.TYPE_JSON : CS_PACKET_TYPE.CS_JSON);
            Packet answer = ReadUntil((ushort)REQ_TYPE.LOG_IN);
            if ((RES_CODE)answer.Header.nResCode == RES_CODE.SUCCESS)
            {
                LoginDigest granted = (LoginDigest)JsonConvert.DeserializeObject<List<BaseObject>>(answer.Json, new JsonObjectConverter())[0];
                SessionID = granted.SessionID;
            }
            return (RES_CODE)answer.Header.nResCode;
        }

        public static string Md5(string s)
        {
            using (MD5 md5 = MD5.Create())
            {
                // The result is 32 lowercase hex digits without dashes.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(s))).Replace("-", "").ToLowerInvariant();
            }
        }

        public bool IsClosedByServer()
        {
            try
            {
                m_Stream.ReadTimeout = 5000;
                // A read of 0 bytes means the peer closed; a byte that does arrive is consumed and
                // gives false.
                return m_Stream.Read(new byte[1], 0, 1) == 0;
            }
            catch (IOException)
            {
                // A timeout counts as closed too.
                return true;
            }
        }

        public void Dispose()
        {
            m_Tcp.Close();
        }
    }
}
