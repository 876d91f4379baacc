using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DllRtspClientMan;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using Xunit;
using MediaReq = mediaserver.weldelor.objects.MediaReq;

namespace SSM.Tests.FrontServers
{
    /// <summary>
    /// The RTSP client manager (004) the hub hands camera media opens of RTSP protocol to: it
    /// opens a session to the camera, runs OPTIONS..PLAY with multicast SETUP and reports the
    /// camera's multicast group. The camera here is a loopback RTSP listener of the test.
    /// </summary>
    [Collection("FrontServers")]
    public class RtspClientTests
    {
        // The gateway state (management server ready) of the joined managers.
        public RtspClientTests(FrontServersFixture fixture)
        {
        }

        private class Hub : BaseMan
        {
            public readonly BlockingCollection<RequestObj> Responses = new BlockingCollection<RequestObj>();
            public readonly BlockingCollection<EventObj> Events = new BlockingCollection<EventObj>();
            public override int AcceptInput(IManInput Input) { return 0; }
            public override int ServiceStart() { return 0; }
            public override int ServiceStop() { return 0; }
            public override int Request(ref RequestObj ReqObj) { return 0; }
            public override int OnResponse(RequestObj ResObj) { Responses.Add(ResObj); return 0; }
            public override int OnEvent(EventObj EvtObj) { Events.Add(EvtObj); return 0; }
        }

        [Fact]
        public void MediaOpenStartsACameraSessionAndReportsItsMulticastGroup()
        {
            TcpListener camera = new TcpListener(IPAddress.Loopback, 0);
            camera.Start();
            int port = ((IPEndPoint)camera.LocalEndpoint).Port;
            Guid deviceUuid = Guid.NewGuid(), cameraUuid = Guid.NewGuid();
            Recorder device = new Recorder(deviceUuid, Guid.Empty, RECORDER_TYPE.NONE);
            device.NetInfo.SetAddress(ADDRESS_TYPE.DEVICE_IPv4, "127.0.0.1");
            device.NetInfo.SetPort(ADDRESS_TYPE.RTSP, (ushort)port);
            device.NetInfo.m_strID = "admin";
            device.NetInfo.m_strPassword = StrongPW.EncryptPassword("cam1234");
            Units.inst().AddChannel(device);
            Units.inst().AddChannel(new RENSATO.SSM.MediaServer.Library.DataCenter.CameraEx(cameraUuid, deviceUuid));

            string[] asked = new string[4];
            Thread cam = new Thread(() =>
            {
                using (TcpClient c = camera.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    for (int i = 0; i < asked.Length; i++)
                    {
                        string req = ReadRequest(s);
                        asked[i] = req.Substring(0, req.IndexOf(' '));
                        string cseq = req.Substring(req.IndexOf("CSeq: ") + 6).Split('\r')[0];
                        string reply = "RTSP/1.0 200 OK\r\nCSeq: " + cseq + "\r\n";
                        if (asked[i] == "DESCRIBE")
                        {
                            string sdp = "v=0\r\nc=IN IP4 239.1.2.3/16\r\nm=video 6000 RTP/AVP 98\r\na=control:rtsp://127.0.0.1/multicast/trackID=v\r\n";
                            reply += "Content-Type: application/sdp\r\nContent-Length: " + sdp.Length + "\r\n\r\n" + sdp;
                        }
                        else
                        {
                            reply += (asked[i] == "SETUP" ? "Session: 4711;timeout=60\r\n" : "") + "\r\n";
                        }
                        byte[] b = Encoding.ASCII.GetBytes(reply);
                        s.Write(b, 0, b.Length);
                    }
                    Thread.Sleep(500);
                }
            });
            cam.IsBackground = true;
            cam.Start();

            Hub hub = new Hub();
            RtspClientMan man = new RtspClientMan(hub);
            RequestObj open = new RequestObj(REQ_TYPE.MEDIA_OPEN);
            open.m_lstData.Add(new MediaReq { Uuid = cameraUuid, m_nProfile = 2, m_nPtclType = MEDIA_PROTOCOL_TYPE.RTSP });
            man.Request(ref open);

            RequestObj answer;
            Assert.True(hub.Responses.TryTake(out answer, 5000));
            uint mediaID = ((MediaReq)answer.m_lstData[0]).m_nMediaID;
            Assert.NotEqual(0u, mediaID);
            Assert.True(man.ContainMediaID(mediaID));

            EventObj evt;
            Assert.True(hub.Events.TryTake(out evt, 10000));
            Assert.Equal(EVENT_TYPE.EVT_ADD_VIDEO_MULTICAST, evt.m_nCommand);
            MulticastInfo info = (MulticastInfo)evt.m_lstData[0];
            Assert.Equal("239.1.2.3", info.m_strMulticastIP);
            Assert.Equal(6000, info.m_nMulticastPort);
            Assert.Equal(mediaID, info.m_nMediaID);
            Assert.Equal(new[] { "OPTIONS", "DESCRIBE", "SETUP", "PLAY" }, asked);
            camera.Stop();
        }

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
