/*
 * Starts SystemManager.exe through StandIn on three free loopback ports (http, https, broker).
 * ClientDomain then runs ClientRunner in a separate AppDomain. ClientRunner writes the registry
 * and config.ini settings, starts ClientManager and logs in. Tests call ClientRunner across the
 * domain boundary to read DataCenter or to call the data service. Broker messages are posted over
 * HTTP to the StandIn's /stub/mq path and arrive asynchronously, so tests poll with 100 ms sleeps.
 * The main class shares one logged-in client through its fixture. The login-retry and redirect
 * tests start their own server and client. The server is usually started before the client, and
 * the client is always disposed before the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Services.DataService;
using SSMClient;
using Xunit;
using MediaObj = mediaserver.weldelor.objects.MEDIA;
using RequestObj = mediaserver.weldelor.objects.RequestObj;

namespace SSM.Tests.DataServiceTests
{
    /// <summary>
    /// ClientManager (011) creates and joins the system, data and media services and logs in, as
    /// SunapiServerService.OnStart does; the data service talks to the System Manager stand-in
    /// (stubs/SystemManager) started on free ports.
    /// </summary>
    [Collection("CoreProcessState")]
    public class DataServiceClientTests : IClassFixture<DataServiceClientTests.LoggedInClient>
    {
        /// <summary>
        /// The site and recorder that the broker messages below refer to. SiteOrdering needs Site2
        /// to be a Site in DataCenter, or it returns null.
        /// </summary>
        private const string Site2 = "e0000000-0000-0000-0000-000000000002";
        private const string Recorder1 = "b0000000-0000-0000-0000-000000000001";
        private readonly LoggedInClient fixture;

        public DataServiceClientTests(LoggedInClient fixture) { this.fixture = fixture; }

        [Fact]
        public void Login_FillsDataCenterWithDomainUsersSitesAndCameras()
        {
            ClientRunner client = fixture.Domain.Client;
            // LoginResult is the RES_CODE name recorded from the LOG_IN response.
            Assert.Equal("SUCCESS", client.LoginResult());
            string[] units = client.Units();
            // Units and Configs give "TypeName:Name" strings, so each assertion checks the kind of
            // object as well as its name.
            Assert.Contains("Domain:Local Domain", units);
            Assert.Contains("Site:Headquarters", units);
            Assert.Contains("Site:Building 1", units);
            Assert.Contains("Recorder:NVR-1", units);
            Assert.Contains("MediaGateway:MediaGateway-1", units);
            Assert.Contains("Camera:Camera 1", units);
            Assert.Contains("Camera:Camera 2", units);
            string[] configs = client.Configs();
            Assert.Contains("UserGroup:Administrators", configs);
            Assert.Contains("User:admin", configs);
            Assert.Contains("User:operator", configs);
        }

        [Fact]
        public void UserDigest_WrongPasswordIsRefusedAsWrongLoginInfo()
        {
            Assert.Equal(RES_CODE.SUCCESS, fixture.Domain.Client.Authenticate("admin", "admin1234"));
            // Only the password differs. HA1, and with it the digest response, no longer matches.
            Assert.Equal(RES_CODE.ERR_LOGIN_WRONG_INFO, fixture.Domain.Client.Authenticate("admin", "admin9999"));
        }

        [Fact]
        public void BrokerOrderingMessage_ReordersTheSiteInDataCenter()
        {
            // The OrderingMsg is posted to the http port as a broadcast on MGMT_TOPIC. The data
            // service receives it through the broker, not from this call.
            string body = "{\"mesgType\":\"OrderingMsg\",\"message\":[{\"site_id\":\"" + Site2 + "\",\"component_id\":\"" + Recorder1 + "\",\"ordering_num\":3}]}";
            using (WebClient web = new WebClient())
                web.UploadString("http://127.0.0.1:" + fixture.Ports[0] + "/stub/mq/MGMT_TOPIC?MESG_TYPE=BROADCAST", body);

            string[] ordering = null;
            // Polls up to 100 × 100 ms, about 10 s, until the site exists and has at least one
            // ordering entry.
            for (int i = 0; i < 100 && (ordering == null || ordering.Length == 0); i++)
            {
                Thread.Sleep(100);
                ordering = fixture.Domain.Client.SiteOrdering(new Guid(Site2));
            }
            Assert.Equal(new[] { Recorder1 + ":3" }, ordering);
        }

        [Fact]
        public void HeartBeat_FailsWhileTheServerIsDown()
        {
            // Ports[1] is the running server's https port. A port that FreePorts has just released
            // has no listener, so the same call gives COMMUNICATION_NOT_OPEN.
            Assert.Equal((int)RES_CODE.NO_ERROR, fixture.Domain.Client.HeartBeat(fixture.Ports[1]));
            Assert.Equal((int)RES_CODE.COMMUNICATION_NOT_OPEN, fixture.Domain.Client.HeartBeat(StandIn.FreePorts(1)[0]));
        }

        [Fact]
        public void ChannelAssignDelete_RemovesTheChannelFromTheMessagesUserGroupOnly()
        {
            Guid administrators = new Guid("f0000000-0000-0000-0000-000000000001"), operators = new Guid("f0000000-0000-0000-0000-000000000002");
            Guid relay = new Guid("c0000000-0000-0000-0000-000000000021");
            ClientRunner client = fixture.Domain.Client;
            // crud takes the values 1 and then 4. The relay is first assigned to the operators
            // group and then deleted from it. Each pass waits up to 10 s for its effect before the
            // next message.
            for (int crud = 1; crud <= 4; crud += 3)
            {
                string body = "{\"mesgType\":\"DBUpdateChannelAssign\",\"message\":{\"crudOperation\":" + crud + ",\"assignMessageList\":[{\"channelGuid\":\"" + relay
                    + "\",\"parentGuid\":\"" + Recorder1 + "\",\"siteGuid\":\"e0000000-0000-0000-0000-000000000001\",\"userGroupGuid\":\"" + operators + "\"}]}}";
                using (WebClient web = new WebClient())
                    web.UploadString("http://127.0.0.1:" + fixture.Ports[0] + "/stub/mq/MGMT_TOPIC?MESG_TYPE=BROADCAST", body);
                // Assigned: the node reaches the group's table; removed: the unit leaves DataCenter after the table update.
                for (int i = 0; i < 100 && (crud == 1 ? !client.SiteTableHas(operators, relay) : client.HasUnit(relay)); i++)
                    Thread.Sleep(100);
            }
            // After the delete, the relay is gone from DataCenter and from the operators' table.
            // The administrators' table, which the message did not name, still holds it.
            Assert.False(client.HasUnit(relay));
            Assert.False(client.SiteTableHas(operators, relay));
            Assert.True(client.SiteTableHas(administrators, relay));
        }

        /// <summary>
        /// Redirect to another media gateway that answers the session heartbeat and runs the broker
        /// (the stand-in, named "localhost" so that it is not this service's address) reports success.
        /// </summary>
        [Fact]
        public void Redirect_ToAnAnsweringGateway_ReportsSuccess()
        {
            // A separate server and client on new ports, so the redirect does not touch the
            // fixture's logged-in client.
            int[] ports = StandIn.FreePorts(3);
            using (new StandIn(ports))
            using (ClientDomain domain = new ClientDomain(ports, true))
                Assert.True(domain.Client.Redirect("localhost", ports[1]));
        }

        /// <summary>Stand-in and client, logged in once for the tests of the class.</summary>
        public class LoggedInClient : IDisposable
        {
            /// <summary>
            /// Field initializers run before the constructor body, so Ports are ready when the
            /// server and client start.
            /// </summary>
            public readonly int[] Ports = StandIn.FreePorts(3);
            public readonly StandIn Server;
            public readonly ClientDomain Domain;

            public LoggedInClient()
            {
                Server = new StandIn(Ports);
                // The client starts after the server so that its login can succeed. Passing true
                // makes Start also wait for the cameras to load.
                Domain = new ClientDomain(Ports, true);
            }

            public void Dispose()
            {
                // The client stops while the server still answers. The server is disposed last.
                Domain.Dispose();
                Server.Dispose();
            }
        }
    }

    /// <summary>
    /// Uses no fixture. The server is started only after this test's first login has failed.
    /// </summary>
    public class DataServiceLoginRetryTests
    {
        /// <summary>
        /// With the System Manager down at login the data service reports the failure and retries
        /// every 5 s; once the server is up the retry logs in, and Release still returns.
        /// </summary>
        [Fact]
        public void LoginRetry_LogsInOnceTheServerIsUp_AndReleaseReturns()
        {
            // These ports have no listener, so the first login cannot connect.
            int[] ports = StandIn.FreePorts(3);
            using (ClientDomain domain = new ClientDomain(ports, false))
            {
                Assert.Equal("ERR_CONNECTION_LOST", domain.Client.LoginResult());
                using (new StandIn(ports))
                {
                    // Waits for the LOGIN_COMPLETE event that a later retry raises once the server
                    // is up.
                    Assert.True(domain.Client.WaitForEvent(EVENT_TYPE.LOGIN_COMPLETE, 20000));
                    // Stop and Release run while the server is still up, inside its using block.
                    Assert.True(domain.Client.StopWithin(20000));
                }
            }
        }
    }

    public class ObjectConverterUserTests
    {
        /// <summary>A user sent in the v3 shape keeps its login ID (encrypted, in userId) beside its user name.</summary>
        [Fact]
        public void ConvertV3_KeepsTheLoginIdBesideTheUserName()
        {
            // Name is the login ID and m_strUserName the display name. The two differ so the test
            // can tell which lands where.
            User user = new User(Guid.NewGuid(), Guid.NewGuid()) { Name = "operator", m_strUserName = "Operator", m_strPassword = "oper1234" };
            var model = ObjectConverter.convertV3(user);
            Assert.Equal("operator", StrongPW.DecryptUserID(model.userId));
            Assert.Equal("Operator", model.name);
        }

        [Fact]
        public void ConvertTilePatternData_KeepsTheTypeBothWays()
        {
            TilePatternData pattern = TilePatternData.MakeTilePatternData(2, 2);
            pattern.ConfigType = CONFIGURATION_TYPE.TILE_SPOT;
            // Converts a 2×2 pattern to the other form and back again. The TILE_SPOT type must
            // survive the round trip.
            Assert.Equal(CONFIGURATION_TYPE.TILE_SPOT, ObjectConverter.ConvertTilePatternData(ObjectConverter.ConvertTilePatternData(pattern)).ConfigType);
        }
    }

    /// <summary>The System Manager stand-in (stubs/SystemManager) as a process on the given ports: http, https, broker.</summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process process;

        public StandIn(int[] ports)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // SystemManager.exe and its SystemManager.json data are taken from the test's base
            // directory. The three ports are passed in http, https, broker order.
            ProcessStartInfo psi = new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --ssl-port {2} --mq-port {3} --data \"{4}\"",
                Path.Combine(bin, "SystemManager.exe"), ports[0], ports[1], ports[2], Path.Combine(bin, "SystemManager.json")));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            process = Process.Start(psi);
            string line;
            // Reads lines until the ready line appears. If the process ends first, ReadLine gives
            // null and the NotNull assertion fails.
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("System Manager stand-in:")) { }
            Assert.NotNull(line);
            // Keeps draining stdout in the background, so the server does not stall on a full
            // output pipe.
            process.StandardOutput.ReadToEndAsync();
        }

        /// <summary>
        /// All listeners are bound to port 0 before any is stopped, so FreePorts(3) gives three
        /// distinct ports. They are free only as of the return.
        /// </summary>
        public static int[] FreePorts(int count)
        {
            List<TcpListener> listeners = Enumerable.Range(0, count).Select(i => new TcpListener(IPAddress.Loopback, 0)).ToList();
            listeners.ForEach(l => l.Start());
            int[] ports = listeners.Select(l => ((IPEndPoint)l.LocalEndpoint).Port).ToArray();
            listeners.ForEach(l => l.Stop());
            return ports;
        }

        public void Dispose()
        {
            // Kills the server if it still runs and waits up to 5 s. Exceptions are ignored so
            // that disposal always completes.
            try { if (!process.HasExited) process.Kill(); process.WaitForExit(5000); } catch (Exception) { }
        }
    }

    /// <summary>
    /// The client in its own AppDomain, so that its DataCenter and its registry are private (Mono
    /// reads MONO_REGISTRY_PATH once per domain, on the first registry use).
    /// </summary>
    public sealed class ClientDomain : IDisposable
    {
        /// <summary>
        /// Per-instance directory that holds the client's registry store and serves as its install
        /// path, where config.ini is kept.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dataservice-test-" + Guid.NewGuid().ToString("N"));
        private readonly AppDomain domain;
        public readonly ClientRunner Client;

        public ClientDomain(int[] ports, bool waitForObjects)
        {
            Directory.CreateDirectory(dir);
            // MONO_REGISTRY_PATH is process-wide. The new domain reads it on its first registry
            // use, which happens inside Client.Start, so Start must run before the finally
            // restores the old value.
            string oldRegistry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
            try
            {
                // The same ApplicationBase lets the new domain load the test and service
                // assemblies from the test's bin folder.
                domain = AppDomain.CreateDomain("DataServiceClient", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                // ClientRunner is a MarshalByRefObject, so this returns a proxy. Every call
                // through Client runs in the new domain.
                Client = (ClientRunner)domain.CreateInstanceAndUnwrap(typeof(ClientRunner).Assembly.FullName, typeof(ClientRunner).FullName);
                Client.Start(ports[0], ports[1], ports[2], dir, waitForObjects);
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", oldRegistry);
            }
        }

        public void Dispose()
        {
            // Stop, unload and delete each sit in their own try, so one failure does not skip the
            // others. Stopping comes before the unload.
            try { Client?.StopWithin(20000); } catch (Exception) { }
            try { AppDomain.Unload(domain); } catch (Exception) { }
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }
    }

    /// <summary>Runs ClientManager inside the test's AppDomain and reports what reached it.</summary>
    public class ClientRunner : MarshalByRefObject, IClientManager
    {
        private ClientManager clientManager;
        /// <summary>
        /// Null until OnResponse receives the LOG_IN response.
        /// </summary>
        private RES_CODE? loginResult;
        /// <summary>
        /// Filled by OnEvent on service threads. It is read under the same lock by WaitForEvent.
        /// </summary>
        private readonly List<EVENT_TYPE> events = new List<EVENT_TYPE>();
        /// <summary>
        /// Set by the first StopWithin, so ServiceStop and Release run at most once.
        /// </summary>
        private bool stopped;

        public void Start(int httpPort, int sslPort, int mqPort, string installDir, bool waitForObjects)
        {
            // The settings DataService reads: SM ports from the Mgmt registry key (without
            // Wow6432Node when PROCESSOR_ARCHITECTURE is x64/amd64), SMAddress and MQPort from
            // config.ini of the install path.
            string arch = (Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") ?? "").ToLower();
            // On an x64 or amd64 PROCESSOR_ARCHITECTURE the Mgmt key is written without
            // Wow6432Node. Any other value, or none, uses SOFTWARE\Wow6432Node\.
            string software = (arch == "x64" || arch == "amd64") ? @"SOFTWARE\" : @"SOFTWARE\Wow6432Node\";
            using (RegistryKey mgmt = Registry.LocalMachine.CreateSubKey(software + @"Fensafen\Velnelor\TSM-2100\Mgmt"))
            {
                mgmt.SetValue("SMPort", httpPort);
                mgmt.SetValue("SMSSLPort", sslPort);
            }
            using (RegistryKey path = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Fensafen\Velnelor\TSM-2100\SSM Server"))
                path.SetValue("Path", installDir);
            // The model type is set before the SystemConfig writes and before ClientManager is
            // created.
            CommUtil.SetModelType(MODEL_TYPE.Client);
            SystemConfig.SetValue("SMAddress", "127.0.0.1");
            SystemConfig.SetValue("MQPort", mqPort);

            clientManager = new ClientManager();
            // Initialize(this) makes this runner ClientManager's callback target, so OnResponse
            // and OnEvent receive what the services report.
            clientManager.Initialize(this);
            clientManager.ServiceStart();
            clientManager.Login();

            // Waits up to 10 s for the LOG_IN response. A failed login also sets loginResult, so
            // the retry test gets its error code here.
            for (int i = 0; i < 100 && loginResult == null; i++)
                Thread.Sleep(100);
            DataCenter dataCenter = DataCenter.GetInstance();
            // With waitForObjects, waits up to 30 s until DataCenter holds at least two cameras.
            // The login test expects Camera 1 and Camera 2.
            for (int i = 0; waitForObjects && i < 300 && dataCenter.GetChannelList(CHANNEL_TYPE.CAMERA).Count < 2; i++)
                Thread.Sleep(100);
        }

        /// <summary>ServiceStop and Release as SunapiServerService.OnStop runs them; false if they do not return in time.</summary>
        public bool StopWithin(int milliseconds)
        {
            // A second call returns true without starting another stop. ClientDomain.Dispose calls
            // this again after the retry test has already stopped.
            if (stopped) return true;
            stopped = true;
            // The thread is a background thread, so a stop that never returns does not keep the
            // process alive. Join then gives false after the timeout.
            Thread thread = new Thread(() => { clientManager.ServiceStop(); clientManager.Release(); });
            thread.IsBackground = true;
            thread.Start();
            return thread.Join(milliseconds);
        }

        public string LoginResult() { return loginResult?.ToString(); }

        /// <summary>The data service's heartbeat to a System Manager HTTPS port on this machine.</summary>
        public int HeartBeat(int sslPort)
        {
            // Reads ClientManager's private dataService field, so the heartbeat is sent by the
            // very service instance that logged in.
            DataService dataService = (DataService)typeof(ClientManager).GetField("dataService", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(clientManager);
            return dataService.HeartBeat("127.0.0.1", (ushort)sslPort);
        }

        public bool WaitForEvent(EVENT_TYPE type, int milliseconds)
        {
            // Polls milliseconds/100 times, 100 ms apart. For 20000 that is 200 checks, about 20
            // s.
            for (int i = 0; i < milliseconds / 100; i++)
            {
                lock (events) if (events.Contains(type)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        public string[] Units()
        {
            DataCenter dataCenter = DataCenter.GetInstance();
            // Lists channels by type in this order. Each channel becomes "TypeName:Name", for
            // example "Camera:Camera 1".
            return new[] { CHANNEL_TYPE.MANAGEMENT_SERVER, CHANNEL_TYPE.SITE, CHANNEL_TYPE.MEDIA_GATEWAY, CHANNEL_TYPE.RECORDER_SERVER, CHANNEL_TYPE.CAMERA }
                .SelectMany(t => dataCenter.GetChannelList(t)).Select(u => u.GetType().Name + ":" + u.Name).ToArray();
        }

        public string[] Configs()
        {
            return DataCenter.GetInstance().GetAllConfigList().Select(c => c.GetType().Name + ":" + c.Name).ToArray();
        }

        /// <summary>The data service's redirect, with one more media gateway at the given address and HTTPS port.</summary>
        public bool Redirect(string address, int sslPort)
        {
            // Adds one more media gateway to DataCenter with the given address and HTTPS port. The
            // data service's private Redirect is then invoked with the arguments false and
            // Guid.Empty.
            MediaGateway gateway = new MediaGateway(Guid.NewGuid(), DEF_VALUE.DEFAULT_MGMT_UID);
            gateway.NetInfo.SetAddress(ADDRESS_TYPE.ADDRESS, address);
            gateway.ServerSslPort = sslPort;
            DataCenter.GetInstance().AddChannel(gateway);
            DataService dataService = (DataService)typeof(ClientManager).GetField("dataService", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(clientManager);
            return (bool)typeof(DataService).GetMethod("Redirect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dataService, new object[] { false, Guid.Empty });
        }

        public bool HasUnit(Guid uuid) { return DataCenter.GetInstance().GetChannel(uuid) != null; }

        public bool SiteTableHas(Guid userGroup, Guid channel)
        {
            SiteTable table = DataCenter.GetInstance().GetSiteTable(userGroup);
            // A group without a site table counts as not holding the channel.
            return table != null && table.GetNode(channel) != null;
        }

        public string[] SiteOrdering(Guid site)
        {
            Site unit = DataCenter.GetInstance().GetChannel(site) as Site;
            // Null when no Site has this id. Entries are formatted "device:order", for example
            // "b0000000-...-000000000001:3".
            return unit == null ? null : unit.m_lstOrdering.Select(o => o.m_nDeviceID + ":" + o.m_nOrderingNumber).ToArray();
        }

        /// <summary>Digest answer (MD5, qop auth) as a web client sends it, checked through the data service.</summary>
        public RES_CODE Authenticate(string user, string password)
        {
            DigestAuthenticationInfo info = new DigestAuthenticationInfo();
            info.userName = user;
            info.realm = "SunapiServer";
            info.nonce = "6e6f6e6365";
            info.uri = "/stw-cgi/system.cgi";
            info.method = "GET";
            info.algorithm = "MD5";
            info.qop = "auth";
            info.nc = "00000001";
            info.cNonce = "636e6f6e6365";
            info.opaque = "";
            // The MD5 digest with qop auth: HA1 = MD5(user:realm:password) and HA2 =
            // MD5(method:uri). The response is MD5(HA1:nonce:nc:cnonce:qop:HA2).
            info.response = Md5(Md5(user + ":" + info.realm + ":" + password) + ":" + info.nonce + ":" + info.nc + ":" + info.cNonce + ":" + info.qop + ":" + Md5(info.method + ":" + info.uri));
            // GetDeleUserAuthentication returns a delegate, which is invoked with the filled-in
            // info.
            return clientManager.GetDeleUserAuthentication()(info);
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }

        public int OnResponse(RequestObj ResObj)
        {
            // Only LOG_IN responses are kept, and a later one overwrites an earlier one. After a
            // retry, loginResult shows the latest login.
            if (ResObj.m_nCommand == REQ_TYPE.LOG_IN) loginResult = ResObj.m_nResCode;
            return 0;
        }

        public int OnEvent(EventObj EvtObj)
        {
            lock (events) events.Add(EvtObj.m_nCommand);
            return 0;
        }

        public int OnMedia(MediaObj MedObj) { return 0; }

        /// <summary>
        /// A null lease keeps the object alive without expiry, so the test domain's proxy stays
        /// usable for the whole class.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }
    }
}
