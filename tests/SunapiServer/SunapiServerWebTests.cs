/*
 * Runs xUnit facts against one running service that SunapiServerFixture starts once for the whole
 * class, so every fact shares its state and a fact that changes settings has to leave them usable
 * for the rest. Most requests go through Admin, which prefixes the CGI root and signs in through
 * the fixture's Get. The event monitor and the Digest facts build their own HttpWebRequest because
 * they need the open response stream or the raw challenge. DigestGet computes a qop=auth answer by
 * hand, with Param reading quoted values from the challenge and Md5 giving lowercase hex hashes.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Xunit;

namespace SSM.Tests.SunapiServer
{
    /// <summary>
    /// One test per route group of 025 SunapiServerWeb, through the running service (mono-service,
    /// SunapiServerService.OnStart) signed in to the System Manager stand-in, which checks each
    /// Digest answer (users admin/admin1234, operator/oper1234).
    /// </summary>
    public class SunapiServerWebTests : IClassFixture<SunapiServerFixture>
    {
        /// <summary>
        /// Every route sits under this root; Admin and the hand-built requests all prepend it.
        /// </summary>
        private const string Cgi = "/alredor-cgi/";
        private readonly SunapiServerFixture m_Server;

        /// <summary>
        /// xUnit hands the same fixture instance to each fact of the class, and the facts run in no
        /// fixed order, so none may rely on another having run first.
        /// </summary>
        public SunapiServerWebTests(SunapiServerFixture server)
        {
            m_Server = server;
        }

        /// <summary>
        /// The fixture's Get turns an HTTP error response into a Reply instead of throwing, so
        /// callers can assert 400 or 404 statuses directly.
        /// </summary>
        private SunapiServerFixture.Reply Admin(string path)
        {
            return m_Server.Get(Cgi + path, "admin", "admin1234");
        }

        [Fact]
        public void SystemDeviceInfoAndDate()
        {
            var info = Admin("system.cgi?msubmenu=deviceinfo&action=view");
            Assert.Equal(200, info.Status);
            Assert.Contains("Model=SunapiServer\r\n", info.Body);
            Assert.Contains("CGIVersion=", info.Body);

            var date = Admin("system.cgi?msubmenu=date&action=view");
            Assert.Equal(200, date.Status);
            // Only the date part is compared, so a clock difference of seconds between the test
            // and the service does not matter.
            Assert.Contains("UTCTime=" + DateTime.UtcNow.ToString("yyyy-MM-dd"), date.Body);
            Assert.Contains("POSIXTimeZone=", date.Body);

            // An unknown submenu on system.cgi is an HTTP 400 status, unlike attributes.cgi, which
            // answers its errors as text.
            Assert.Equal(400, Admin("system.cgi?msubmenu=nosuchmenu&action=view").Status);
        }

        [Fact]
        public void AttributesTreeGroupCategoryChannelAttribute()
        {
            var tree = Admin("attributes.cgi");
            Assert.Equal(200, tree.Status);
            Assert.Contains("<capabilities>", tree.Body);
            Assert.Contains("<cgi name=\"eventstatus\">", tree.Body);
            Assert.Contains("<group name=\"Media\">", tree.Body);

            var group = Admin("attributes.cgi/attributes/System");
            Assert.StartsWith("text/xml", group.ContentType);
            Assert.Contains("<group name=\"System\">", group.Body);

            var category = Admin("attributes.cgi/attributes/System/Property");
            Assert.Contains("<attribute name=\"ModelName\" accesslevel=\"user\" type=\"string\" value=\"SunapiServer\" />", category.Body);
            // A category query returns that category's attributes without the enclosing group
            // element.
            Assert.DoesNotContain("<group", category.Body);

            // Camera 1 of the stand-in's data is assigned to the admin group.
            var channel = Admin("attributes.cgi/attributes/Media/Support/1");
            Assert.Contains("<channel number=\"1\">", channel.Body);

            var attribute = Admin("attributes.cgi/attributes/System/Property/SUNAPIVersion");
            Assert.Contains("name=\"SUNAPIVersion\"", attribute.Body);
            // An attribute query returns that single attribute and none of its siblings in the
            // category.
            Assert.DoesNotContain("ModelName", attribute.Body);

            // An unknown group is the route's own error (608, written as text).
            Assert.Contains("Error Code: 608", Admin("attributes.cgi/attributes/NoSuchGroup").Body);
        }

        [Fact]
        public void MediaSessionKeyProfilesSourcesAndStreamUri()
        {
            var key1 = Admin("media.cgi?msubmenu=sessionkey&action=view");
            var key2 = Admin("media.cgi?msubmenu=sessionkey&action=view");
            Assert.Matches("^SessionKey=\\d+", key1.Body);
            // Two requests in a row must give different keys; the pattern only checks that the
            // body starts with digits after the name.
            Assert.NotEqual(key1.Body, key2.Body);

            Assert.Equal(200, Admin("media.cgi?msubmenu=videoprofile&action=view").Status);
            Assert.Equal(200, Admin("media.cgi?msubmenu=videosource&action=view").Status);
            // Without Channel the stream URI is refused with the route's error 700.
            Assert.Contains("Error Code: 700", Admin("media.cgi?msubmenu=streamuri&action=view&MediaType=live").Body);
            // Channel 1 is Camera 2 (channelIndex 1) of the stand-in's data; the URI is its media
            // gateway's address (no WAN address given) and RTSP port (554), +1 for RTSP over HTTP.
            Assert.StartsWith("URI=rtsp://127.0.0.1:554/c0000000-0000-0000-0000-000000000002/",
                Admin("media.cgi?msubmenu=streamuri&action=view&Channel=1&MediaType=live").Body);
            // 555 is the gateway's RTSP port 554 plus one, the port used for RTSP over HTTP.
            Assert.StartsWith("URI=rtsp://127.0.0.1:555/",
                Admin("media.cgi?msubmenu=streamuri&action=view&Channel=1&MediaType=live&RtspOverHTTP=True").Body);
        }

        [Fact]
        public void SecurityAuthorityUsersAndGroups()
        {
            var authority = Admin("security.cgi?msubmenu=authority&action=view");
            Assert.Contains("LiveAccess=True", authority.Body);

            var groups = Admin("security.cgi?msubmenu=usergroups&action=view");
            Assert.Contains("UserGroupID=Administrators", groups.Body);
            Assert.Contains("UserGroupID=Operators", groups.Body);

            // Each user with its group (found by the login name).
            var users = Admin("security.cgi?msubmenu=users&action=view").Body;
            // Fields are separated by '/', with an empty field between the display name and True.
            Assert.Contains("=admin/Administrator//True/Administrators/Admin", users);
            Assert.Contains("=operator/Operator//True/Operators/User", users);

            // Only an administrator may change the rights: the operator is refused (609) before any change.
            var set = m_Server.Get(Cgi + "security.cgi?msubmenu=authority&action=set&LiveAccess=False", "operator", "oper1234");
            Assert.Contains("Error Code: 609", set.Body);
            Assert.Contains("LiveAccess=True", Admin("security.cgi?msubmenu=authority&action=view").Body);

            // The administrator's change goes to the System Manager and is answered at once (not
            // after the 60 s wait of an unrouted request). Every right stays granted: ADMIN is all
            // rights together, so clearing any one would end the admin's rights for the other tests.
            Assert.Equal(200, m_Server.Get(Cgi + "security.cgi?msubmenu=authority&action=set&LiveAccess=True&PTZAccess=True" +
                "&RemoteAlarmOutput=True&RecordStartAccess=True&SearchAccess=True&NetworkAccess=True&BackupAccess=True",
                "admin", "admin1234", 10000).Status);
            // Reading the rights back confirms the set reached the System Manager and the view
            // reflects it.
            Assert.Contains("BackupAccess=True", Admin("security.cgi?msubmenu=authority&action=view").Body);
        }

        [Fact]
        public void EventStatusCheckAndMonitorStream()
        {
            var check = Admin("eventstatus.cgi?msubmenu=eventstatus&action=check");
            Assert.Equal(200, check.Status);
            Assert.Contains("SystemEvent.", check.Body);

            // The monitor answer stays open; its first part arrives at once.
            var req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + m_Server.HttpPort + Cgi + "eventstatus.cgi?msubmenu=eventstatus&action=monitor");
            // The Digest credential is registered for the root prefix, so it covers every path on
            // the port.
            var cache = new CredentialCache();
            cache.Add(new Uri("http://127.0.0.1:" + m_Server.HttpPort + "/"), "Digest", new NetworkCredential("admin", "admin1234"));
            req.Credentials = cache;
            req.Timeout = 30000;
            // Timeout covers GetResponse only; ReadWriteTimeout bounds each stream.Read, so a
            // stream that never sends its first part fails after 30 s instead of hanging.
            req.ReadWriteTimeout = 30000;
            using (var res = (HttpWebResponse)req.GetResponse())
            {
                Assert.StartsWith("multipart/x-mixed-replace", res.ContentType);
                var stream = res.GetResponseStream();
                var buffer = new byte[4096];
                var text = new StringBuilder();
                // Each chunk is appended before the check, so a marker split across two reads is
                // still found.
                while (!text.ToString().Contains("SystemEvent."))
                {
                    int n = stream.Read(buffer, 0, buffer.Length);
                    // Read returns 0 only when the server has closed the stream.
                    Assert.True(n > 0, "stream closed before the first part");
                    text.Append(Encoding.UTF8.GetString(buffer, 0, n));
                }
                // The multipart boundary separating the parts of the stream.
                Assert.Contains("--NorreVo", text.ToString());
            }
        }

        [Fact]
        public void EventSourcesAlarmInput()
        {
            var view = Admin("eventsources.cgi?msubmenu=alarminput&action=view");
            // Alarm input 1 is the stand-in's sensor (channelIndex 1, capability 0 = enabled); 2 has none.
            Assert.Contains("AlarmInput.1.Enable=True", view.Body);
            Assert.Contains("AlarmInput.2.Enable=False", view.Body);
            // The control action is not served on this submenu and is refused with error 608 as
            // text.
            Assert.Contains("Error Code: 608", Admin("eventsources.cgi?msubmenu=alarminput&action=control").Body);
        }

        [Fact]
        public void IoAlarmOutputView()
        {
            var view = Admin("io.cgi?msubmenu=alarmoutput&action=view");
            Assert.Equal(200, view.Status);
            // Alarm output 1 is the stand-in's relay; 2 is not assigned and keeps no type.
            Assert.Contains("AlarmOutput.1.Type=Alarmout", view.Body);
            // The empty type is followed directly by CRLF, so the line exists but has no value.
            Assert.Contains("AlarmOutput.2.Type=\r\n", view.Body);
        }

        [Fact]
        public void ImageViewModesAndFisheyeLens()
        {
            Assert.Equal(200, Admin("image.cgi?msubmenu=viewmodes&action=view&Channel=1").Status);
            Assert.Equal(200, Admin("image.cgi?msubmenu=fisheyelens&action=view&Channel=1").Status);
        }

        [Fact]
        public void NetworkInterfaceAndRtsp()
        {
            var nic = Admin("network.cgi?msubmenu=interface&action=view");
            // The service runs on the test machine, so it reports the same host name.
            Assert.Contains("HostName=" + Dns.GetHostName(), nic.Body);
            Assert.Contains("MACAddress=", nic.Body);
            // The RTSP port of the media gateway in the stand-in's data.
            Assert.Contains("Port=554", Admin("network.cgi?msubmenu=rtsp&action=view").Body);
        }

        [Fact]
        public void AppConfigP2PView()
        {
            var view = Admin("appconfig.cgi?msubmenu=p2p&action=view");
            // The first line is P2PEnable followed by y or n.
            Assert.Matches("^P2PEnable=[yn]", view.Body);
            Assert.Equal(400, Admin("appconfig.cgi?msubmenu=nosuchmenu&action=view").Status);
        }

        [Fact]
        public void AppConfigP2PControlWithoutChangeIsAnsweredOk()
        {
            // The setting as it stands (a change would restart the service).
            string enable = Admin("appconfig.cgi?msubmenu=p2p&action=view").Body.StartsWith("P2PEnable=y") ? "y" : "n";
            Assert.Equal(200, Admin("appconfig.cgi?msubmenu=p2p&action=control&enable=" + enable).Status);
        }

        [Fact]
        public void DigestAnswerIsCheckedAndUnknownPathIsNotFound()
        {
            const string path = Cgi + "system.cgi?msubmenu=deviceinfo&action=view";
            // No credentials are set, so the service must answer 401 with its challenge.
            var req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + m_Server.HttpPort + path);
            string challenge;
            try
            {
                req.GetResponse().Close();
                // A plain Exception is not caught by the WebException filter below, so an answer
                // without a challenge fails the fact.
                throw new Exception("no challenge");
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse r)
            {
                Assert.Equal(401, (int)r.StatusCode);
                challenge = r.Headers["WWW-Authenticate"];
                r.Close();
            }
            // The realm is fixed; DigestGet reads nonce and opaque from this same header.
            Assert.StartsWith("Digest realm=\"SunapiServer\"", challenge);

            // A base64 cnonce ends in '=' padding (as curl sends it): it must reach the check intact.
            Assert.Equal(200, DigestGet(path, challenge, "admin", "admin1234", "MTIzNDU2Nzg5MA=="));
            // The same challenge and cnonce with a wrong password give a different response hash,
            // which must be refused.
            Assert.Equal(401, DigestGet(path, challenge, "admin", "wrong", "MTIzNDU2Nzg5MA=="));
            // The wrong password through HttpWebRequest's own Digest handling must also be
            // refused.
            Assert.Equal(401, m_Server.Get(path, "admin", "wrong").Status);
            // An unknown CGI gives 404 even with valid credentials.
            Assert.Equal(404, Admin("nosuch.cgi").Status);
        }

        /// <summary>
        /// Builds a qop=auth Digest answer: HA1 = MD5(user:realm:password), HA2 = MD5(GET:uri),
        /// response = MD5(HA1:nonce:00000001:cnonce:auth:HA2); the uri is the path and query
        /// exactly as sent. Returns the status code, catching 401 and other error responses.
        /// </summary>
        private int DigestGet(string uri, string challenge, string user, string password, string cnonce)
        {
            string realm = Param(challenge, "realm"), nonce = Param(challenge, "nonce"), opaque = Param(challenge, "opaque");
            string ha1 = Md5(user + ":" + realm + ":" + password), ha2 = Md5("GET:" + uri);
            string response = Md5(ha1 + ":" + nonce + ":00000001:" + cnonce + ":auth:" + ha2);
            var req = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + m_Server.HttpPort + uri);
            // The Authorization header is set directly with no Credentials, so it goes out on the
            // first request without waiting for a new challenge.
            req.Headers["Authorization"] = "Digest username=\"" + user + "\", realm=\"" + realm + "\", nonce=\"" + nonce +
                "\", uri=\"" + uri + "\", algorithm=MD5, response=\"" + response + "\", opaque=\"" + opaque +
                "\", qop=auth, nc=00000001, cnonce=\"" + cnonce + "\"";
            try
            {
                using (var res = (HttpWebResponse)req.GetResponse()) return (int)res.StatusCode;
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse r)
            {
                using (r) return (int)r.StatusCode;
            }
        }

        private static string Param(string header, string name)
        {
            // Returns the text between the opening quote after name=" and the next quote; with
            // name "nonce" in nonce="abc", the index lands just past the quote and the result is
            // abc. The first occurrence wins.
            int i = header.IndexOf(name + "=\"", StringComparison.Ordinal) + name.Length + 2;
            return header.Substring(i, header.IndexOf('"', i) - i);
        }

        private static string Md5(string text)
        {
            // Hashes the UTF-8 bytes; BitConverter gives dash-separated uppercase pairs, so dashes
            // are removed and the result lowercased to the 32-character hex form Digest compares.
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }
    }
}
