/*
 * Checks SystemMan's private RTSP client manager, reached by reflection, against a camera played
 * by a background thread. The thread listens on the fixture's RecorderRtspPort, reads each request
 * with ReadRequest and writes canned RTSP replies. Each test hands a MEDIA_OPEN straight to the
 * manager's Request. It then waits on the response callback, on EVT_ADD_VIDEO_MULTICAST events
 * collected by a FrontInput joined to the hub, or on the camera thread ending. All three RTSP
 * tests bind the same port, so each stops its listener before the next one binds it again. The
 * last test calls a static audio frame builder on a hand-built RTP packet.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using DllRtspClientMan;
using DllSystemMan;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.Network;
using Xunit;
using MediaReq = mediaserver.weldelor.objects.MediaReq;

namespace SSM.Tests.FrontServers
{
    /// <summary>
    /// The RTSP client manager (004) that SystemMan owns and hands camera media opens of RTSP
    /// protocol to (SendRequest's MEDIA_OPEN case, after the licence gate): it opens a session to the
    /// camera's device, authenticates with the device account SmClientMan loaded from the System
    /// Manager, runs OPTIONS..PLAY with multicast SETUP and reports the camera's multicast group.
    /// The device is the data file's NVR-1 (its RTSP port set to a loopback listener of the test).
    /// </summary>
    [Collection("FrontServers")]
    public class RtspClientTests
    {
        /// <summary>
        /// The one fixture instance is shared by every class in the "FrontServers" collection,
        /// including its hub and its ports.
        /// </summary>
        private readonly FrontServersFixture g;

        public RtspClientTests(FrontServersFixture fixture)
        {
            g = fixture;
        }

        /// <summary>A front manager joined to the hub (the hub broadcasts this event to its fronts).</summary>
        private class FrontInput : IManInput
        {
            /// <summary>
            /// This is a blocking collection so the test thread can wait with a timeout while the
            /// hub delivers events from its own threads.
            /// </summary>
            public readonly BlockingCollection<EventObj> Events = new BlockingCollection<EventObj>();
            /// <summary>
            /// The input joins under RTSPSERVER_MAN, so the tests remove it afterwards with
            /// DeleteInputSink on that type.
            /// </summary>
            public FrontInput() { m_nManType = MAN_TYPE.RTSPSERVER_MAN; }
            /// <summary>
            /// Responses are ignored; this input exists only to collect broadcast events.
            /// </summary>
            public override int OnResponse(RequestObj ResObj) { return 0; }
            public override int OnEvent(EventObj EvtObj) { Events.Add(EvtObj); return 0; }
        }

        [Fact]
        public void MediaOpenAuthenticatesWithTheLoadedAccountAndReportsTheMulticastGroup()
        {
            // This is the port the fixture wrote into NVR-1's data, so the manager's session for
            // camera 1 connects here. The listener starts before the request goes out, so the
            // connection waits in its backlog.
            TcpListener camera = new TcpListener(IPAddress.Loopback, g.RecorderRtspPort);
            camera.Start();
            // This holds the method of each of the five requests, in order, and is compared with
            // the expected sequence at the end.
            string[] asked = new string[5];
            string authorization = null;
            Thread cam = new Thread(() =>
            {
                using (TcpClient c = camera.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    for (int i = 0; i < asked.Length; i++)
                    {
                        string req = ReadRequest(s);
                        asked[i] = req.Substring(0, req.IndexOf(' '));
                        // The CSeq is echoed back, taken from after "CSeq: " up to the next CR;
                        // for example, "CSeq: 3\r\n" gives "3".
                        string cseq = req.Substring(req.IndexOf("CSeq: ") + 6).Split('\r')[0];
                        string reply;
                        // Only the first request is challenged, with realm "cam" and nonce
                        // "n0nce"; the expected digest below is built from these two values.
                        if (i == 0)
                        {
                            // The camera asks for its account first.
                            reply = "RTSP/1.0 401 Unauthorized\r\nCSeq: " + cseq + "\r\nWWW-Authenticate: Digest realm=\"cam\", nonce=\"n0nce\"\r\n\r\n";
                        }
                        else
                        {
                            // The second request is the retried OPTIONS that carries the
                            // Authorization header, and it is kept for the digest check.
                            if (i == 1) authorization = req;
                            reply = "RTSP/1.0 200 OK\r\nCSeq: " + cseq + "\r\n";
                            if (asked[i] == "DESCRIBE")
                            {
                                string sdp = "v=0\r\nc=IN IP4 239.1.2.3/16\r\nm=video 6000 RTP/AVP 98\r\na=control:rtsp://127.0.0.1/multicast/trackID=v\r\n";
                                // The Content-Length is sdp.Length, which equals the byte count
                                // because the reply is encoded as ASCII.
                                reply += "Content-Type: application/sdp\r\nContent-Length: " + sdp.Length + "\r\n\r\n" + sdp;
                            }
                            else
                            {
                                // The Session header is sent only on SETUP; the empty line ends
                                // the headers.
                                reply += (asked[i] == "SETUP" ? "Session: 4711;timeout=60\r\n" : "") + "\r\n";
                            }
                        }
                        byte[] b = Encoding.ASCII.GetBytes(reply);
                        s.Write(b, 0, b.Length);
                    }
                    // This keeps the connection open for 500 ms after the PLAY reply before the
                    // using block closes it.
                    Thread.Sleep(500);
                }
            });
            // The thread is a background thread, so a camera left blocked in Accept or a read does
            // not keep the test process alive.
            cam.IsBackground = true;
            cam.Start();

            FrontInput front = new FrontInput();
            // The front joins the hub, so the hub's broadcast of EVT_ADD_VIDEO_MULTICAST reaches
            // front.Events.
            g.Hub.AcceptInput(front);
            // SystemMan's own RTSP client manager, entered as SendRequest enters it after the gate.
            RtspClientMan man = (RtspClientMan)typeof(SystemMan).GetField("_rtspClientMan", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g.Hub);
            RequestObj answer = null;
            ManualResetEventSlim answered = new ManualResetEventSlim();
            RequestObj open = new RequestObj(REQ_TYPE.MEDIA_OPEN);
            open.m_nSeqID = CommUtil.GetNextSeqID();
            open.funcOnResponse = res => { answer = res; answered.Set(); return 0; };
            // Camera 1 sits under NVR-1, so its media is opened through the recorder's RTSP port
            // above.
            open.m_lstData.Add(new MediaReq { Uuid = g.CameraUuid, m_nProfile = 2, m_nPtclType = MEDIA_PROTOCOL_TYPE.RTSP });
            man.Request(ref open);

            Assert.True(answered.Wait(10000), "no answer to MEDIA_OPEN");
            // The answer's first data item is the MediaReq with the media id the manager assigned;
            // it must be non-zero and known to the manager.
            uint mediaID = ((MediaReq)answer.m_lstData[0]).m_nMediaID;
            Assert.NotEqual(0u, mediaID);
            Assert.True(man.ContainMediaID(mediaID));

            // This polls every 100 ms for up to 10 seconds and skips events of other types the hub
            // may broadcast to its fronts.
            EventObj evt = null;
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            while (evt == null && DateTime.UtcNow < until)
                if (front.Events.TryTake(out EventObj e, 100) && e.m_nCommand == EVENT_TYPE.EVT_ADD_VIDEO_MULTICAST) evt = e;
            g.Hub.DeleteInputSink(MAN_TYPE.RTSPSERVER_MAN);   // the hub is the process's one SystemMan: other fixtures join this type
            Assert.NotNull(evt);
            MulticastInfo info = (MulticastInfo)evt.m_lstData[0];
            Assert.Equal("239.1.2.3", info.m_strMulticastIP);
            Assert.Equal(6000, info.m_nMulticastPort);
            Assert.Equal(mediaID, info.m_nMediaID);
            // The first OPTIONS is challenged and repeated with the account, then DESCRIBE, SETUP
            // and PLAY follow on the one connection.
            Assert.Equal(new[] { "OPTIONS", "OPTIONS", "DESCRIBE", "SETUP", "PLAY" }, asked);

            // The account is the recorder's of the System Manager's data (admin/admin1234): the id
            // as a name, the password decrypted from the form the System Manager sends it in.
            string uri = Regex.Match(authorization, "uri=\"([^\"]*)\"").Groups[1].Value;
            // This is digest authentication without qop: HA1 = MD5(user:realm:password), HA2 =
            // MD5(method:uri) and response = MD5(HA1:nonce:HA2). The method is OPTIONS because the
            // retried OPTIONS carried the header, and the uri is the one the client itself sent.
            string ha1 = CsTestClient.Md5("admin:cam:admin1234");
            string expected = CsTestClient.Md5(ha1 + ":n0nce:" + CsTestClient.Md5("OPTIONS:" + uri));
            Assert.Contains("username=\"admin\"", authorization);
            Assert.Contains("response=\"" + expected + "\"", authorization);
            // Stopping the listener frees RecorderRtspPort for the next test.
            camera.Stop();
        }

        [Fact]
        public void DescribeReplyWhoseSdpArrivesAfterItsHeadersStillGivesTheMulticastGroup()
        {
            TcpListener camera = new TcpListener(IPAddress.Loopback, g.RecorderRtspPort);
            camera.Start();
            Thread cam = new Thread(() =>
            {
                using (TcpClient c = camera.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    // No challenge is sent here, so four requests are expected: OPTIONS, DESCRIBE,
                    // SETUP and PLAY.
                    for (int i = 0; i < 4; i++)
                    {
                        string req;
                        // EndOfStreamException from ReadRequest is an IOException, so a closed
                        // connection also ends the thread here.
                        try { req = ReadRequest(s); }
                        catch (IOException) { return; }   // the client went away
                        string reply = "RTSP/1.0 200 OK\r\nCSeq: " + req.Substring(req.IndexOf("CSeq: ") + 6).Split('\r')[0] + "\r\n";
                        string sdp = "v=0\r\nc=IN IP4 239.1.2.4/16\r\nm=video 6002 RTP/AVP 98\r\na=control:rtsp://127.0.0.1/multicast/trackID=v\r\n";
                        // The headers announce the SDP's length but end without the body, so the
                        // client has to wait for the Content-Length bytes.
                        if (req.StartsWith("DESCRIBE"))
                            reply += "Content-Type: application/sdp\r\nContent-Length: " + sdp.Length + "\r\n\r\n";
                        else
                            reply += (req.StartsWith("SETUP") ? "Session: 4712;timeout=60\r\n" : "") + "\r\n";
                        byte[] b = Encoding.ASCII.GetBytes(reply);
                        s.Write(b, 0, b.Length);
                        if (req.StartsWith("DESCRIBE"))
                        {
                            // the body comes in a later TCP read than the headers
                            Thread.Sleep(300);
                            b = Encoding.ASCII.GetBytes(sdp);
                            s.Write(b, 0, b.Length);
                        }
                    }
                    Thread.Sleep(500);
                }
            });
            cam.IsBackground = true;
            cam.Start();

            FrontInput front = new FrontInput();
            g.Hub.AcceptInput(front);
            RtspClientMan man = (RtspClientMan)typeof(SystemMan).GetField("_rtspClientMan", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g.Hub);
            RequestObj open = new RequestObj(REQ_TYPE.MEDIA_OPEN);
            open.m_nSeqID = CommUtil.GetNextSeqID();
            open.funcOnResponse = res => 0;
            // The profile differs from the first test's, so this open is a separate request from
            // the earlier one.
            open.m_lstData.Add(new MediaReq { Uuid = g.CameraUuid, m_nProfile = 3, m_nPtclType = MEDIA_PROTOCOL_TYPE.RTSP });
            man.Request(ref open);

            EventObj evt = null;
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            while (evt == null && DateTime.UtcNow < until)
                if (front.Events.TryTake(out EventObj e, 100) && e.m_nCommand == EVENT_TYPE.EVT_ADD_VIDEO_MULTICAST) evt = e;
            // The front is removed and the port freed before the asserts, so a failing assert
            // leaves neither behind.
            g.Hub.DeleteInputSink(MAN_TYPE.RTSPSERVER_MAN);
            camera.Stop();
            Assert.NotNull(evt);
            MulticastInfo info = (MulticastInfo)evt.m_lstData[0];
            // These values differ from the first test's SDP, so passing ties the event to this
            // camera's reply.
            Assert.Equal("239.1.2.4", info.m_strMulticastIP);
            Assert.Equal(6002, info.m_nMulticastPort);
        }

        [Fact]
        public void RefusedAccountEndsTheRequestsAfterTheSecondChallenge()
        {
            TcpListener camera = new TcpListener(IPAddress.Loopback, g.RecorderRtspPort);
            camera.Start();
            // This counts the requests answered, and it is read only after the camera thread has
            // ended.
            int asked = 0;
            Thread cam = new Thread(() =>
            {
                using (TcpClient c = camera.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    // If the client stops sending, a read fails after 2 seconds with an
                    // IOException, and that ends the thread.
                    c.ReceiveTimeout = 2000;
                    try
                    {
                        // every request, with or without the account, is refused
                        for (; asked < 50; asked++)
                        {
                            string req = ReadRequest(s);
                            string reply = "RTSP/1.0 401 Unauthorized\r\nCSeq: " + req.Substring(req.IndexOf("CSeq: ") + 6).Split('\r')[0]
                                + "\r\nWWW-Authenticate: Digest realm=\"cam\", nonce=\"n0nce\"\r\n\r\n";
                            byte[] b = Encoding.ASCII.GetBytes(reply);
                            s.Write(b, 0, b.Length);
                        }
                    }
                    catch (IOException) { }
                }
            });
            cam.IsBackground = true;
            cam.Start();

            RtspClientMan man = (RtspClientMan)typeof(SystemMan).GetField("_rtspClientMan", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g.Hub);
            RequestObj open = new RequestObj(REQ_TYPE.MEDIA_OPEN);
            open.m_nSeqID = CommUtil.GetNextSeqID();
            open.funcOnResponse = res => 0;
            open.m_lstData.Add(new MediaReq { Uuid = g.CameraUuid, m_nProfile = 4, m_nPtclType = MEDIA_PROTOCOL_TYPE.RTSP });
            man.Request(ref open);

            // Join returns only once the camera's reads stop, through a timeout or a closed
            // connection. The count must then be 2; a third request would make it 3.
            Assert.True(cam.Join(15000), "the camera was still asked");
            camera.Stop();
            // OPTIONS without the account, then once with it
            Assert.Equal(2, asked);
        }

        [Fact]
        public void TalkAudioTimestampIsTakenInMillisecondsOfTheEightKilohertzClock()
        {
            // A G711 talk packet of the RTSP front server (005) with RTP timestamp 80,000: ten
            // seconds of the 8 kHz audio clock.
            RecvPacket rtp = new RecvPacket(null, 12 + 160);
            // The RTP header has 0x80 for version 2 and payload type 8, which is G.711 A-law in
            // the standard RTP audio profile. The 160 payload bytes are 20 ms of 8-bit samples.
            rtp.RecvLength = 12 + 160;
            rtp.Buffer[0] = 0x80;
            rtp.Buffer[1] = 0x08;
            // Bytes 4 to 7 hold the big-endian timestamp 0x00013880, which is 1 × 65536 + 0x3880
            // (14464) = 80000.
            rtp.Buffer[5] = 0x01;
            rtp.Buffer[6] = 0x38;
            rtp.Buffer[7] = 0x80;
            // RtspMedia is reached through its assembly by name, and MakeAudioFrame is static, so
            // it is invoked with a null target.
            MethodInfo make = typeof(DllRtspServerMan.RtspServerMan).Assembly.GetType("DllRtspServerMan.RtspMedia").GetMethod("MakeAudioFrame");
            AudioFrame frame = (AudioFrame)make.Invoke(null, new object[] { 8, rtp });
            Assert.Equal(CODEC_TYPE.AUDIO_G711, frame.m_nCodecType);
            // 80000 ticks of the 8 kHz clock are 80000 / 8 = 10000 ms.
            Assert.Equal(10000u, frame.m_nTimeStamp);
        }

        /// <summary>
        /// This reads one byte at a time up to the CRLFCRLF that ends the headers, so nothing past
        /// one request is consumed. A stream closed first raises EndOfStreamException.
        /// </summary>
        private static string ReadRequest(Stream s)
        {
            StringBuilder sb = new StringBuilder();
            while (!sb.ToString().EndsWith("\r\n\r\n"))
            {
                int c = s.ReadByte();
                if (c < 0)
                    throw new EndOfStreamException();
                sb.Append((char)c);
            }
            return sb.ToString();
        }
    }
}
