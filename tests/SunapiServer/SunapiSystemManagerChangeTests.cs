using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SSM.Tests.SunapiServer
{
    /// <summary>
    /// SunapiServerWeb (mono-service) on the System Manager stand-in, HTTPS_MODE 3 (http and https).
    /// The service binds its HTTPS port itself (025 SunapiWebServer: Cert.pfx into LocalMachine My,
    /// then netsh through the cmd.exe stand-in) before its web host starts.
    /// </summary>
    public sealed class SystemManagerChangeFixture : IDisposable
    {
        public readonly SunapiServerFixture Sunapi;

        public SystemManagerChangeFixture()
        {
            Sunapi = new SunapiServerFixture(null, 3);
        }

        /// <summary>The stand-in's data file as it started.</summary>
        public JObject Data
        {
            get { return JObject.Parse(File.ReadAllText(Path.Combine(Sunapi.Folder, "SystemManager.json"))); }
        }

        /// <summary>The oid of the SunapiServer component (type 17) in the stand-in's data.</summary>
        public string ComponentSecret
        {
            get { return (string)Data["servers"].First(s => (int)s["type"] == 17)["oid"]; }
        }

        /// <summary>Changes the stand-in's data through its /stub/data door, which tells the clients on the broker.</summary>
        public void ChangeData(string method, string path, JObject item = null)
        {
            using (WebClient web = new WebClient())
                web.UploadString("http://127.0.0.1:" + Sunapi.SmPort + "/stub/data/" + path, method, item == null ? "" : item.ToString(Formatting.None));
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
        private const string Gateway = "a0000000-0000-0000-0000-000000000002";
        private const string Headquarters = "e0000000-0000-0000-0000-000000000001";
        private const string Administrators = "f0000000-0000-0000-0000-000000000001";
        private const string Operators = "f0000000-0000-0000-0000-000000000002";
        private const string VideoSource = "/alredor-cgi/media.cgi?msubmenu=videosource&action=view";
        private readonly SystemManagerChangeFixture m_Fixture;

        public SunapiSystemManagerChangeTests(SystemManagerChangeFixture fixture)
        {
            m_Fixture = fixture;
        }

        private void WaitForVideoSource(string user, string password, Func<string, bool> condition)
        {
            SunapiServerFixture.WaitFor(() => condition(m_Fixture.Sunapi.Get(VideoSource, user, password).Body), 20);
        }

        /// <summary>Camera 1 of the stand-in's data as a third camera of the recorder.</summary>
        private JObject Camera(string name)
        {
            JObject camera = (JObject)m_Fixture.Data["channels"].First(c => (string)c["guid"] == Camera1);
            camera["guid"] = Camera3;
            camera["name"] = name;
            camera["channelIndex"] = 2;
            return camera;
        }

        private void AssignChannel(string channel, string site, string userGroup)
        {
            m_Fixture.ChangeData("POST", "permissions", new JObject { ["userGroupGuid"] = userGroup, ["channelGuid"] = channel, ["channelType"] = 8, ["componentGuid"] = Recorder1, ["siteGuid"] = site, ["serverGuid"] = Gateway });
        }

        [Fact]
        public void CameraAddedRenamedAndDeleted_VideoSourceFollows()
        {
            m_Fixture.ChangeData("POST", "channels", Camera("Camera 3"));
            AssignChannel(Camera3, Headquarters, Administrators);
            WaitForVideoSource("admin", "admin1234", body => body.Contains("Channel.2.Name=Camera 3"));

            m_Fixture.ChangeData("POST", "channels", Camera("Lobby"));
            WaitForVideoSource("admin", "admin1234", body => body.Contains("Channel.2.Name=Lobby"));

            m_Fixture.ChangeData("DELETE", "channels/" + Camera3);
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
