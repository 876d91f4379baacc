using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Network;
using Xunit;

namespace SSM.Tests.FrontServers
{
    /// <summary>
    /// The Cs protocol server (010 CsServerMan) of the gateway joined in-process with the hub and
    /// the System Manager client: a console's camera delete and recorder list, the autoscan answer
    /// (needs the MacAddress setting), the domain check and the snapshot path.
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
            using (CsTestClient c = new CsTestClient(g.CsPort))
            {
                Assert.Equal(RES_CODE.SUCCESS, c.Login(g.DomainUuid, FrontServersFixture.DomainVersion, FrontServersFixture.User, FrontServersFixture.Password, STREAM_TYPE.CONTROL, 0));

                // A console deletes a camera: the hub deletes it with the device side, then
                // SmClientMan at the System Manager, and answers.
                RequestObj req = new RequestObj(REQ_TYPE.DELETE_OBJECT, SUB_REQ_TYPE.CAMERA_REGIST);
                req.m_lstData.Add(new Camera(g.Camera2Uuid, g.RecorderUuid));
                uint seq = c.Send(req);
                CsTestClient.Packet answer = c.ReadUntil((ushort)REQ_TYPE.DELETE_OBJECT);
                Assert.Equal(seq, answer.Header.nSeqID);
                Assert.Equal(RES_CODE.SUCCESS, (RES_CODE)answer.Header.nResCode);
                lock (g.SystemManager.Data)
                    Assert.DoesNotContain(g.SystemManager.Data["channels"], ch => (string)ch["guid"] == g.Camera2Uuid.ToString());
                Assert.Null(Units.inst().GetChannel(g.Camera2Uuid));
            }
        }

        [Fact]
        public void LoggedInConsoleGetsTheGatewaysRecordersAndHeartbeatAnswers()
        {
            using (CsTestClient c = new CsTestClient(g.CsPort))
            {
                Assert.Equal(RES_CODE.SUCCESS, c.Login(g.DomainUuid, FrontServersFixture.DomainVersion, FrontServersFixture.User, FrontServersFixture.Password, STREAM_TYPE.CONTROL, 0));

                // 013 MediaService asks for the gateway and its recorders after its login.
                RequestObj req = new RequestObj(REQ_TYPE.GET_OBJECT, SUB_REQ_TYPE.RECORDER);
                req.m_lstData.Add(new MediaGateway(g.GatewayUuid, g.DomainUuid));
                uint seq = c.Send(req);
                CsTestClient.Packet answer = c.ReadUntil((ushort)REQ_TYPE.GET_OBJECT);
                Assert.Equal(seq, answer.Header.nSeqID);
                Assert.Equal(RES_CODE.SUCCESS, (RES_CODE)answer.Header.nResCode);
                List<BaseObject> units = JsonConvert.DeserializeObject<List<BaseObject>>(answer.Json, new JsonObjectConverter());
                Assert.IsType<MediaGateway>(units[0]);
                Assert.Contains(units, u => u is Recorder && u.Uuid == g.RecorderUuid && ((Recorder)u).ChannelType == CHANNEL_TYPE.RECORDER);
                Assert.Contains(units, u => u.Uuid == g.CameraUuid);

                // Its session heartbeat is answered too.
                RequestObj beat = new RequestObj(REQ_TYPE.REQ_HEARTBEAT);
                beat.m_lstData.Add(new HeartBeat { Uuid = g.GatewayUuid, m_nHeartbeatType = 1 });
                seq = c.Send(beat);
                answer = c.ReadUntil((ushort)REQ_TYPE.REQ_HEARTBEAT);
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
    }
}
