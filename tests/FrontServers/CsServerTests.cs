using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.DataStructure.Network;
using XNSHelper;
using Xunit;
using MediaServiceMan = Services.MediaService.MediaService;

namespace SSM.Tests.FrontServers
{
    /// <summary>
    /// The Cs protocol server (010 CsServerMan) of the gateway joined in-process with the hub and
    /// the System Manager client: a console's camera delete, recorder list and live view (through
    /// 013's own ControlSession), its heartbeat, the autoscan answer (needs the MacAddress setting), the domain
    /// check and the snapshot path.
    /// </summary>
    [Collection("FrontServers")]
    public class CsServerTests
    {
        private readonly FrontServersFixture g;

        public CsServerTests(FrontServersFixture fixture)
        {
            g = fixture;
        }

        [Fact]
        public void LoginOfAnotherDomainIsRefusedAndClosed()
        {
            using (CsTestClient c = new CsTestClient(g.CsPort))
            {
                // The refusal is sent and the connection closed at once, so the answer may be
                // cut off by the close; either way the session must not be granted.
                RES_CODE code = RES_CODE.ERR_AUTHORITY;
                try
                {
                    code = c.Login(Guid.NewGuid(), FrontServersFixture.DomainVersion, FrontServersFixture.User, FrontServersFixture.Password, STREAM_TYPE.CONTROL, 0);
                }
                catch (System.IO.EndOfStreamException)
                {
                }
                Assert.Equal(RES_CODE.ERR_AUTHORITY, code);
                Assert.True(c.IsClosedByServer());
            }
        }

        [Fact]
        public void CameraDeleteReachesTheSystemManagerAndIsAnswered()
        {
            using (CsConsole c = new CsConsole(g))
            {
                Assert.True(c.LoggedIn(), "console login");

                // A console deletes a camera on its control session: the hub deletes it with the
                // device side, then SmClientMan at the System Manager, and answers.
                RequestObj req = new RequestObj(REQ_TYPE.DELETE_OBJECT, SUB_REQ_TYPE.CAMERA_REGIST);
                req.m_nSeqID = 501;
                req.m_lstData.Add(c.Data.GetChannel(g.Camera2Uuid));
                req.PushRequestor(MAN_TYPE.SCR);
                c.SendOnControlSession(req);
                RequestObj answer = c.WaitResponse(REQ_TYPE.DELETE_OBJECT);
                Assert.NotNull(answer);
                Assert.Equal(RES_CODE.SUCCESS, answer.m_nResCode);
                lock (g.SystemManager.Data)
                    Assert.DoesNotContain(g.SystemManager.Data["channels"], ch => (string)ch["guid"] == g.Camera2Uuid.ToString());
                Assert.Null(Units.inst().GetChannel(g.Camera2Uuid));
            }
        }

        [Fact]
        public void LoggedInConsoleGetsTheGatewaysRecordersAndCameras()
        {
            using (CsConsole c = new CsConsole(g))
            {
                // 013 MediaService asks for the gateway and its recorders after its login and
                // tells the system service what came.
                EventObj list = c.WaitEvent(e => e.m_nCommand == EVENT_TYPE.CONFIGURATION_CHANGED_NOTIFICATION && e.m_nSubCommand == SUB_EVENT_TYPE.RECORDER);
                Assert.NotNull(list);
                Assert.Equal(g.GatewayUuid, Assert.IsType<MediaGateway>(list.m_lstData[0]).Uuid);
                Assert.Contains(list.m_lstData, u => u is Recorder && u.Uuid == g.RecorderUuid);
                Assert.Contains(list.m_lstData, u => u is Camera && u.Uuid == g.CameraUuid);
            }
        }

        [Fact]
        public void ConsolesLiveViewIsAnsweredAndItsFramesReachTheConsole()
        {
            // Camera 1's stand-in camera, connected as the hub connects it after its licence check.
            StandInCamera.Add("127.0.0.1", g.CameraPort, 1);
            RequestObj connect = new RequestObj(REQ_TYPE.CAMERA_CONNECT);
            connect.m_lstData.Add(Units.inst().GetChannel(g.CameraUuid));
            g.Hub.RequestEx(ref connect, MAN_TYPE.VIEW);
            for (int i = 0; i < 100 && g.Devices.Center.FindSession(g.CameraUuid)?.IsConnected() != true; i++)
                Thread.Sleep(100);

            using (CsConsole c = new CsConsole(g))
            {
                Assert.True(c.LoggedIn(), "console login");
                RequestObj open = new RequestObj(REQ_TYPE.MEDIA_OPEN);
                open.m_nSeqID = 502;
                open.PushRequestor(MAN_TYPE.SCR);
                open.m_lstData.Add(new RENSATO.SSM.Libraries.DataStructure.Control.MediaReq { Uuid = g.CameraUuid, ParentUuid = g.RecorderUuid, m_nStreamType = STREAM_TYPE.LIVE, m_nProfile = 1 });
                c.Request(ref open);
                RequestObj answer = c.WaitResponse(REQ_TYPE.MEDIA_OPEN);
                Assert.NotNull(answer);
                Assert.Equal(RES_CODE.SUCCESS, answer.m_nResCode);
                for (int i = 0; i < 100 && c.Frames < 10; i++)
                    Thread.Sleep(100);
                Assert.True(c.Frames >= 10, "frames at the console: " + c.Frames);
            }
        }

        [Fact]
        public void ManagementServerDisconnectClosesTheLoggedInConsoles()
        {
            using (CsTestClient c = new CsTestClient(g.CsPort))
            {
                Assert.Equal(RES_CODE.SUCCESS, c.Login(g.DomainUuid, FrontServersFixture.DomainVersion, FrontServersFixture.User, FrontServersFixture.Password, STREAM_TYPE.CONTROL, 0));

                // The event carries no data to send; the server ends its sessions instead, so the
                // read ends well before the client's 10 s read timeout.
                g.Cs.OnEvent(new EventObj(EVENT_TYPE.MANAGEMENT_SERVER_DISCONNECT));
                System.Diagnostics.Stopwatch wait = System.Diagnostics.Stopwatch.StartNew();
                Assert.ThrowsAny<System.IO.IOException>(() => { for (int i = 0; i < 50; i++) c.Read(); });
                Assert.True(wait.ElapsedMilliseconds < 8000, "the session stayed open");
            }
        }

        [Fact]
        public void LoggedInConsolesHeartbeatIsAnswered()
        {
            using (CsTestClient c = new CsTestClient(g.CsPort))
            {
                Assert.Equal(RES_CODE.SUCCESS, c.Login(g.DomainUuid, FrontServersFixture.DomainVersion, FrontServersFixture.User, FrontServersFixture.Password, STREAM_TYPE.CONTROL, 0));

                RequestObj beat = new RequestObj(REQ_TYPE.REQ_HEARTBEAT);
                beat.m_lstData.Add(new HeartBeat { Uuid = g.GatewayUuid, m_nHeartbeatType = 1 });
                uint seq = c.Send(beat);
                CsTestClient.Packet answer = c.ReadUntil((ushort)REQ_TYPE.REQ_HEARTBEAT);
                Assert.Equal(seq, answer.Header.nSeqID);
                Assert.Equal(RES_CODE.OK, (RES_CODE)answer.Header.nResCode);
            }
        }

        [Fact]
        public void SnapshotRequestIsForwardedAndTheSessionStays()
        {
            using (CsTestClient c = new CsTestClient(g.CsPort))
            {
                Assert.Equal(RES_CODE.SUCCESS, c.Login(g.DomainUuid, FrontServersFixture.DomainVersion, FrontServersFixture.User, FrontServersFixture.Password, STREAM_TYPE.CONTROL, 0));

                // Snapshot, password change and user login share the talk request's path for
                // extra data; only a talk request carries the MediaTalkCtrl that takes it.
                RequestObj req = new RequestObj(REQ_TYPE.REQ_SNAPSHOT);
                req.m_lstData.Add(new Snapshot { Uuid = g.CameraUuid });
                uint seq = c.Send(req);
                Assert.Equal(seq, c.ReadUntil((ushort)REQ_TYPE.REQ_SNAPSHOT).Header.nSeqID);
            }
        }

        [Fact]
        public void AutoscanBroadcastIsAnsweredWithTheGatewayAddressAndPort()
        {
            using (UdpClient answers = new UdpClient())
            using (UdpClient scan = new UdpClient())
            {
                answers.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                answers.Client.Bind(new IPEndPoint(IPAddress.Any, DEF_VALUE.AUTOSCAN_CLIENT_MG_PORT));
                answers.Client.ReceiveTimeout = 5000;

                CS_AUTOSCAN_PACKET ask = new CS_AUTOSCAN_PACKET();
                ask.m_nUnitType = (CHANNEL_TYPE)4097;
                int n = Marshal.SizeOf(typeof(CS_AUTOSCAN_PACKET));
                byte[] buf = new byte[n];
                IntPtr ptr = Marshal.AllocHGlobal(n);
                Marshal.StructureToPtr(ask, ptr, false);
                Marshal.Copy(ptr, buf, 0, n);
                Marshal.FreeHGlobal(ptr);
                // Consoles broadcast the probe; the loopback broadcast address keeps it on this
                // machine and reaches every socket on the port (other gateways here stay silent
                // without a MacAddress setting).
                scan.EnableBroadcast = true;
                scan.Send(buf, buf.Length, new IPEndPoint(IPAddress.Parse("127.255.255.255"), DEF_VALUE.AUTOSCAN_SERVER_MG_PORT));

                IPEndPoint from = null;
                byte[] reply = answers.Receive(ref from);
                ptr = Marshal.AllocHGlobal(n);
                Marshal.Copy(reply, 0, ptr, n);
                CS_AUTOSCAN_PACKET got = (CS_AUTOSCAN_PACKET)Marshal.PtrToStructure(ptr, typeof(CS_AUTOSCAN_PACKET));
                Marshal.FreeHGlobal(ptr);
                Assert.Equal(FrontServersFixture.MacAddress, got.m_strMACAddress);
                Assert.Equal("127.0.0.1", got.m_strIPAddress);
                Assert.Equal(g.CsPort, got.m_nPort);
            }
        }

        /// <summary>
        /// A console built on the project's Cs client, 013 MediaService (its ControlSession), with
        /// what a console has from the System Manager: the domain's site, its user, this gateway at
        /// the Cs port, NVR-1 with its cameras. It is the system service's end of the link.
        /// </summary>
        private sealed class CsConsole : IManInput, IDisposable
        {
            public readonly DataCenter Data;
            private readonly MediaServiceMan m_Service;
            private readonly MediaGateway m_Gateway;
            private readonly BlockingCollection<EventObj> m_Events = new BlockingCollection<EventObj>();
            private readonly BlockingCollection<RequestObj> m_Responses = new BlockingCollection<RequestObj>();
            public int Frames;

            public CsConsole(FrontServersFixture g)
            {
                m_nManType = MAN_TYPE.SCR;
                m_nDestManType = MAN_TYPE.MAN_DATABASE;
                m_Gateway = new MediaGateway(g.GatewayUuid, Guid.Empty);
                Data = SSM.Tests.MediaService.MediaServiceCsSessionTests.ConsoleData(g.DomainUuid, FrontServersFixture.DomainVersion,
                    FrontServersFixture.User, FrontServersFixture.Password, m_Gateway, g.CsPort);
                Data.AddChannel(new Recorder(g.RecorderUuid, g.GatewayUuid, RECORDER_TYPE.BASIC_STANDALONE));
                Data.AddChannel(new Camera(g.CameraUuid, g.RecorderUuid));
                Data.AddChannel(new Camera(g.Camera2Uuid, g.RecorderUuid));

                m_Service = new MediaServiceMan(Data);
                m_Service.AcceptInput(this);
                m_Service.ServiceStart();
                RequestObj add = new RequestObj(REQ_TYPE.ADD_OBJECT, SUB_REQ_TYPE.MEDIA_SERVER);
                add.m_lstData.Add(m_Gateway);
                Request(ref add);
            }

            /// <summary>
            /// Sends on the control session MediaService keeps to the gateway (ControlSession.Request;
            /// MediaService itself answers a DELETE_OBJECT without the gateway).
            /// </summary>
            public void SendOnControlSession(RequestObj req)
            {
                object sessions = typeof(MediaServiceMan).GetField("sessionCenter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Service);
                MethodInfo getSession = sessions.GetType().GetMethod("GetSession");
                object control = Enum.Parse(getSession.GetParameters()[1].ParameterType, "CONTROL");
                object session = getSession.Invoke(sessions, new object[] { m_Gateway.Uuid, control });
                session.GetType().GetMethod("Request", new[] { typeof(RequestObj) }).Invoke(session, new object[] { req });
            }

            /// <summary>True once the control session's login was granted (within 10 s).</summary>
            public bool LoggedIn()
            {
                for (int i = 0; i < 100 && (m_Gateway.Status & ENTITY_STATUS.ON) != ENTITY_STATUS.ON; i++)
                    Thread.Sleep(100);
                return (m_Gateway.Status & ENTITY_STATUS.ON) == ENTITY_STATUS.ON;
            }

            public override int OnResponse(RequestObj ResObj)
            {
                m_Responses.Add(ResObj);
                return 0;
            }

            public override int OnEvent(EventObj EvtObj)
            {
                m_Events.Add(EvtObj);
                return 0;
            }

            public override int OnMedia(MEDIA MedObj)
            {
                Interlocked.Increment(ref Frames);
                return 0;
            }

            public RequestObj WaitResponse(REQ_TYPE command)
            {
                RequestObj res;
                while (m_Responses.TryTake(out res, 10000))
                    if (res.m_nCommand == command) return res;
                return null;
            }

            public EventObj WaitEvent(Func<EventObj, bool> match)
            {
                EventObj evt;
                while (m_Events.TryTake(out evt, 10000))
                    if (match(evt)) return evt;
                return null;
            }

            public void Dispose()
            {
                RequestObj logout = new RequestObj(REQ_TYPE.LOGOUT);
                Request(ref logout);
                m_Service.Release();
            }
        }
    }
}
