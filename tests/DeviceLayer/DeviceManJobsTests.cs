/*
 * Integration tests that run the hub, device manager, RTSP server and web server together in one
 * process and drive camera jobs through them end to end. DeviceManJobsFixture owns the shared
 * setup: it forces the model type, writes ports into config.ini, registers a user and a recorder,
 * wires the managers' inputs and starts them, and on Dispose restores the model type and the
 * config file. Tests send requests either through the hub (Hub) or straight to the device manager
 * (Devices), and both block until the answer callback fires. Units.inst(), the static port counter
 * and StandInCamera.PlaybackSpeed are shared by every test in the class, so the camera tests each
 * make their own cameras on fresh ports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using DllRtspServerMan;
using DllSystemMan;
using mediaserver.deviceold;
using mediaserver.service;
using mediaserver.webserver;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using SSM.Tests.FrontServers;
using SSM.Tests.GatewayService;
using XNSHelper;
using XnseSdk.DataStructure;
using Xunit;
using MediaReq = mediaserver.weldelor.objects.MediaReq;

namespace SSM.Tests.DeviceLayer
{
    /// <summary>
    /// The hub, the device layer, the RTSP server and the web server joined in this process as
    /// Service1.Initialize joins them, on free ports given through config.ini, behind the licence
    /// gate. What SmClientMan hands over is set here: the users, the gateway's recorder as the
    /// recording server and the camera units under it. Requests enter SystemMan.Request with their
    /// own answer callback (as the web server sends them); connects, which the gate refuses, enter
    /// at SystemMan.RequestEx to the device manager (the call SystemMan makes after its checks).
    /// </summary>
    public sealed class DeviceManJobsFixture : IDisposable
    {
        public const string User = "admin";
        public const string Password = "admin1234";
        /// <summary>
        /// A new value for each fixture instance; NewCamera callers pass it as the parent, so their
        /// cameras hang under the recorder named recording server below.
        /// </summary>
        public readonly Guid RecorderUuid = Guid.NewGuid();
        public readonly int RtspPort = FrontServersFixture.FreeTcpPort();
        public readonly int HttpPort = FrontServersFixture.FreeTcpPort();
        public readonly SystemMan Sys;
        public readonly DeviceMan Dev;
        private readonly RtspServerMan m_Rtsp;
        private readonly WebServerMan m_Web;
        private readonly string m_ConfigPath;
        private readonly string m_ConfigBefore;
        private readonly MODEL_TYPE m_OldModelType;
        private readonly HubState m_Hub;
        /// <summary>
        /// Base for camera ports, incremented before each use: if Next returns 300, the first
        /// camera gets 49301 and the next 49302.
        /// </summary>
        private static int s_NextPort = 49000 + new Random().Next(1500);

        public DeviceManJobsFixture()
        {
            // Kept so Dispose can set the process-wide model type back after it is forced to
            // MEDIA_SERVER here.
            m_OldModelType = CommUtil.GetModelType();
            CommUtil.SetModelType(MODEL_TYPE.MEDIA_SERVER);
            m_ConfigPath = Path.Combine(CommUtil.GetInstPathRegValue(), "config.ini");
            // The file is read before the SetValue calls below; Dispose writes this text back, or
            // deletes the file when this is null because none existed.
            m_ConfigBefore = File.Exists(m_ConfigPath) ? File.ReadAllText(m_ConfigPath) : null;
            SystemConfig.SetValue(CONFIG_KEY.MG_RTSP_PORT, RtspPort);
            SystemConfig.SetValue(CONFIG_KEY.MG_RTSP_OVER_HTTP_PORT, FrontServersFixture.FreeTcpPort());
            SystemConfig.SetValue("HttpPort", HttpPort);

            Guid group = Guid.NewGuid();
            var accounts = new Dictionary<string, UserAccountInfo.UserAccount>();
            // Only the stored copy goes through StrongPW.EncryptPassword; Password stays plain
            // because the digest and RTSP helpers hash or send the plain text.
            accounts[User] = new UserAccountInfo.UserAccount { Id = User, Password = StrongPW.EncryptPassword(Password), UserType = USER_TYPE.SSM, UserGroupUuid = group };
            UserInfo.UpdateUserAccount(accounts);
            // The group's capability mask combines LIVE and AUDIO_LISTEN, and the user gets it
            // through UserGroupUuid.
            UserInfo.UpdateUserGroupInfo(new Dictionary<Guid, ulong> { { group, (ulong)(USER_CAP.LIVE | USER_CAP.AUDIO_LISTEN) } });
            Units.inst().AddChannel(new Recorder(RecorderUuid, Guid.Empty, RECORDER_TYPE.NONE));
            // The recorder is added to Units first and then named the recording server, so Units
            // and GlobalValue refer to the same Uuid.
            GlobalValue.RecordingServerUuid = RecorderUuid;
            GlobalValue.ManagementServerReady = true;

            Sys = SystemMan.GetInstance();
            m_Hub = new HubState(Sys);
            Dev = new DeviceMan();
            m_Rtsp = new RtspServerMan();
            m_Web = new WebServerMan(new RequestCallback(Sys.Request));
            // The RTSP server's SYSTEM input feeds Sys, Sys's VIEW input feeds Dev, and an
            // ISystemInput for MAN_TYPE_RTSP is added to Sys and then handed to the RTSP server;
            // the web server instead calls Sys.Request through the callback given to its
            // constructor.
            Sys.AcceptInput(m_Rtsp.GetInput(MAN_TYPE.SYSTEM));
            Dev.AcceptInput(Sys.GetInput(MAN_TYPE.VIEW));
            Sys.AddInput(new ISystemInput(Sys, MAN_TYPE.MAN_TYPE_RTSP));
            m_Rtsp.AcceptInput(Sys.GetInput(MAN_TYPE.MAN_TYPE_RTSP));
            // Runs before any ServiceStart; the tests later reach its recorder_service and
            // media_service directly.
            Lombok.start();
            Sys.ServiceStart();
            Dev.ServiceStart();
            m_Rtsp.ServiceStart();
            m_Web.ServiceStart();
        }

        public void Dispose()
        {
            // Stops the web, RTSP and device managers in the reverse of their start order, then
            // releases Dev and disposes the hub state.
            m_Web.ServiceStop();
            m_Rtsp.ServiceStop();
            Dev.ServiceStop();
            Dev.Release();
            m_Hub.Dispose();
            // A null snapshot means config.ini did not exist before the fixture, so the file left
            // by the SetValue calls is removed.
            if (m_ConfigBefore == null)
                File.Delete(m_ConfigPath);
            else
                File.WriteAllText(m_ConfigPath, m_ConfigBefore);
            CommUtil.SetModelType(m_OldModelType);
        }

        /// <summary>Sends a request into the hub (SystemMan.Request) and waits for its answer.</summary>
        public RequestObj Hub(RequestObj req)
        {
            // The lambda receives the request as a local so it can be passed by ref; the int that
            // Sys.Request returns is ignored, and only the callback's answer counts.
            return Send(req, r => Sys.Request(ref r));
        }

        /// <summary>Sends a request to the device manager as SystemMan does after its checks.</summary>
        public RequestObj Devices(RequestObj req)
        {
            // RequestEx with DevMan as the target skips what Sys.Request does first, so the
            // request goes straight to the device manager.
            return Send(req, r => Sys.RequestEx(ref r, MAN_TYPE.DevMan));
        }

        private static RequestObj Send(RequestObj req, Func<RequestObj, int> send)
        {
            // answer is written on whichever thread runs the callback; done.Set after the write
            // and Wait before the read keep the two in order.
            RequestObj answer = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            // Every send gets a fresh sequence ID, which overwrites any value the caller set.
            req.m_nSeqID = CommUtil.GetNextSeqID();
            req.funcOnResponse = res => { answer = res; done.Set(); return 0; };
            send(req);
            // Fails after 15 s without an answer and names the command and sub-command; an answer
            // that arrives before Wait still counts because the event stays set.
            Assert.True(done.Wait(15000), "no answer to " + req.m_nCommand + "/" + req.m_nSubCommand);
            return answer;
        }

        public static RequestObj Req(REQ_TYPE command, SUB_REQ_TYPE sub, params BaseObject[] data)
        {
            RequestObj req = new RequestObj(command, sub);
            // Data objects are added by reference, so fields the receiver fills in, such as
            // MediaReq.m_nMediaID in OpenMedia, can be read back from the caller's object.
            req.m_lstData.AddRange(data);
            return req;
        }

        /// <summary>A stand-in camera on a new port and its camera unit under the given recorder (not yet connected).</summary>
        public CameraEx NewCamera(Guid recorder, out StandInCamera stand)
        {
            // Interlocked gives every call its own next port, even when calls overlap.
            int port = Interlocked.Increment(ref s_NextPort);
            // The same port goes to StandInCamera.Add and to the camera's MANAGE address, which is
            // how the device layer reaches that StandInCamera.
            stand = StandInCamera.Add("127.0.0.1", port, 1);
            CameraEx camera = new CameraEx(Guid.NewGuid(), recorder);
            camera.m_strDeviceID = "device-" + port;
            camera.NetInfo.SetAddress(ADDRESS_TYPE.MANAGE, "127.0.0.1", (ushort)port);
            // Here the unit is only registered in Units; nothing is sent to the device layer until
            // Connect.
            Units.inst().AddChannel(camera);
            return camera;
        }

        public void Connect(Camera camera)
        {
            // RES_CODE.OK only means the device manager took the request, so the session's
            // IsConnected is polled afterwards until the connect has finished.
            Assert.Equal(RES_CODE.OK, Devices(Req(REQ_TYPE.CAMERA_CONNECT, SUB_REQ_TYPE.NONE, camera)).m_nResCode);
            WaitFor(() => Dev.Center.FindSession(camera.Uuid)?.IsConnected() == true, "connect of " + camera.Uuid);
        }

        public static void WaitFor(Func<bool> condition, string what)
        {
            // The condition is checked before any sleep, so one that is already true returns at
            // once; otherwise it is polled every 100 ms until the 10 s deadline fails the
            // assertion.
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, "timed out: " + what);
                Thread.Sleep(100);
            }
        }

        /// <summary>GET on the web server's port with HTTP digest (retried while the server still starts).</summary>
        public string WebGet(string pathAndQuery)
        {
            // Retries for up to 20 s only while the WebException has no response, as when nothing
            // listens on the port yet; an HTTP error status has a response, fails the filter and
            // propagates at once.
            DateTime until = DateTime.UtcNow.AddSeconds(20);
            while (true)
            {
                var req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + HttpPort + pathAndQuery);
                var cache = new CredentialCache();
                // The credential is registered for the Digest scheme only, so HttpWebRequest
                // answers the server's challenge itself.
                cache.Add(new Uri("http://127.0.0.1:" + HttpPort + "/"), "Digest", new NetworkCredential(User, Password));
                req.Credentials = cache;
                req.Timeout = 20000;
                try
                {
                    using (var res = (HttpWebResponse)req.GetResponse())
                    using (var sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                        return sr.ReadToEnd();
                }
                catch (WebException ex) when (ex.Response == null && DateTime.UtcNow < until)
                {
                    Thread.Sleep(250);
                }
            }
        }

        /// <summary>The nonce of the web server's digest challenge to a GET without credentials.</summary>
        public string WebNonce()
        {
            DateTime until = DateTime.UtcNow.AddSeconds(20);
            while (true)
            {
                try
                {
                    // A success without credentials yields null; the expected path is the 401
                    // challenge, thrown as a WebException that carries the response.
                    using (WebRequest.Create("http://127.0.0.1:" + HttpPort + "/cgihandle.aspx?msubmenu=alive").GetResponse())
                        return null;
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse r)
                {
                    // Takes the first capture group of nonce="..." from the challenge; if there is
                    // no nonce, Value is the empty string, and a missing header makes Regex.Match
                    // throw ArgumentNullException.
                    using (r)
                        return Regex.Match(r.Headers["WWW-Authenticate"], "nonce=\"([^\"]*)\"").Groups[1].Value;
                }
                catch (WebException) when (DateTime.UtcNow < until)
                {
                    // Errors without an HTTP response fall through to this second filter and are
                    // retried every 250 ms for 20 s; after that they propagate.
                    Thread.Sleep(250);
                }
            }
        }

        /// <summary>Status of a GET answered with an MD5-sess digest (qop auth) made here on the given nonce.</summary>
        public int WebGetWithDigest(string pathAndQuery, string nonce)
        {
            // Lower-case hex MD5 of the UTF-8 bytes, the form in which digest hashes are compared.
            Func<string, string> md5 = text =>
            {
                using (var h = MD5.Create())
                    return BitConverter.ToString(h.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
            };
            // realm is hashed into HA1, so it must equal the realm in the server's challenge for
            // the digest to match; cnonce and nc stay fixed because each call makes a single
            // request on its nonce.
            const string realm = "SSM Server", cnonce = "0a4f113b", nc = "00000001";
            // MD5-sess HA1: the MD5 of user:realm:password, hashed again together with the nonce
            // and cnonce.
            string ha1 = md5(md5(User + ":" + realm + ":" + Password) + ":" + nonce + ":" + cnonce);
            // response = MD5(HA1:nonce:nc:cnonce:auth:HA2) with HA2 = MD5("GET:" + uri); the uri
            // in the header must be this same pathAndQuery.
            string response = md5(ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":auth:" + md5("GET:" + pathAndQuery));
            var req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + HttpPort + pathAndQuery);
            // The header is set by hand and no Credentials are given, so no automatic challenge
            // round trip takes place and the server judges exactly this digest.
            req.Headers["Authorization"] = "Digest username=\"" + User + "\", realm=\"" + realm + "\", nonce=\"" + nonce + "\", uri=\"" + pathAndQuery +
                "\", cnonce=\"" + cnonce + "\", nc=" + nc + ", qop=auth, response=\"" + response + "\", opaque=\"5ccc069c403ebaf9f0171e9517f40e41\", algorithm=\"MD5-sess\"";
            try
            {
                using (var res = (HttpWebResponse)req.GetResponse())
                    return (int)res.StatusCode;
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse r)
            {
                // A rejected digest arrives as a WebException carrying the response, so a 401 is
                // returned as a status instead of thrown; errors without a response propagate.
                using (r)
                    return (int)r.StatusCode;
            }
        }
    }

    /// <summary>
    /// xUnit creates one DeviceManJobsFixture for all tests of this class and passes it to each
    /// test instance, so hub, ports, user and Units entries are shared.
    /// </summary>
    public class DeviceManJobTests : IClassFixture<DeviceManJobsFixture>
    {
        private readonly DeviceManJobsFixture f;

        public DeviceManJobTests(DeviceManJobsFixture fixture)
        {
            f = fixture;
        }

        private static List<mediaserver.recorder.RecordRange> Recordings(Camera camera)
        {
            // Searches the recorder engine's timeline one hour either side of now, keyed by the
            // camera Uuid string; an empty list means no recorded range in that window.
            return Lombok.recorder_service.GetEngine().SearchTimeline(CommUtil.GetNextSeqID(), camera.Uuid.ToString(), DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddHours(1));
        }

        [Fact]
        public void CameraDeleteEndsTheSessionAndDeletesTheRecordingsAsTheFlagSays()
        {
            StandInCamera standA, standB;
            // Two cameras, so one delete can carry the data-delete config and the other cannot.
            CameraEx a = f.NewCamera(f.RecorderUuid, out standA), b = f.NewCamera(f.RecorderUuid, out standB);
            foreach (CameraEx camera in new[] { a, b })
            {
                f.Connect(camera);
                Assert.Equal(RES_CODE.OK, f.Devices(DeviceManJobsFixture.Req(REQ_TYPE.DEVICE_RECORD_START, SUB_REQ_TYPE.NONE, camera)).m_nResCode);
            }
            // Gives both record streams 2.5 s to write something, so the NotEmpty checks have data
            // to find.
            Thread.Sleep(2500);
            Assert.NotEmpty(Recordings(a));
            Assert.NotEmpty(Recordings(b));

            // A channel delete of the media server configuration deletes the recorded data too.
            MediaServerConfig deleteData = new MediaServerConfig { m_nMsCommand = (uint)(((int)REQ_TYPE.DEL << 6) | (int)CONFIG_TYPE.CHANNEL) };
            // The MediaServerConfig travels as a second data object next to the camera; its
            // m_nMsCommand puts REQ_TYPE.DEL above the low six bits that hold CONFIG_TYPE.CHANNEL.
            RequestObj answer = f.Hub(DeviceManJobsFixture.Req(REQ_TYPE.DELETE_OBJECT, SUB_REQ_TYPE.CAMERA_REGIST, new Camera(a.Uuid, a.ParentUuid), deleteData));
            Assert.Equal(RES_CODE.OK, answer.m_nResCode);
            // Checks the three effects in turn: the device session ended, the unit left Units, and
            // the timeline holds no recordings.
            Assert.Null(f.Dev.Center.FindSession(a.Uuid));
            Assert.Null(Units.inst().GetChannel(a.Uuid));
            Assert.Empty(Recordings(a));

            // Without it the camera goes, its recordings stay.
            answer = f.Hub(DeviceManJobsFixture.Req(REQ_TYPE.DELETE_OBJECT, SUB_REQ_TYPE.CAMERA_REGIST, new Camera(b.Uuid, b.ParentUuid)));
            Assert.Equal(RES_CODE.OK, answer.m_nResCode);
            Assert.Null(f.Dev.Center.FindSession(b.Uuid));
            Assert.NotEmpty(Recordings(b));

            // A camera the hub no longer knows is not handed to the device layer.
            Assert.Equal(RES_CODE.NOT_FOUND_CHANNEL, f.Hub(DeviceManJobsFixture.Req(REQ_TYPE.DELETE_OBJECT, SUB_REQ_TYPE.CAMERA_REGIST, new Camera(b.Uuid, b.ParentUuid))).m_nResCode);
        }

        [Fact]
        public void ConnectedCameraProfilesAnswerTheWebProfileListAndRtspDescribe()
        {
            StandInCamera stand;
            CameraEx camera = f.NewCamera(f.RecorderUuid, out stand);
            // Index 1 is the camera's second profile; making it HEVC gives the two profiles
            // different codecs, which the JSON and DESCRIBE checks below tell apart.
            stand.Profiles[1].Codec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_HEVC;
            f.Connect(camera);
            // Profile info is filled in only after the session connects, so the test waits for
            // both profiles before asking the web server.
            DeviceManJobsFixture.WaitFor(() => camera.GetAllVideoProfileInfos().Count == 2, "profiles of " + camera.Uuid);

            // cgihandle profile: the camera's own profiles (1: H.264 with G.711, 2: H.265).
            string json = f.WebGet("/cgihandle.aspx?msubmenu=profile&camerauuid=" + camera.Uuid);
            // Spaces are stripped so that the checks hold whatever spacing the serializer uses.
            Assert.Contains("\"Profile\":1", json.Replace(" ", ""));
            Assert.Contains("\"Profile\":2", json.Replace(" ", ""));
            Assert.Contains("\"VideoCodec\":" + (int)CODEC_TYPE.H265, json.Replace(" ", ""));
            Assert.Contains("\"VideoCodec\":" + (int)CODEC_TYPE.H264, json.Replace(" ", ""));

            // RTSP DESCRIBE offers each profile's codec, and audio where the profile has it.
            string url = "rtsp://127.0.0.1:" + f.RtspPort + "/" + camera.Uuid + "/";
            using (RtspTestClient c = new RtspTestClient(f.RtspPort))
            {
                // The first OPTIONS goes without credentials; user and password are set only
                // before the DESCRIBE requests.
                c.Request("OPTIONS", url + "1/media.smp");
                c.User = DeviceManJobsFixture.User;
                c.Password = DeviceManJobsFixture.Password;
                // The SDP of profile 1 must offer H264 on payload type 98 and an audio media line;
                // profile 2 offers H265 and no audio.
                RtspTestClient.Reply one = c.Request("DESCRIBE", url + "1/media.smp");
                Assert.Equal(200, one.Status);
                Assert.Contains("a=rtpmap:98 H264/90000", one.Body);
                Assert.Contains("m=audio 0 RTP/AVP 0", one.Body);
                RtspTestClient.Reply two = c.Request("DESCRIBE", url + "2/media.smp");
                Assert.Contains("a=rtpmap:98 H265/90000", two.Body);
                Assert.DoesNotContain("m=audio", two.Body);
            }

            // The hub's video info request of a camera reads them from the camera again.
            stand.Profiles[0].Codec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_JPEG;
            // The first StandInCamera profile now reports JPEG, and the unit's profile 1 only
            // shows it if this request really read the profiles again.
            Assert.Equal(RES_CODE.OK, f.Devices(DeviceManJobsFixture.Req(REQ_TYPE.GW_MGR_REQ_FRAME_INFO, SUB_REQ_TYPE.REQUEST, camera)).m_nResCode);
            Assert.Equal(CODEC_TYPE.JPEG, camera.GetVideoProfileInfo(1).m_nVideoCodec);
        }

        [Fact]
        public void WebDigestIsTakenOnlyOnANonceTheServerIssued()
        {
            // Each challenge carries a new nonce, and a digest made on it is taken.
            string first = f.WebNonce(), second = f.WebNonce();
            // Two challenges without credentials must carry different nonces.
            Assert.NotEqual(first, second);
            // The digest on the first nonce is still accepted after a second nonce has been
            // issued.
            Assert.Equal(200, f.WebGetWithDigest("/cgihandle.aspx?msubmenu=alive", first));
            // A digest with the right password on a nonce this server never issued gets a new challenge.
            Assert.Equal(401, f.WebGetWithDigest("/cgihandle.aspx?msubmenu=alive", "dcd98b7102dd2f0e8b11d0f600bfb0c093"));
        }

        [Fact]
        public void ObjectUpdateAndDeviceDeleteReachTheCameraSessions()
        {
            // A device of its own rather than the fixture's recorder, so deleting it later touches
            // only this test's camera.
            Recorder device = new Recorder(Guid.NewGuid(), Guid.Empty, RECORDER_TYPE.NONE);
            Units.inst().AddChannel(device);
            StandInCamera stand, moved;
            CameraEx camera = f.NewCamera(device.Uuid, out stand);
            f.Connect(camera);

            // The camera was moved to another address: the tree sync of the hub points its session there.
            CameraEx other = f.NewCamera(device.Uuid, out moved);
            // Only the second camera's NetInfo, which points at moved's port, is wanted; its unit
            // is deleted again so that the hub knows one camera.
            Units.inst().DeleteChannel(other.Uuid);
            // A copy carries the new address; the registered unit changes only through the
            // UPDATE_OBJECT request.
            CameraEx update = new CameraEx(camera);
            update.NetInfo = other.NetInfo;
            Assert.Equal(RES_CODE.OK, f.Hub(DeviceManJobsFixture.Req(REQ_TYPE.UPDATE_OBJECT, SUB_REQ_TYPE.SUB_REQ_DEVICE_UPDATE, update)).m_nResCode);
            // Waits until the session under the same camera Uuid is connected on moved's port,
            // that is, reconnected to the new address.
            MainDeviceSessionOf(camera, s => s.GetPort() == moved.Port && s.IsConnected());

            // Deleting the device ends the sessions of its cameras.
            Assert.Equal(RES_CODE.OK, f.Hub(DeviceManJobsFixture.Req(REQ_TYPE.DELETE_OBJECT, SUB_REQ_TYPE.DEVICE_CONNECT, device)).m_nResCode);
            // Checked straight after the answer, without waiting, so the device delete must have
            // ended the session before it answered.
            Assert.Null(f.Dev.Center.FindSession(camera.Uuid));

            // A device request the device layer has no code for stays NOT_SUPPORT.
            Assert.Equal(RES_CODE.NOT_SUPPORT, f.Hub(DeviceManJobsFixture.Req(REQ_TYPE.DEVICE_IP_ADDR_ASSIGN, SUB_REQ_TYPE.NONE, new DeviceIpInstall())).m_nResCode);
        }

        [Fact]
        public void RecordProfileChangedThroughTheHubReopensTheRecordStreamWithIt()
        {
            StandInCamera stand;
            CameraEx camera = f.NewCamera(f.RecorderUuid, out stand);
            // Record profile 2 is set before connecting, so the record stream opens on it from the
            // start.
            camera.SetVideoProfile(PROFILE_TYPE.RECORD, 2);
            f.Connect(camera);
            Assert.Equal(RES_CODE.OK, f.Devices(DeviceManJobsFixture.Req(REQ_TYPE.DEVICE_RECORD_START, SUB_REQ_TYPE.NONE, camera)).m_nResCode);
            // The recorder service's receiver for this camera reports which profile number the
            // record stream uses.
            MediaReceiver receiver = Lombok.recorder_service.GetMediaReceiver(camera.Uuid.ToString());
            DeviceManJobsFixture.WaitFor(() => receiver.GetNormalMediaProfileNo() == 2, "record stream of profile 2");

            // The System Manager gives the camera record profile 3: the hub's tree sync reopens the
            // record stream with it (the camera refuses a profile it lacks, and none is left then).
            stand.Profiles.Add(new StandInCamera.Profile { Number = 3, Codec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_H264, Width = 320, Height = 180, FrameRate = 15, Name = "H264_180p" });
            // Record profile 3 exists on the StandInCamera only since the Profiles.Add just
            // before.
            CameraEx update = new CameraEx(camera);
            update.SetVideoProfile(PROFILE_TYPE.RECORD, 3);
            Assert.Equal(RES_CODE.OK, f.Hub(DeviceManJobsFixture.Req(REQ_TYPE.UPDATE_OBJECT, SUB_REQ_TYPE.SUB_REQ_DEVICE_UPDATE, update)).m_nResCode);
            DeviceManJobsFixture.WaitFor(() => receiver.GetNormalMediaProfileNo() == 3, "record stream of profile 3");
            mediaserver.service.device.MainDeviceSession session = f.Dev.Center.FindSession(camera.Uuid);
            // After the reopen the session holds live media for profile 3 and none for profile 2,
            // so the old stream was closed and not kept.
            Assert.NotNull(session.GetLiveMediaInfo(camera.Uuid, 3));
            Assert.Null(session.GetLiveMediaInfo(camera.Uuid, 2));
        }

        [Fact]
        public void ConsoleTalkStartAndStopReachTheCameraAgentAndItsDropEndsTheTalk()
        {
            StandInCamera stand;
            CameraEx camera = f.NewCamera(f.RecorderUuid, out stand);
            f.Connect(camera);

            // A console's talk start without an open stream (media ID 0): the camera's agent holds a talk token.
            Assert.Equal(RES_CODE.COMPLETE, f.Hub(Talk(camera, MEDIA_CONTROL.TALK_START)).m_nResCode);
            // Assert.True on a nullable bool fails both when there is no token (null) and when the
            // token is not talking.
            Assert.True(TalkToken(camera)?.isTalk);
            // The stop removes it.
            Assert.Equal(RES_CODE.COMPLETE, f.Hub(Talk(camera, MEDIA_CONTROL.TALK_STOP)).m_nResCode);
            // After TALK_STOP, no token with media ID 0 is left under the camera's agent.
            Assert.Null(TalkToken(camera));

            // Talking again, the camera drops: its talk ends.
            Assert.Equal(RES_CODE.COMPLETE, f.Hub(Talk(camera, MEDIA_CONTROL.TALK_START)).m_nResCode);
            Assert.NotNull(TalkToken(camera));
            // Unplug cuts the camera's side; the token must then vanish within WaitFor's 10 s.
            stand.Unplug();
            DeviceManJobsFixture.WaitFor(() => TalkToken(camera) == null, "talk token of " + camera.Uuid + " after the drop");
        }

        [Fact]
        public void DeleteAllRecordMediaSessionUnlinksThePlaybackReceivers()
        {
            StandInCamera stand;
            CameraEx camera = f.NewCamera(f.RecorderUuid, out stand);
            f.Connect(camera);
            mediaserver.service.device.MainDeviceSession session = f.Dev.Center.FindSession(camera.Uuid);
            // PlaybackSpeed is static and shared by every test; the old value is saved and
            // restored in the finally block.
            int speed = StandInCamera.PlaybackSpeed;
            StandInCamera.PlaybackSpeed = 1;   // the playback stays behind the camera's recording
            try
            {
                // Two client sessions on the same camera session and profile: 41 live and 42
                // playback.
                uint live = OpenMedia(camera, 41, false), playback = OpenMedia(camera, 42, true);
                List<mediaserver.service.device.MediaDataReceiver> receivers = null;
                // Only the playback's media info and receiver must go; the live media opened on
                // the same session must stay.
                session.DeleteAllRecordMediaSession(false, false);
                Assert.Null(session.GetMediaInfoByCMID(playback));
                // False means no receiver is linked to client session 42 any more; receivers is
                // only an output buffer here.
                Assert.False(session.GetMediaReceiverByClientSessionID(42, ref receivers));
                Assert.NotNull(session.GetMediaInfoByCMID(live));
            }
            finally
            {
                StandInCamera.PlaybackSpeed = speed;
            }
        }

        [Fact]
        public void DeleteAllMediaSessionUnlinksTheLiveReceivers()
        {
            StandInCamera stand;
            CameraEx camera = f.NewCamera(f.RecorderUuid, out stand);
            f.Connect(camera);
            mediaserver.service.device.MainDeviceSession session = f.Dev.Center.FindSession(camera.Uuid);
            uint live = OpenMedia(camera, 43, false);
            List<mediaserver.service.device.MediaDataReceiver> receivers = null;
            // Removes the live media as well: its media ID no longer resolves, and client session
            // 43 has no receiver left.
            session.DeleteAllMediaSession();
            Assert.Null(session.GetMediaInfoByCMID(live));
            Assert.False(session.GetMediaReceiverByClientSessionID(43, ref receivers));
        }

        /// <summary>Opens profile 1 of the camera for the client session (a playback of the last and next hour, or live); its client media ID.</summary>
        private uint OpenMedia(Camera camera, uint sessionId, bool playback)
        {
            // funcOnMedia drops every frame and returns 0; the tests check only the session
            // bookkeeping.
            MediaReq mediaReq = new MediaReq { Uuid = camera.Uuid, m_nProfile = 1, m_nStreamType = STREAM_TYPE.MEDIA_STREAM_MEDIA, funcOnMedia = m => 0 };
            if (playback)
            {
                // The time range turns the request into a playback, one hour either side of local
                // now; without it the open is live.
                mediaReq.m_lstTime.Add(new MediaReq.TimeInfo { m_tStart = new SYSTEM_TIME(DateTime.Now.AddHours(-1)), m_tEnd = new SYSTEM_TIME(DateTime.Now.AddHours(1)) });
            }
            RequestObj open = DeviceManJobsFixture.Req(REQ_TYPE.MEDIA_OPEN, SUB_REQ_TYPE.NONE, mediaReq);
            // The session ID set here is the key GetMediaReceiverByClientSessionID looks up later.
            open.m_nSessID = sessionId;
            Assert.Equal(RES_CODE.OK, f.Devices(open).m_nResCode);
            // m_nMediaID is read from the same MediaReq object the request carried, once the
            // device layer has answered OK.
            return mediaReq.m_nMediaID;
        }

        private static RequestObj Talk(Camera camera, MEDIA_CONTROL control)
        {
            MediaTalkCtrl talk = new MediaTalkCtrl { Uuid = camera.Uuid, m_nControl = control };
            // The 0 is the media ID that TalkToken later looks up.
            talk.AddTalkEntry(camera.Uuid, 1, 0, camera.ParentUuid);
            return DeviceManJobsFixture.Req(REQ_TYPE.MEDIA_TALK, SUB_REQ_TYPE.NONE, talk);
        }

        private static mediaserver.service.media.MediaToken TalkToken(Camera camera)
        {
            // Takes the agents of the camera's parent device, picks the one for this channel, then
            // its token with media ID 0; null when either the agent or the token is missing.
            return Lombok.media_service.findByDeviceID(camera.ParentUuid).Find(a => a.channelID == camera.Uuid)?.findByMediaID(0);
        }

        private void MainDeviceSessionOf(Camera camera, Func<mediaserver.service.device.MainDeviceSession, bool> condition)
        {
            // The session is fetched again on each poll, so a session replaced by a reconnect is
            // still found by its Uuid.
            DeviceManJobsFixture.WaitFor(() => { var s = f.Dev.Center.FindSession(camera.Uuid); return s != null && condition(s); }, "session of " + camera.Uuid);
        }
    }
}
