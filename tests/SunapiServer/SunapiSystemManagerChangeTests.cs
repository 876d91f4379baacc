using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Apache.NMS.Loopback;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SystemManagerStandIn;
using Xunit;

namespace SSM.Tests.SunapiServer
{
    /// <summary>
    /// The System Manager stand-in's own classes, started as its Program starts them, in the test
    /// process: a test changes the data the stand-in answers from while it runs, as the real
    /// server's data changes, and publishes the message that tells of it through the /stub/mq door.
    /// </summary>
    public sealed class HostedSystemManager : IDisposable
    {
        public readonly JObject Data;
        private readonly int m_Port;
        private readonly TextWriter m_Console = Console.Out;
        private readonly Broker m_Broker;
        private readonly HttpServer m_Http, m_Https;

        public HostedSystemManager(string dataFile, int port, int sslPort, int mqPort)
        {
            // The stand-in writes a line per request to the console; the test run's output stays readable.
            Console.SetOut(TextWriter.Null);
            Data = JObject.Parse(File.ReadAllText(dataFile));
            DomainCertificate certificate = new DomainCertificate("127.0.0.1");
            m_Broker = new Broker(IPAddress.Loopback, mqPort);
            m_Broker.Start();
            SmServer server = new SmServer(Data, certificate, m_Broker);
            m_Https = new HttpServer(IPAddress.Loopback, sslPort, certificate.Certificate, server.Handle);
            m_Https.Start();
            server.SslPort = m_Https.Port;
            m_Http = new HttpServer(IPAddress.Loopback, port, null, server.Handle);
            m_Http.Start();
            m_Port = port;
        }

        /// <summary>A broadcast on MGMT_TOPIC in the shape 023 MessageQueueManager reads ({"mesgType", "message"}).</summary>
        public void Publish(string mesgType, object message)
        {
            string body = new JObject { ["mesgType"] = mesgType, ["message"] = JToken.FromObject(message) }.ToString(Formatting.None);
            using (WebClient web = new WebClient())
                web.UploadString("http://127.0.0.1:" + m_Port + "/stub/mq/MGMT_TOPIC?MESG_TYPE=BROADCAST", body);
        }

        public void Dispose()
        {
            m_Http.Dispose();
            m_Https.Dispose();
            m_Broker.Dispose();
            Console.SetOut(m_Console);
        }
    }

    /// <summary>
    /// SunapiServerWeb (mono-service) on the hosted stand-in, HTTPS_MODE 3 (http and https). The
    /// service binds its HTTPS port itself (025 SunapiWebServer: Cert.pfx into LocalMachine My, then
    /// netsh through the cmd.exe stand-in) before its web host starts.
    /// </summary>
    public sealed class SystemManagerChangeFixture : IDisposable
    {
        public HostedSystemManager SystemManager;
        public readonly SunapiServerFixture Sunapi;

        public SystemManagerChangeFixture()
        {
            Sunapi = new SunapiServerFixture(null, 3, (file, port, sslPort, mqPort) => SystemManager = new HostedSystemManager(file, port, sslPort, mqPort));
        }

        /// <summary>The oid of the SunapiServer component (type 17) in the stand-in's data.</summary>
        public string ComponentSecret
        {
            get { return (string)SystemManager.Data["servers"].First(s => (int)s["type"] == 17)["oid"]; }
        }

        public void Dispose()
        {
            Sunapi.Dispose();
        }
    }

    /// <summary>
    /// System Manager changes reach the running SunapiServerWeb without a restart: 023 DataService
    /// turns the broker message into an object event, 007 SystemService stores it in DataCenter,
    /// and 025's routes answer from there.
    /// </summary>
    public class SunapiSystemManagerChangeTests : IClassFixture<SystemManagerChangeFixture>
    {
        private const string Recorder1 = "b0000000-0000-0000-0000-000000000001";
        private const string Camera1 = "c0000000-0000-0000-0000-000000000001";
        private const string Camera3 = "c0000000-0000-0000-0000-000000000003";
        private const string Headquarters = "e0000000-0000-0000-0000-000000000001";
        private const string Administrators = "f0000000-0000-0000-0000-000000000001";
        private const string Operators = "f0000000-0000-0000-0000-000000000002";
        private const string VideoSource = "/alredor-cgi/media.cgi?msubmenu=videosource&action=view";
        private readonly SystemManagerChangeFixture m_Fixture;

        public SunapiSystemManagerChangeTests(SystemManagerChangeFixture fixture)
        {
            m_Fixture = fixture;
        }

        private HostedSystemManager Sm { get { return m_Fixture.SystemManager; } }

        private void WaitForVideoSource(string user, string password, Func<string, bool> condition)
        {
            SunapiServerFixture.WaitFor(() => condition(m_Fixture.Sunapi.Get(VideoSource, user, password).Body), 20);
        }

        /// <summary>The System Manager's change message for one unit (DBUpdateMsg; CRUDOperation 1 create, 2 patch, 4 delete).</summary>
        private void PublishUnitChange(int operation, string unit, string parent, int type)
        {
            Sm.Publish("DBUpdateMsg", new { UpdatedUnit = unit, ParentUID = parent, Type = type, CRUDOperation = operation, FromWhere = "" });
        }

        private void AssignChannel(string channel, string site, string userGroup)
        {
            Sm.Data["permissions"].Value<JArray>().Add(new JObject { ["userGroupGuid"] = userGroup, ["channelGuid"] = channel, ["channelType"] = 8, ["componentGuid"] = Recorder1, ["siteGuid"] = site });
            Sm.Publish("DBUpdateChannelAssign", new { crudOperation = 1, assignMessageList = new[] { new { channelGuid = channel, parentGuid = Recorder1, siteGuid = site, userGroupGuid = userGroup } } });
        }

        [Fact]
        public void CameraAddedRenamedAndDeleted_VideoSourceFollows()
        {
            JObject camera = (JObject)Sm.Data["channels"].First(c => (string)c["guid"] == Camera1).DeepClone();
            camera["guid"] = Camera3;
            camera["name"] = "Camera 3";
            camera["channelIndex"] = 2;
            Sm.Data["channels"].Value<JArray>().Add(camera);
            PublishUnitChange(1, Camera3, Recorder1, 8);
            AssignChannel(Camera3, Headquarters, Administrators);
            WaitForVideoSource("admin", "admin1234", body => body.Contains("Channel.2.Name=Camera 3"));

            camera["name"] = "Lobby";
            PublishUnitChange(2, Camera3, Recorder1, 8);
            WaitForVideoSource("admin", "admin1234", body => body.Contains("Channel.2.Name=Lobby"));

            camera.Remove();
            Sm.Data["permissions"].Where(p => (string)p["channelGuid"] == Camera3).ToList().ForEach(p => p.Remove());
            PublishUnitChange(4, Camera3, Recorder1, 8);
            WaitForVideoSource("admin", "admin1234", body => !body.Contains("Channel.2.") && body.Contains("Channel.0.Name=Camera 1"));
        }

        [Fact]
        public void ChannelAssignedToUserGroup_ShowsInItsUsersVideoSource()
        {
            Assert.DoesNotContain("Name=Camera 1", m_Fixture.Sunapi.Get(VideoSource, "operator", "oper1234").Body);
            AssignChannel(Camera1, Headquarters, Operators);
            WaitForVideoSource("operator", "oper1234", body => body.Contains("Channel.0.Name=Camera 1") && body.Contains("Channel.1.Name=Camera 2"));
        }

        [Fact]
        public void HttpsPort_AnswersWithTheDomainCertificate()
        {
            string served = null;
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create("https://127.0.0.1:" + m_Fixture.Sunapi.HttpsPort + VideoSource);
            req.ServerCertificateValidationCallback = (sender, cert, chain, errors) => { served = cert.GetCertHashString(); return true; };
            CredentialCache cache = new CredentialCache();
            cache.Add(new Uri("https://127.0.0.1:" + m_Fixture.Sunapi.HttpsPort + "/"), "Digest", new NetworkCredential("admin", "admin1234"));
            req.Credentials = cache;
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
            using (StreamReader body = new StreamReader(res.GetResponseStream()))
            {
                Assert.Equal(200, (int)res.StatusCode);
                Assert.Contains("Channel.0.Name=Camera 1", body.ReadToEnd());
            }
            // 025's own import of Cert.pfx with the component's secret (SunapiWebServer, Utility.InstallCertificate).
            string logs = string.Concat(Directory.GetFiles(Path.Combine(m_Fixture.Sunapi.Folder, "logs")).Select(File.ReadAllText));
            Assert.DoesNotContain("Failed to InstallCertificate", logs);
            // The port serves the System Manager's domain certificate, which the service saved.
            Assert.Equal(new X509Certificate2(Path.Combine(m_Fixture.Sunapi.Folder, "Cert.pfx"), m_Fixture.ComponentSecret).Thumbprint, served);
        }
    }
}
