/*
 * Runs one gateway process shared by every test of the class through IClassFixture. The fixture
 * reads the Cs, RTSP and RTSP-over-HTTP ports from the process's config.ini, then waits up to 30 s
 * for the log line showing the user and domain data is in. The tests drive those ports with
 * CsTestClient and RtspTestClient and assert only status codes, sequence ids and reply text.
 * Dispose stops the daemon by the pid in service.lock before disposing the process wrapper.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using SSM.Tests.GatewayService;
using Xunit;
using MediaReq = mediaserver.weldelor.objects.MediaReq;

namespace SSM.Tests.FrontServers
{
    /// <summary>
    /// MediaGatewayService started under mono-service with the System Manager stand-in
    /// (tests/MediaGateway GatewayProcess); its Cs and RTSP ports are read from the config.ini
    /// the process was given. Users, domain and channels come from the stand-in's data file.
    /// </summary>
    public sealed class StartedGatewayFixture : IDisposable
    {
        /// <summary>
        /// These ids have to match the gateway's data file; the tests parse them into Guids.
        /// </summary>
        public const string DomainUuid = "d0000000-0000-0000-0000-000000000001";
        public const string DomainVersion = "3.5.0";
        public const string CameraUuid = "c0000000-0000-0000-0000-000000000001";
        public const string RecorderUuid = "b0000000-0000-0000-0000-000000000001";

        public readonly GatewayProcess Gateway = new GatewayProcess();
        public readonly int CsPort;
        public readonly int RtspPort;
        public readonly int RtspHttpPort;

        public StartedGatewayFixture()
        {
            // Each line is split on '='. A line without '=' matches no key, and a port whose key
            // is missing stays 0.
            foreach (string line in File.ReadAllLines(Path.Combine(Gateway.Folder, "config.ini")))
            {
                string[] kv = line.Split('=');
                if (kv[0] == "MGPort") CsPort = int.Parse(kv[1]);
                if (kv[0] == "RtspPort") RtspPort = int.Parse(kv[1]);
                if (kv[0] == "RtspOverHttpPort") RtspHttpPort = int.Parse(kv[1]);
            }
            // Logins are possible once SmClientMan has logged in and handed on users and domain.
            GatewayProcess.WaitFor(() => Gateway.ReadLogs().Contains("SmClientMan: logged in"), 30);
        }

        public void Dispose()
        {
            // mono-service runs the service as a daemon whose pid it writes into the lock file;
            // that process is the one to stop (SIGTERM runs OnStop).
            int pid = 0;
            try
            {
                // If the lock file is missing or unreadable, or its text is not a number, pid
                // stays 0 and no signal is sent.
                int.TryParse(File.ReadAllText(Path.Combine(Gateway.Folder, "service.lock")).Trim(), out pid);
            }
            catch (Exception)
            {
            }
            if (pid > 0)
            {
                // WaitForExit waits only for the kill command, not for the daemon to end.
                System.Diagnostics.Process.Start("kill", "-TERM " + pid).WaitForExit();
                // Polls for the daemon's /proc entry up to 80 times at 250 ms (about 20 s), then
                // goes on whether or not it has ended.
                for (int i = 0; i < 80 && Directory.Exists("/proc/" + pid); i++)
                    System.Threading.Thread.Sleep(250);
            }
            // Runs only after the daemon has stopped or the wait has run out.
            Gateway.Dispose();
        }
    }

    public class GatewayServiceFrontTests : IClassFixture<StartedGatewayFixture>
    {
        private readonly StartedGatewayFixture g;

        public GatewayServiceFrontTests(StartedGatewayFixture fixture)
        {
            g = fixture;
        }

        [Fact]
        public void CsLoginOnTheControlPortWithTheSystemManagersUsers()
        {
            Guid domain = Guid.Parse(StartedGatewayFixture.DomainUuid);
            // Each attempt uses a fresh connection. With a wrong password the second round's
            // answer is LOGIN_UNAUTHORIZED, which Login returns.
            using (CsTestClient wrong = new CsTestClient(g.CsPort))
            {
                Assert.Equal(RES_CODE.LOGIN_UNAUTHORIZED, wrong.Login(domain, StartedGatewayFixture.DomainVersion, "admin", "wrong", STREAM_TYPE.CONTROL, 0));
            }
            using (CsTestClient right = new CsTestClient(g.CsPort))
            {
                Assert.Equal(RES_CODE.SUCCESS, right.Login(domain, StartedGatewayFixture.DomainVersion, "admin", "admin1234", STREAM_TYPE.CONTROL, 0));
            }
        }

        [Fact]
        public void CsLiveMediaOpenCloseAndPtzAreAnswered()
        {
            Guid domain = Guid.Parse(StartedGatewayFixture.DomainUuid);
            Guid camera = Guid.Parse(StartedGatewayFixture.CameraUuid);
            using (CsTestClient control = new CsTestClient(g.CsPort))
            using (CsTestClient media = new CsTestClient(g.CsPort + 1))
            {
                Assert.Equal(RES_CODE.SUCCESS, control.Login(domain, StartedGatewayFixture.DomainVersion, "admin", "admin1234", STREAM_TYPE.CONTROL, 0));
                // The media connection on CsPort + 1 names the control session as its parent, so
                // the control login has to succeed first.
                Assert.Equal(RES_CODE.SUCCESS, media.Login(domain, StartedGatewayFixture.DomainVersion, "admin", "admin1234", STREAM_TYPE.LIVE, control.SessionID));

                MediaReq open = new MediaReq { Uuid = camera, m_nProfile = 1, m_nStreamType = STREAM_TYPE.LIVE };
                RequestObj req = new RequestObj(REQ_TYPE.MEDIA_OPEN);
                req.m_lstData.Add(open);
                uint seq = control.Send(req);
                CsTestClient.Packet answer = control.ReadUntil((ushort)REQ_TYPE.MEDIA_OPEN);
                // The answer has to echo the sequence id that Send returned.
                Assert.Equal(seq, answer.Header.nSeqID);
                // Media open is licensed; the System Manager stand-in grants no licence.
                Assert.Equal(RES_CODE.NOT_SUPPORT, (RES_CODE)answer.Header.nResCode);

                // The same MediaReq is reused; only the echoed sequence id is checked, not the
                // result code.
                RequestObj close = new RequestObj(REQ_TYPE.MEDIA_CLOSE);
                close.m_lstData.Add(open);
                seq = control.Send(close);
                Assert.Equal(seq, control.ReadUntil((ushort)REQ_TYPE.MEDIA_CLOSE).Header.nSeqID);

                foreach (PTZ_ACTION action in new[] { PTZ_ACTION.PTZ_ACTION_PLAY, PTZ_ACTION.PRESET_LIST })
                {
                    PtzCtrl ptz = new PtzCtrl();
                    ptz.Uuid = camera;
                    ptz.ParentUuid = Guid.Parse(StartedGatewayFixture.RecorderUuid);
                    ptz.m_nAction = action;
                    // Sent as REQ_PTZ_MOVE but awaited as PTZ_CONTROL; ReadUntil discards packets
                    // of other commands in between.
                    RequestObj p = new RequestObj(REQ_TYPE.REQ_PTZ_MOVE);
                    p.m_lstData.Add(ptz);
                    seq = control.Send(p);
                    answer = control.ReadUntil((ushort)REQ_TYPE.PTZ_CONTROL);
                    Assert.Equal(seq, answer.Header.nSeqID);
                    // The device layer holds no session of the camera: camera connect is licensed too.
                    Assert.Equal(RES_CODE.NOT_FOUND_CHANNEL, (RES_CODE)answer.Header.nResCode);
                }
            }
        }

        [Fact]
        public void RtspOnTheRtspPortWithDigest()
        {
            // The DESCRIBE body is expected to name url + "/trackID=v" as the track's control URL,
            // which SETUP then uses.
            string url = "rtsp://127.0.0.1:" + g.RtspPort + "/" + StartedGatewayFixture.CameraUuid + "/1/media.smp";
            using (RtspTestClient c = new RtspTestClient(g.RtspPort))
            {
                // The first OPTIONS carries no credentials; its 401 supplies the realm and nonce
                // that Request stores for later requests.
                Assert.Equal(401, c.Request("OPTIONS", url).Status);
                c.User = "admin";
                c.Password = "wrong";
                // A wrong password gets 401 again, and TakeChallenge stores the fresh nonce.
                Assert.Equal(401, c.Request("OPTIONS", url).Status);
                c.Password = "admin1234";
                Assert.Equal(200, c.Request("OPTIONS", url).Status);
                RtspTestClient.Reply r = c.Request("DESCRIBE", url);
                Assert.Equal(200, r.Status);
                Assert.Contains("m=video 0 RTP/AVP 98", r.Body);
                Assert.Contains("a=control:" + url + "/trackID=v", r.Body);
                // The client asks for interleaved channels 0-1 over TCP; the reply is expected to
                // name 4-5.
                r = c.Request("SETUP", url + "/trackID=v", "Transport: RTP/AVP/TCP;unicast;interleaved=0-1");
                Assert.Equal(200, r.Status);
                Assert.Contains("interleaved=4-5", r.Headers["Transport"]);
                // PLAY opens the camera through the hub, which refuses it without a licence.
                r = c.Request("PLAY", url, "Session: " + r.Headers["Session"].Split(';')[0]);
                // The refusal comes back as status 701, and the server then closes the connection.
                Assert.Equal(701, r.Status);
                Assert.True(c.IsClosedByServer());
            }
            // A new connection: the OPTIONS here only fetches a challenge, so its status is not
            // asserted.
            using (RtspTestClient c = new RtspTestClient(g.RtspPort))
            {
                c.Request("OPTIONS", url);
                c.User = "operator";
                c.Password = "oper1234";
                Assert.Equal(200, c.Request("DESCRIBE", url).Status);
                // UDP transport: the reply has to echo the client ports and add server_port.
                RtspTestClient.Reply r = c.Request("SETUP", url + "/trackID=v", "Transport: RTP/AVP;unicast;client_port=40000-40001");
                Assert.Equal(200, r.Status);
                Assert.Contains("client_port=40000-40001;server_port=", r.Headers["Transport"]);
                string session = "Session: " + r.Headers["Session"].Split(';')[0];
                // The operator's group has no live view right in the System Manager's data.
                Assert.Equal(403, c.Request("PLAY", url, session).Status);
                // TEARDOWN succeeds even though PLAY was refused, and the server then closes the
                // connection.
                Assert.Equal(200, c.Request("TEARDOWN", url, session).Status);
                Assert.True(c.IsClosedByServer());
            }
        }

        [Fact]
        public void RtspOfAnUnknownCameraIsNotFound()
        {
            // A random Guid names no camera, so DESCRIBE gets 404 after authentication.
            string url = "rtsp://127.0.0.1:" + g.RtspPort + "/" + Guid.NewGuid() + "/1/media.smp";
            using (RtspTestClient c = new RtspTestClient(g.RtspPort))
            {
                c.Request("OPTIONS", url);
                c.User = "admin";
                c.Password = "admin1234";
                Assert.Equal(404, c.Request("DESCRIBE", url).Status);
            }
        }

        [Fact]
        public void RtspOverHttpOnItsPort()
        {
            string path = "/" + StartedGatewayFixture.CameraUuid + "/1/media.smp";
            string url = "rtsp://127.0.0.1:" + g.RtspHttpPort + path;
            // The cookie pairs the GET connection, which carries replies down, with the POST
            // connection, which carries base64 requests up.
            string cookie = Guid.NewGuid().ToString("N");
            using (TcpClient get = new TcpClient("127.0.0.1", g.RtspHttpPort))
            using (TcpClient post = new TcpClient("127.0.0.1", g.RtspHttpPort))
            {
                // Only the GET side needs a timeout, since every reply is read from it.
                get.ReceiveTimeout = 10000;
                NetworkStream down = get.GetStream();
                byte[] b = Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.0\r\nx-sessioncookie: " + cookie + "\r\n\r\n");
                down.Write(b, 0, b.Length);
                // The GET has to be answered before any request goes up the POST.
                Assert.Equal(200, RtspTestClient.ReadReply(down).Status);

                NetworkStream up = post.GetStream();
                // The declared Content-Length lets later base64 chunks join the same POST body
                // without a new HTTP header.
                b = Encoding.ASCII.GetBytes("POST " + path + " HTTP/1.0\r\nx-sessioncookie: " + cookie + "\r\nContent-Length: 32767\r\n\r\n"
                    + Convert.ToBase64String(Encoding.ASCII.GetBytes(RtspTestClient.Message("OPTIONS", url, 1, null))));
                up.Write(b, 0, b.Length);
                // This instance has no connection; it only holds the challenge and builds the
                // Authorization header.
                RtspTestClient auth = new RtspTestClient();
                RtspTestClient.Reply r = RtspTestClient.ReadReply(down);
                Assert.Equal(401, r.Status);
                auth.TakeChallenge(r);
                auth.User = "admin";
                auth.Password = "admin1234";
                System.Threading.Thread.Sleep(200);
                // The second OPTIONS (CSeq 2) is written as a bare base64 chunk on the open POST,
                // and its reply comes down the GET.
                b = Encoding.ASCII.GetBytes(Convert.ToBase64String(Encoding.ASCII.GetBytes(RtspTestClient.Message("OPTIONS", url, 2, auth.Authorization("OPTIONS", url)))));
                up.Write(b, 0, b.Length);
                Assert.Equal(200, RtspTestClient.ReadReply(down).Status);
            }
        }
    }
}
