/*
 * Drives MediaService against a fake media gateway: a TCP listener on a loopback port that parses
 * each packet header, reads its body, decodes the JSON part and queues every packet for the test
 * to take in order. A Rig builds a DataCenter holding the domain, the user, the gateway and one
 * camera, then starts the service and asks it to add the gateway. The listener answers logins with
 * a digest challenge and then success, or with ERR_UNAUTHORIZED, keeping the nonce between calls.
 * The tests read the login packets first and only then check the request under test. Partial files
 * share the Rig, so other test files use the same login sequence.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Network;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using Xunit;
using MediaServiceMan = Services.MediaService.MediaService;

namespace SSM.Tests.MediaService
{
    /// <summary>
    /// MediaService (013) reaching a media gateway over the Cs protocol. The gateway end is a
    /// listener on 127.0.0.1 that reads and answers packets the way 010 CsServerMan/ControlSession
    /// does (header and JSON from the shared core-library structs, digest check by the core
    /// library's DigestAuthentication, as 010 Req_LogIn calls it).
    /// </summary>
    [Collection("CoreProcessState")]
    public partial class MediaServiceCsSessionTests
    {
        /// <summary>
        /// The Gateway constructor registers this user with the Rig's Password, whatever password
        /// the client is given.
        /// </summary>
        const string UserName = "operator";
        const string Password = "oper1234";
        /// <summary>
        /// It must equal the version in ConsoleData's site, or the listener answers a correct login
        /// with ERR_AUTHORITY.
        /// </summary>
        const string DomainVersion = "2.20.0";

        [Fact]
        public void LoginWithRightPasswordAsksGatewayForItsRecorders()
        {
            using (var rig = new Rig(Password))
            {
                // The first login has no response yet; the listener answers it with the challenge.
                CsPacket first = rig.Gateway.Next();
                Assert.Equal((ushort)REQ_TYPE.REQ_LOG_IN_APP, first.Header.nCommand);
                Assert.Equal(CS_PACKET_TYPE.TYPE_JSON, first.Header.nBodyType);
                Assert.Equal("", ((LoginDigest)first.Data[0]).Response ?? "");       // no answer before the challenge

                CsPacket second = rig.Gateway.Next();
                Assert.Equal((ushort)REQ_TYPE.REQ_LOG_IN_APP, second.Header.nCommand);
                // Every reply header carries SessionID, including the challenge, and the client
                // sends it back from its second login on.
                Assert.Equal(Gateway.SessionID, second.Header.nSessID);
                Assert.Equal(RES_CODE.SUCCESS, rig.Gateway.LastResult);

                // After a successful login the service asks for the gateway's recorders, with the
                // gateway's uuid as the object.
                CsPacket get = rig.Gateway.Next();
                Assert.Equal((ushort)REQ_TYPE.GET_OBJECT, get.Header.nCommand);
                Assert.Equal((ushort)SUB_REQ_TYPE.RECORDER, get.Header.nSubCommand);
                Assert.Equal(rig.Mg.Uuid, get.Data[0].Uuid);
                Assert.Equal(ENTITY_STATUS.ON, rig.Mg.Status & ENTITY_STATUS.ON);
            }
        }

        [Fact]
        public void LoginWithWrongPasswordClosesAndReportsGatewayOffline()
        {
            using (var rig = new Rig("wrong-password"))
            {
                // Each login is answered ERR_UNAUTHORIZED with a new nonce, until the client
                // closes the socket and Next returns null.
                int logins = 0;
                CsPacket packet;
                while ((packet = rig.Gateway.Next()) != null)
                {
                    Assert.Equal((ushort)REQ_TYPE.REQ_LOG_IN_APP, packet.Header.nCommand);
                    Assert.Equal(RES_CODE.ERR_UNAUTHORIZED, rig.Gateway.LastResult);
                    logins++;
                }
                Assert.InRange(logins, 2, 6);               // challenge, then retries until nc > 2

                // The offline report can come after other events; WaitEvent drops events that
                // don't match.
                EventObj evt = rig.Input.WaitEvent(e => e.m_nCommand == EVENT_TYPE.NET_EVT_DEVCHG);
                Assert.NotNull(evt);
                Assert.Equal(SUB_EVENT_TYPE.NET_EVT_OFFLINE, evt.m_nSubCommand);
                Assert.Equal(rig.Mg.Uuid, evt.m_Uuid);
                Assert.NotEqual(ENTITY_STATUS.ON, rig.Mg.Status & ENTITY_STATUS.ON);
            }
        }

        [Fact]
        public void PtzRequestReachesGatewayAsPtzMove()
        {
            using (var rig = new Rig(Password))
            {
                // The two logins are skipped, so the next packet read after the request is the one
                // the request caused.
                rig.Gateway.Next();
                rig.Gateway.Next();
                Assert.Equal((ushort)REQ_TYPE.GET_OBJECT, rig.Gateway.Next().Header.nCommand);

                // As 007 sends it (SystemService.MappingAndControl.cs Req_PtzControl -> RequestEx(MEDIAGW)).
                PtzCtrl ptz = new PtzCtrl();
                ptz.Uuid = rig.Camera.Uuid;
                ptz.ParentUuid = rig.Mg.Uuid;
                ptz.m_nCommand = PTZ_COMMAND.PTZ_COMMAND_PTZ;
                ptz.m_nAction = PTZ_ACTION.PTZ_ACTION_LEFT;
                ptz.m_nSpeed = 5;
                RequestObj req = new RequestObj(REQ_TYPE.DEV_PTZ);
                // The sequence number is checked to arrive unchanged in the packet header.
                req.m_nSeqID = 77;
                req.m_lstData.Add(ptz);
                req.PushRequestor(MAN_TYPE.MAN_SYSTEM_SERVICE);
                rig.Input.Request(ref req);

                CsPacket packet = rig.Gateway.Next();
                Assert.NotNull(packet);
                Assert.Equal((ushort)REQ_TYPE.REQ_PTZ_MOVE, packet.Header.nCommand);
                Assert.Equal(CS_PACKET_TYPE.TYPE_JSON, packet.Header.nBodyType);
                Assert.Equal(77u, packet.Header.nSeqID);
                Assert.Equal(Gateway.SessionID, packet.Header.nSessID);
                // The body decodes back to a PtzCtrl, which shows that the JSON keeps the object's
                // type.
                PtzCtrl sent = Assert.IsType<PtzCtrl>(packet.Data[0]);
                Assert.Equal(rig.Camera.Uuid, sent.Uuid);
                Assert.Equal(PTZ_ACTION.PTZ_ACTION_LEFT, sent.m_nAction);
                Assert.Equal(5, sent.m_nSpeed);
            }
        }

        /// <summary>
        /// What a console has from the System Manager: the domain's site, the logged-in user and the
        /// gateway at its Cs port on 127.0.0.1.
        /// </summary>
        internal static DataCenter ConsoleData(Guid domain, string domainVersion, string userName, string password, MediaGateway mg, int port)
        {
            // Every call makes new system and user uuids, so rigs don't share entities.
            Guid system = Guid.NewGuid(), userUuid = Guid.NewGuid();
            DataCenter dc = new DataCenter();
            dc.ModelType = MODEL_TYPE.Client;
            dc.AddConfig(new SystemInfo());
            FederationSiteInfo site = new FederationSiteInfo(system, Guid.Empty);
            site.m_MgmtUuid = domain;
            site.domainVersion = domainVersion;
            dc.AddConfig(site);
            User user = new User(userUuid, Guid.Empty);
            user.Name = userName;
            // The password is stored encrypted with m_bEncryption set; with the same StrongPW
            // encryption on both ends, only the Rig's Password gives a digest the listener
            // accepts.
            user.m_strPassword = StrongPW.EncryptPassword(password);
            user.m_bEncryption = true;
            dc.AddConfig(user);
            dc.UserUuid = userUuid;

            // The gateway's address is the listener's loopback port, which is where the service
            // connects.
            mg.SystemUuid = system;
            mg.NetInfo = new NetworkInfo();
            mg.NetInfo.SetAddress(ADDRESS_TYPE.PRIMARY, "127.0.0.1", (ushort)port);
            dc.AddChannel(mg);
            return dc;
        }

        /// <summary>DataCenter with one gateway (listener port), its domain and the logged-in user.</summary>
        class Rig : IDisposable
        {
            public readonly Gateway Gateway;
            public readonly SystemInput Input = new SystemInput();
            public readonly MediaGateway Mg;
            public readonly Camera Camera;
            readonly MediaServiceMan service;

            public Rig(string clientPassword)
            {
                Guid domain = Guid.NewGuid();
                // The listener must exist first: its port goes into ConsoleData, and its
                // constructor registers the user account checked at login.
                Gateway = new Gateway(domain, Password);

                Mg = new MediaGateway(Guid.NewGuid(), Guid.Empty);
                DataCenter dc = ConsoleData(domain, DomainVersion, UserName, clientPassword, Mg, Gateway.Port);
                Camera = new Camera(Guid.NewGuid(), Mg.Uuid);
                dc.AddChannel(Camera);

                // The first login packet the tests read follows this start and the ADD_OBJECT
                // request that follows it.
                service = new MediaServiceMan(dc);
                service.AcceptInput(Input);
                service.ServiceStart();

                RequestObj add = new RequestObj(REQ_TYPE.ADD_OBJECT, SUB_REQ_TYPE.MEDIA_SERVER);
                add.m_lstData.Add(Mg);
                Input.Request(ref add);
            }

            public void Dispose()
            {
                // Logout runs before Release; closing the listener last lets Next return null once
                // the client has closed.
                RequestObj logout = new RequestObj(REQ_TYPE.LOGOUT);
                Input.Request(ref logout);
                service.Release();
                Gateway.Dispose();
            }
        }

        /// <summary>The system service's end of the link (as 007's ISystemInput): collects what MediaService reports.</summary>
        class SystemInput : IManInput
        {
            /// <summary>
            /// Filled from the service's thread and emptied by WaitEvent on the test thread.
            /// </summary>
            readonly BlockingCollection<EventObj> events = new BlockingCollection<EventObj>();

            public SystemInput()
            {
                // These mark the input as the system service's end of the link.
                m_nManType = MAN_TYPE.MAN_SYSTEM_SERVICE;
                m_nDestManType = MAN_TYPE.MAN_DATABASE;
            }

            /// <summary>
            /// Responses are not needed by these tests and are dropped.
            /// </summary>
            public override int OnResponse(RequestObj ResObj) { return 0; }

            public override int OnEvent(EventObj EvtObj)
            {
                events.Add(EvtObj);
                return 0;
            }

            public EventObj WaitEvent(Func<EventObj, bool> match)
            {
                EventObj evt;
                // Each wait lasts up to 10000 ms; a quiet spell of that length ends the search
                // with null.
                while (events.TryTake(out evt, 10000))
                {
                    if (match(evt)) return evt;
                }
                return null;
            }
        }

        class CsPacket
        {
            public CS_HEADER_PACKET Header;
            /// <summary>
            /// Data holds only the decoded JSON part; any extended body is read but kept only as
            /// its size in Header.
            /// </summary>
            public List<BaseObject> Data;
        }

        /// <summary>
        /// The gateway end: one control connection, packets read as 010 ControlSession reads them;
        /// a login is answered as 010 CsServerMan.Req_LogIn answers it.
        /// </summary>
        class Gateway : IDisposable
        {
            public const uint SessionID = 4242;
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            readonly BlockingCollection<CsPacket> packets = new BlockingCollection<CsPacket>();
            readonly Guid domain;
            readonly Thread thread;
            Socket client;
            /// <summary>
            /// The nonce starts empty and holds the last challenge sent, so each login is checked
            /// against the nonce of the challenge before it.
            /// </summary>
            string nonce = "";
            /// <summary>
            /// Written by the serving thread before the matching packet is queued, so after Next
            /// returns a login packet this holds its answer.
            /// </summary>
            public RES_CODE LastResult;

            public Gateway(Guid domain, string password)
            {
                this.domain = domain;
                var account = new UserAccountInfo.UserAccount();
                account.Id = UserName;
                account.Password = StrongPW.EncryptPassword(password);
                account.UserType = USER_TYPE.SSM;
                // The account uses the Rig's Password, while the client may be given another
                // password, which is how the wrong-password test fails authentication.
                UserInfo.UpdateUserAccount(new Dictionary<string, UserAccountInfo.UserAccount> { { UserName, account } });
                listener.Start();
                // A background thread doesn't keep the test process alive if a connection never
                // closes.
                thread = new Thread(Serve) { IsBackground = true };
                thread.Start();
            }

            public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

            /// <summary>The next packet from the client, or null when it closed the connection (or 10 s passed).</summary>
            public CsPacket Next()
            {
                CsPacket packet;
                // After CompleteAdding and once the queue is empty, TryTake returns false at once,
                // so a closed connection gives null without the 10 s wait.
                return packets.TryTake(out packet, 10000) ? packet : null;
            }

            void Serve()
            {
                try
                {
                    // Only one connection is accepted; a second connect from the client is never
                    // served.
                    client = listener.AcceptSocket();
                    NetworkStream stream = new NetworkStream(client);
                    int headerSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
                    while (true)
                    {
                        byte[] head = ReadExactly(stream, headerSize);
                        // A null read means the client closed, and this ends the loop and
                        // completes the queue.
                        if (head == null) break;
                        CS_HEADER_PACKET header = CS_HEADER_PACKET.Read_BytesToHeader(head);
                        // Body and extended body are read together; a talk packet of 0 JSON bytes
                        // plus 160 samples needs 160 bytes here.
                        byte[] body = ReadExactly(stream, header.nBodySize + header.nExtBodySize);
                        if (body == null) break;
                        // Only the first nBodySize bytes are JSON; the extended bytes are not
                        // decoded.
                        string json = Encoding.UTF8.GetString(body, 0, header.nBodySize);
                        RequestObj req = new RequestObj((REQ_TYPE)header.nCommand, (SUB_REQ_TYPE)header.nSubCommand);
                        req.m_nSeqID = header.nSeqID;
                        // Setting the session ID on every request makes every reply header carry
                        // it.
                        req.m_nSessID = SessionID;
                        req.m_lstData.AddRange(JsonConvert.DeserializeObject<List<BaseObject>>(json, new JsonObjectConverter()));
                        if (req.m_nCommand == REQ_TYPE.REQ_LOG_IN_APP)
                        {
                            // LogIn changes the LoginDigest in place, so the reply sends the same
                            // object back with the challenge or session filled in.
                            LogIn(req);
                            byte[] reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(req.m_lstData, Formatting.Indented,
                                new JsonSerializerSettings { ContractResolver = new JsonContractResolver(MessageType.Response) }));
                            CS_HEADER_PACKET replyHeader = new CS_HEADER_PACKET();
                            replyHeader.SetHeader(req.m_nSessID, CS_PACKET_TYPE.TYPE_JSON, req, reply.Length);
                            client.Send(CS_HEADER_PACKET.Binary_StructuresToBytes(replyHeader, reply));
                        }
                        // The packet is queued after the reply is sent, so a test that takes a
                        // login packet is already past its answer.
                        packets.Add(new CsPacket { Header = header, Data = req.m_lstData });
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("GATEWAY " + e);
                }
                // Completing the queue on every exit, error included, lets Next return null
                // instead of waiting.
                packets.CompleteAdding();
            }

            void LogIn(RequestObj req)
            {
                LoginDigest login = (LoginDigest)req.m_lstData[0];
                StrongPW pw = new StrongPW();
                // The user name arrives encrypted; an empty one is checked as "".
                string userId = string.IsNullOrEmpty(login.UserName) ? "" : pw.DecryptPW(pw.GetByte(login.UserName));
                USER_TYPE userType;
                string serverResponse;
                // The first login carries no response, so this check fails and a challenge goes
                // back.
                if (!DigestAuthentication.authenticateAuth("MediaServer", login.DomainUuid.ToString(), login.DomainVersion, login.Qop, userId,
                    DIGEST_ALGORITHM.MD5, nonce, login.Cnonce, login.Nc, login.Response, out userType, out serverResponse))
                {
                    req.m_nResCode = RES_CODE.ERR_UNAUTHORIZED;
                    login.Realm = "MediaServer";
                    login.Qop = "auth";
                    // A new nonce with each failure is stored for the next attempt, so every retry
                    // needs a fresh digest.
                    login.Nonce = nonce = DigestAuthentication.makeNonce(DIGEST_ALGORITHM.MD5, "");
                    login.Algorithm = DIGEST_ALGORITHM.MD5;
                }
                else if (login.SessionType == STREAM_TYPE.COMMAND_CHANNEL)
                {
                    // Success needs both the right domain uuid and DomainVersion; a correct digest
                    // with either one wrong gives ERR_AUTHORITY.
                    req.m_nResCode = (login.DomainUuid == domain && login.DomainVersion == DomainVersion) ? RES_CODE.SUCCESS : RES_CODE.ERR_AUTHORITY;
                    login.SessionID = SessionID;
                    login.UseSSL = false;
                }
                // This is set after either branch, so it also holds the code of a login that
                // neither branch answered.
                LastResult = req.m_nResCode;
            }

            /// <summary>
            /// Stream.Read may return fewer bytes than asked: with count 10, reads of 4 and then 6
            /// fill the buffer, while a 0 read at any point gives null.
            /// </summary>
            static byte[] ReadExactly(Stream stream, int count)
            {
                byte[] buffer = new byte[count];
                int read = 0;
                while (read < count)
                {
                    int n = stream.Read(buffer, read, count - read);
                    if (n <= 0) return null;
                    read += n;
                }
                return buffer;
            }

            public void Dispose()
            {
                // Stopping the listener and closing the socket end the blocked read in Serve,
                // which then completes the queue.
                listener.Stop();
                if (client != null) client.Close();
            }
        }
    }
}
