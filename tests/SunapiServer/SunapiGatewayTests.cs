using System;
using System.IO;
using System.Text.RegularExpressions;
using RENSATO.SSM.Libraries.DataStructure;
using SSM.Tests.GatewayService;
using Xunit;

namespace SSM.Tests.SunapiServer
{
    /// <summary>
    /// MediaGatewayService (tests/MediaGateway GatewayProcess, with its System Manager stand-in) and
    /// SunapiServerWeb, whose stand-in data gives the media gateway 127.0.0.1 and the gateway's
    /// configured Cs control and RTSP ports, so SunapiServerWeb's MediaService (013) logs in to it
    /// over the Cs protocol.
    /// </summary>
    public sealed class SunapiGatewayFixture : IDisposable
    {
        public readonly GatewayProcess Gateway;
        public readonly SunapiServerFixture Sunapi;
        public readonly int RtspPort;

        public SunapiGatewayFixture()
        {
            Gateway = new GatewayProcess();
            try
            {
                string ini = File.ReadAllText(Path.Combine(Gateway.Folder, "config.ini"));
                int csPort = int.Parse(Regex.Match(ini, @"MGPort=(\d+)").Groups[1].Value);
                RtspPort = int.Parse(Regex.Match(ini, @"RtspPort=(\d+)").Groups[1].Value);
                Sunapi = new SunapiServerFixture(data =>
                {
                    foreach (var server in data["servers"])
                    {
                        if ((string)server["guid"] != GatewayProcess.GatewayUuid) continue;
                        server["serverPort"] = csPort;
                        server["networkInfo"]["portList"]["tcpPort"] = csPort;
                        server["networkInfo"]["portList"]["rtspPort"] = RtspPort;
                    }
                });
                // The console login of the SunapiServer's media service (control session) at the gateway.
                GatewayProcess.WaitFor(() => Gateway.ReadLogs().Contains("SessionType(COMMAND_CHANNEL) ClientType(Client)"), 30);
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            if (Sunapi != null) Sunapi.Dispose();
            Gateway.Dispose();
        }
    }

    /// <summary>
    /// The camera routes of 025 through the running programs: Sunapi -> SystemService (007) ->
    /// MediaService (013) -> Cs -> gateway SystemMan, and the gateway's answer back to the HTTP
    /// client as 025 maps it. The gateway holds no licence (the stand-in grants none), so no camera
    /// is connected: PTZ is answered NOT_FOUND_CHANNEL by its device layer, the rest NOT_SUPPORT.
    /// </summary>
    public class SunapiGatewayTests : IClassFixture<SunapiGatewayFixture>
    {
        private const string Cgi = "/alredor-cgi/";
        private readonly SunapiGatewayFixture m_Fixture;

        public SunapiGatewayTests(SunapiGatewayFixture fixture)
        {
            m_Fixture = fixture;
        }

        private SunapiServerFixture.Reply Admin(string path)
        {
            return m_Fixture.Sunapi.Get(Cgi + path, "admin", "admin1234");
        }

        /// <summary>The gateway hub logged the request and its answer for the command (logged under the
        /// name the enum gives its value, whichever of its names that is).</summary>
        private void AssertGatewayAnswered(REQ_TYPE command, string result)
        {
            string answer = "[RES2] [CMD(" + command + "/NONE),";
            GatewayProcess.WaitFor(() =>
            {
                foreach (string line in m_Fixture.Gateway.ReadLogs().Split('\n'))
                    if (line.Contains(answer) && line.Contains("ReqMan(CONSOLE_MAN)") && line.Contains("RES(" + result + ")")) return true;
                return false;
            }, 10);
        }

        [Fact]
        public void StreamUriAndRtspPortAreTheGatewaysOwn()
        {
            Assert.Contains("Port=" + m_Fixture.RtspPort + "\r\n", Admin("network.cgi?msubmenu=rtsp&action=view").Body);
            Assert.StartsWith("URI=rtsp://127.0.0.1:" + m_Fixture.RtspPort + "/c0000000-0000-0000-0000-000000000002/",
                Admin("media.cgi?msubmenu=streamuri&action=view&Channel=1&MediaType=live").Body);
        }

        [Fact]
        public void PtzStopReachesTheGatewayAndItsAnswerComesBack()
        {
            // A stop waits for the answer (moves are sent without waiting): the gateway finds no
            // connected camera session (no licence, no connect) and 025 maps the failure to 612.
            var stop = Admin("ptzcontrol.cgi?msubmenu=stop&action=control&Channel=1&OperationType=All");
            Assert.Contains("Error Code: 612", stop.Body);
            AssertGatewayAnswered(REQ_TYPE.REQ_DATA_SYSTEM_CONTROL, "NOT_FOUND_CHANNEL");

            Assert.Equal("OK", Admin("ptzcontrol.cgi?msubmenu=preset&action=control&Channel=1&Preset=1").Body.Trim());
        }

        [Fact]
        public void PresetListFocusAndAlarmOutputReachTheGateway()
        {
            // The preset list of the PTZ camera is asked of the gateway's device layer, which holds
            // no session of the camera (not connected): the channel is left out of the list.
            var presets = Admin("ptzconfig.cgi?msubmenu=preset&action=view");
            Assert.Equal(200, presets.Status);
            Assert.DoesNotContain("Channel.", presets.Body);
            AssertGatewayAnswered(REQ_TYPE.REQ_GET, "NOT_FOUND_CHANNEL");

            Assert.StartsWith("NG", Admin("image.cgi?msubmenu=focus&action=control&Channel=1&Focus=10").Body);
            AssertGatewayAnswered(REQ_TYPE.RequestImageFocusControl, "NOT_SUPPORT");

            Assert.Contains("Error Code: 607", Admin("io.cgi?msubmenu=alarmoutput&action=control&AlarmOutput.1.State=On").Body);
            AssertGatewayAnswered(REQ_TYPE.MANUAL_CTRL_PIPE_ALARM, "NOT_SUPPORT");
        }
    }
}
