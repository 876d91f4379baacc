/*
 * Tests the media gateway end to end over HTTP, and tests the hub's answers in this process.
 * MediaGatewayFixture starts one GatewayProcess that MediaGatewayServiceTests share. Those tests
 * send requests to cgihandle.aspx with credentials, parse the JSON replies, and read the gateway's
 * logs and output. MediaGatewayStopTests starts a gateway of its own so that it can stop it.
 * SystemManAnswerTests work on the Units singleton and on GatewayHubFixture's Front and Sys, and
 * each test removes the channels it adds. Both HTTP classes belong to the "MediaGateway"
 * collection, so xUnit runs their tests one after another.
 */
using System;
using System.Linq;
using System.Threading;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using Newtonsoft.Json.Linq;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using Xunit;

namespace SSM.Tests.GatewayService
{
    /// <summary>
    /// The collection is matched by its name string. Any class marked with the same name runs in
    /// sequence with the others instead of in parallel.
    /// </summary>
    [CollectionDefinition("MediaGateway")]
    public class MediaGatewayCollection { }

    /// <summary>Started once: System Manager stand-in + MediaGatewayService under mono-service.</summary>
    public sealed class MediaGatewayFixture : IDisposable
    {
        /// <summary>
        /// The field initializer starts the process before the constructor body waits on it.
        /// </summary>
        public readonly GatewayProcess Gateway = new GatewayProcess();

        /// <summary>
        /// The fixture is ready only once the debug channel list names Camera 2. Without this wait,
        /// tests that read channels would race the login thread.
        /// </summary>
        public MediaGatewayFixture()
        {
            // SmClientMan logs in on its own thread; the hub stores what it hands over.
            GatewayProcess.WaitFor(() => Gateway.Get("/debug/channels", null, null).Body.Contains("Camera 2"), 30);
        }

        public void Dispose() { Gateway.Dispose(); }
    }

    [Collection("MediaGateway")]
    public class MediaGatewayServiceTests : IClassFixture<MediaGatewayFixture>
    {
        private const string Camera1 = "c0000000-0000-0000-0000-000000000001";
        private const string Recorder = "b0000000-0000-0000-0000-000000000001";
        private readonly GatewayProcess m_Gw;

        public MediaGatewayServiceTests(MediaGatewayFixture fixture) { m_Gw = fixture.Gateway; }

        /// <summary>
        /// Checks for status 200 before parsing, so a refused login fails here with its status code
        /// and not later in JObject.Parse.
        /// </summary>
        private JObject Cgi(string query)
        {
            var reply = m_Gw.Get("/cgihandle.aspx?" + query, "admin", "admin1234");
            Assert.Equal(200, reply.Status);
            return JObject.Parse(reply.Body);
        }

        [Fact]
        public void SmClientManLoginFillsUsersAndChannels()
        {
            // Users: both accounts of the System Manager log in to the gateway's web server.
            Assert.Equal(200, m_Gw.Get("/cgihandle.aspx?msubmenu=alive", "admin", "admin1234").Status);
            // The second account matters here: each user the login loaded must pass
            // authentication, not only the admin account.
            Assert.Equal(200, m_Gw.Get("/cgihandle.aspx?msubmenu=alive", "operator", "oper1234").Status);

            // Channels: the hub's unit list holds the domain, the gateway's recorder and its cameras.
            JObject status = Cgi("msubmenu=status");
            Assert.Equal(0, (int)status["ResCode"]);
            // Data is an array with one entry per unit, and this collects each entry's Name.
            var names = status["Data"].Select(d => (string)d["Name"]).ToList();
            Assert.Contains("Local Domain", names);
            Assert.Contains("NVR-1", names);
            Assert.Contains("Camera 1", names);
            Assert.Contains("Camera 2", names);
        }

        [Fact]
        public void LoginAsksTheLicenceAndTheGateRefusesTheLoadedDevice()
        {
            // The stand-in lists no licence; the hub takes the empty (invalid) licence, and the
            // recorder SmClientMan hands it to connect is refused at the hub's licence gate.
            GatewayProcess.WaitFor(() => m_Gw.ReadLogs().Contains("UUID(" + Recorder + ") RES(NOT_SUPPORT)"), 30);
            // The logs are read again after the wait, because the refusal line is written last.
            // Once it is seen, the earlier licence and hand-over lines are in the log too.
            string log = m_Gw.ReadLogs();
            // The licence request appears in the process's own output, not in the log files.
            Assert.Contains("GET /v3/license -> 200", m_Gw.Output);
            Assert.Contains("SmClientMan: licence list (HTTP_OK, 0 entries): no licence for this gateway", log);
            Assert.Contains("UpdateLicense : CurrentLicenseFeature()", log);
            Assert.Contains("SmClientMan: device " + Recorder + " (NVR-1) handed to the hub to connect", log);
            Assert.Contains(": refused, no valid licence", log);
        }

        [Fact]
        public void StatusShowsTheCamerasPtzAndAudioFlagsFromTheData()
        {
            JObject status = Cgi("msubmenu=status");
            // Single fails the test when the name is missing or appears more than once.
            JToken camera1 = status["Data"].Single(d => (string)d["Name"] == "Camera 1");
            JToken camera2 = status["Data"].Single(d => (string)d["Name"] == "Camera 2");
            Assert.Equal(0, (int)camera1["PtzCap"]);
            Assert.False((bool)camera1["AudioOn"]);
            Assert.Equal(1, (int)camera2["PtzCap"]);
            Assert.True((bool)camera2["AudioOn"]);
        }

        [Fact]
        public void DebugPagesListTheChannels()
        {
            var debug = m_Gw.Get("/debug", null, null);
            Assert.Equal(200, debug.Status);

            // The page's channels link (an absolute URL) leads to the channel list.
            var link = System.Text.RegularExpressions.Regex.Match(debug.Body, "href=\"([^\"]*/debug/channels)\"");
            Assert.True(link.Success, debug.Body);
            // UriKind.Absolute makes a relative link throw here.
            Uri target = new Uri(link.Groups[1].Value, UriKind.Absolute);
            Assert.Equal("/debug/channels", target.AbsolutePath);
            Assert.Equal(m_Gw.HttpPort, target.Port);

            // The channel list is a JSON object keyed by unit UUID. Each value holds the unit
            // under m_Unit.
            JObject channels = JObject.Parse(m_Gw.Get(target.AbsolutePath, null, null).Body);
            Assert.NotNull(channels[Camera1]);
            Assert.Equal("Camera 1", (string)channels[Camera1]["m_Unit"]["Name"]);
            Assert.NotNull(channels[GatewayProcess.GatewayUuid]);
        }

        [Fact]
        public void CgiRequestsAnswerFromSystemMan()
        {
            Assert.Equal("OK", m_Gw.Get("/cgihandle.aspx?msubmenu=alive", "admin", "admin1234").Body);

            // status: SystemMan's unit list (checked in the login test); profile: SystemMan's video
            // profiles of the camera; presetlist: SystemMan's PTZ control answered by the device
            // side. None may end in the web server's TIME_OUT.
            Assert.Equal(0, (int)Cgi("msubmenu=profile&camerauuid=" + Camera1)["ResCode"]);
            JObject presets = Cgi("msubmenu=presetlist&uuid=" + Camera1);
            // Any result code except TIME_OUT is accepted, because the preset answer depends on
            // the device side. The first data entry must still name the camera.
            Assert.NotEqual((int)RENSATO.SSM.Libraries.DataStructure.RES_CODE.TIME_OUT, (int)presets["ResCode"]);
            Assert.Equal(Camera1, (string)presets["Data"][0]["Uuid"]);
        }

        [Fact]
        public void DigestWithPaddedClientNonceIsAccepted()
        {
            // A base64 client nonce with '=' padding (curl's) must not be cut by the digest parser.
            const string cnonce = "MTIzNDU2Nzg5MA==";
            // The same padded cnonce is used in the accepted request and in the refused ones
            // below. Only the credentials change from one request to the next.
            var ok = m_Gw.GetWithDigest("/cgihandle.aspx?msubmenu=alive", "admin", "admin1234", cnonce);
            Assert.Equal(200, ok.Status);
            Assert.Equal("OK", ok.Body);
            Assert.Equal(401, m_Gw.GetWithDigest("/cgihandle.aspx?msubmenu=alive", "admin", "wrong", cnonce).Status);
            // With no credentials, the request must be refused.
            Assert.Equal(401, m_Gw.Get("/cgihandle.aspx?msubmenu=alive", null, null).Status);
            Assert.Equal(401, m_Gw.Get("/cgihandle.aspx?msubmenu=alive", "nobody", "admin1234").Status);
            // an unknown user has no password to check against: an empty one must not match it
            Assert.Equal(401, m_Gw.GetWithDigest("/cgihandle.aspx?msubmenu=alive", "nobody", "", cnonce).Status);
        }
    }

    [Collection("MediaGateway")]
    public class MediaGatewayStopTests
    {
        [Fact]
        public void ServiceStartsAndStopsCleanly()
        {
            // Uses its own process, not the shared one. The using block disposes it even when an
            // assertion fails.
            using (var gw = new GatewayProcess())
            {
                Assert.Equal(200, gw.Get("/debug", null, null).Status);
                // StopService gives false if the service has not stopped within the limit.
                Assert.True(gw.StopService(30), "service did not stop");
                string log = gw.ReadLogs();
                Assert.Contains("Release END", log);      // SystemMan released after the managers stopped
                Assert.Contains("stop complete", log);    // recorder stopped (Lombok.stop)
                // The words "Exception" anywhere in the log fail the test.
                Assert.DoesNotContain("Exception", log);
            }
        }
    }

    /// <summary>Answers of the hub (SystemMan) joined in this process as Service1.Initialize joins it.</summary>
    public class SystemManAnswerTests : IClassFixture<GatewayHubFixture>
    {
        private readonly GatewayHubFixture f;

        public SystemManAnswerTests(GatewayHubFixture fixture) { f = fixture; }

        [Fact]
        public void CameraDeleteWithoutDeviceIdKeepsTheOtherCameras()
        {
            // The recording server UUID and channel are created only when they are missing. This
            // lets the tests run in any order and share them.
            if (GlobalValue.RecordingServerUuid == Guid.Empty) GlobalValue.RecordingServerUuid = Guid.NewGuid();
            if (Units.inst().GetChannel(GlobalValue.RecordingServerUuid) == null)
                Units.inst().AddChannel(new BaseComponent(GlobalValue.RecordingServerUuid, Guid.Empty, CHANNEL_TYPE.RECORDING_SERVER));
            Camera camera = new Camera(Guid.NewGuid(), GlobalValue.RecordingServerUuid);
            Camera other = new Camera(Guid.NewGuid(), GlobalValue.RecordingServerUuid);
            Units.inst().AddChannel(camera);
            Units.inst().AddChannel(other);

            // The delete request carries only the camera and no device id. The other camera under
            // the same recorder must still be present afterwards.
            RequestObj delete = new RequestObj(REQ_TYPE.DELETE_OBJECT, SUB_REQ_TYPE.CAMERA_REGIST);
            delete.m_lstData.Add(camera);
            f.Front.Send(delete);

            Assert.Null(Units.inst().GetChannel(camera.Uuid));
            Assert.NotNull(Units.inst().GetChannel(other.Uuid));
            // Only the other camera is removed here, because the delete request already removed
            // the first.
            Units.inst().DeleteChannel(other.Uuid);
        }

        [Fact]
        public void MultiPasswordWithOnePasswordIsStoredAndAnswered()
        {
            BaseComponent recorder = new BaseComponent(Guid.NewGuid(), Guid.Empty, CHANNEL_TYPE.RECORDING_SERVER);
            Units.inst().AddChannel(recorder);
            MultiPasswordInfo passwords = new MultiPasswordInfo();
            passwords.Uuid = recorder.Uuid;
            passwords.AdditionalPasswordList.Add("router1234");

            // The device layer's answer to a one-password change, as it comes back to the hub.
            RequestObj answer = new RequestObj(REQ_TYPE.SET_MULTI_PASSWORD);
            // A fresh sequence id lets the loop below pick this answer out of whatever else
            // reaches Front.Answers.
            answer.m_nSeqID = CommUtil.GetNextSeqID();
            answer.m_nResCode = RES_CODE.S_OK;
            answer.m_lstData.Add(passwords);
            // The answer gets a requester on its stack, then goes into OnResponse directly without
            // passing through the device layer.
            answer.PushRequestor(MAN_TYPE.RTSPSERVER_MAN);
            f.Sys.OnResponse(answer);

            RequestObj received = null;
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            // Each TryTake waits up to 100 ms. Answers with other sequence ids are dropped, and
            // the loop gives up after 10 seconds.
            while (received == null && DateTime.UtcNow < until)
                if (f.Front.Answers.TryTake(out RequestObj next, 100) && next.m_nSeqID == answer.m_nSeqID) received = next;
            Assert.NotNull(received);
            // Index 0 of the stored list must hold the one password that was sent.
            Assert.Equal("router1234", ((BaseComponent)Units.inst().GetChannel(recorder.Uuid)).NetInfo.m_arrAdditionalPassword[0]);
            Units.inst().DeleteChannel(recorder.Uuid);
        }

        [Fact]
        public void PtzWatchdogGoesOnAfterARoundThatThrew()
        {
            Camera camera = new Camera(Guid.NewGuid(), Guid.NewGuid());
            Units.inst().AddChannel(camera);
            // Registers the camera for automatic absolute PTZ, so the watchdog sends it
            // AUTO_ABS_OFF rounds.
            Units.inst().GetObjectStatus(camera.Uuid).AddAutoAbsPtz(7);
            // The sessions' side fails the first AUTO_ABS_OFF the watchdog sends for this camera.
            int rounds = 0;
            // A SESSION input on the hub receives the watchdog's requests. Only PtzCtrl data for
            // this camera is counted.
            DllSystemMan.ISystemInput sessions = new DllSystemMan.ISystemInput(f.Sys, MAN_TYPE.SESSION);
            sessions.Request = (ref RequestObj req) =>
            {
                // Interlocked is used because the watchdog calls this from its own thread. Only
                // the first counted call throws.
                if (req.m_lstData.Count > 0 && req.m_lstData[0] is PtzCtrl ptz && ptz.Uuid == camera.Uuid && Interlocked.Increment(ref rounds) == 1)
                    throw new InvalidOperationException("Collection was modified");
                return 0;
            };
            // The handler is set before the input is added, so no request reaches the input
            // without it.
            f.Sys.AddInput(sessions);

            // A second round reaching the input shows the watchdog went on after the throw. The
            // wait stops at 10 seconds.
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            while (Volatile.Read(ref rounds) < 2 && DateTime.UtcNow < until) Thread.Sleep(100);
            // The channel is deleted before the assertion, so it is removed even when the test
            // fails.
            Units.inst().DeleteChannel(camera.Uuid);
            Assert.True(rounds >= 2, "AUTO_ABS_OFF rounds sent: " + rounds);
        }
    }
}
