using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using RENSATO.SSM.Libraries.DataStructure;
using Xunit;

namespace SSM.Tests.SunapiServer
{
    /// <summary>
    /// What SunapiServerWeb (mono-service, signed in to the System Manager stand-in) makes of the
    /// System Manager's data: the channels it loads at login (007 -> 025 event status), a broker log
    /// event on one of them (023 NOTICE_EVENT_LOG -> 007 -> 025 EVT_LOG) and the cameras' stored
    /// profiles (023 -> 025 streamuri / videoprofilepolicy).
    /// </summary>
    public class SunapiEventStatusTests : IClassFixture<SunapiServerFixture>
    {
        private const string Cgi = "/alredor-cgi/";
        // Camera 2 of the stand-in's data (channelIndex 1) on recorder b...1; its high profile is 1, medium 2.
        private const string Camera2 = "c0000000-0000-0000-0000-000000000002";
        private readonly SunapiServerFixture m_Server;

        public SunapiEventStatusTests(SunapiServerFixture server)
        {
            m_Server = server;
        }

        private string Admin(string path)
        {
            return m_Server.Get(Cgi + path, "admin", "admin1234").Body;
        }

        [Fact]
        public void EventStatusListsTheChannelsAndFollowsTheirLogEvents()
        {
            string check = Admin("eventstatus.cgi?msubmenu=eventstatus&action=check");
            Assert.Contains("Channel.1.MotionDetection=False", check);
            Assert.Contains("AlarmInput.1=False", check);
            Assert.Contains("AlarmOutput.1=False", check);

            // The System Manager's transaction event (EVENT_TOPIC): motion started on camera 2.
            string evt = "{\"id\":\"7\",\"type\":" + (uint)LOG_TYPE.LOG_TYPE_VIDEO_ANALITYC_MOTION_DETECTION +
                ",\"sourceID\":\"" + Camera2 + "\",\"sourcePID\":\"b0000000-0000-0000-0000-000000000001\",\"status\":0,\"context\":\"start\"}";
            using (var web = new WebClient())
                web.UploadString("http://127.0.0.1:" + m_Server.SmPort + "/stub/mq/EVENT_TOPIC?MESG_TYPE=BROADCAST", evt);
            for (int i = 0; i < 40 && !check.Contains("Channel.1.MotionDetection=True"); i++)
            {
                Thread.Sleep(100);
                check = Admin("eventstatus.cgi?msubmenu=eventstatus&action=check");
            }
            Assert.True(check.Contains("Channel.1.MotionDetection=True"), check);
        }

        [Fact]
        public void MonitorDiffFromTheAddressOfAMonitorGetsTheChanges()
        {
            // Both streams from 127.0.0.1: the monitordiff comes from an address that holds an entry.
            using (HttpWebResponse monitor = Open("monitor"))
            using (HttpWebResponse diff = Open("monitordiff"))
            {
                ReadUntil(monitor.GetResponseStream(), "Channel.1.FaceDetection=");
                Stream diffStream = diff.GetResponseStream();
                ReadUntil(diffStream, "Channel.1.FaceDetection=");
                string evt = "{\"id\":\"8\",\"type\":" + (uint)LOG_TYPE.LOG_TYPE_VIDEO_SENSOR_SCENE_FACE_DETECT +
                    ",\"sourceID\":\"" + Camera2 + "\",\"sourcePID\":\"b0000000-0000-0000-0000-000000000001\",\"status\":0,\"context\":\"start\"}";
                using (var web = new WebClient())
                    web.UploadString("http://127.0.0.1:" + m_Server.SmPort + "/stub/mq/EVENT_TOPIC?MESG_TYPE=BROADCAST", evt);
                ReadUntil(diffStream, "Channel.1.FaceDetection=True");
            }
        }

        private HttpWebResponse Open(string action)
        {
            var req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + m_Server.HttpPort + Cgi + "eventstatus.cgi?msubmenu=eventstatus&action=" + action);
            var cache = new CredentialCache();
            cache.Add(new Uri("http://127.0.0.1:" + m_Server.HttpPort + "/"), "Digest", new NetworkCredential("admin", "admin1234"));
            req.Credentials = cache;
            req.ReadWriteTimeout = 10000;
            return (HttpWebResponse)req.GetResponse();
        }

        /// <summary>Reads the open stream until the text has come (a read times out after 10 s).</summary>
        private static void ReadUntil(Stream stream, string text)
        {
            var buffer = new byte[4096];
            var read = new StringBuilder();
            while (!read.ToString().Contains(text))
            {
                int n = stream.Read(buffer, 0, buffer.Length);
                Assert.True(n > 0, "stream closed before " + text);
                read.Append(Encoding.UTF8.GetString(buffer, 0, n));
            }
        }

        [Fact]
        public void StreamUriCarriesTheCamerasLiveProfile()
        {
            Assert.StartsWith("URI=rtsp://127.0.0.1:554/" + Camera2 + "/1/media.smp",
                Admin("media.cgi?msubmenu=streamuri&action=view&Channel=1&MediaType=live"));
        }
    }
}
