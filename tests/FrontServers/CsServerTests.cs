using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Network;
using Xunit;
using MediaReq = mediaserver.weldelor.objects.MediaReq;

namespace SSM.Tests.FrontServers
{
    /// <summary>
    /// The Cs protocol server (010 CsServerMan) of the gateway joined in-process, for what the
    /// started service cannot be driven to from outside: a device-layer event, the autoscan
    /// answer (needs the MacAddress setting), the domain check and the snapshot path.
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
        public void DeviceEventReachesTheLoggedInClient()
        {
            using (CsTestClient c = new CsTestClient(g.CsPort))
            {
                Assert.Equal(RES_CODE.SUCCESS, c.Login(g.DomainUuid, FrontServersFixture.DomainVersion, FrontServersFixture.User, FrontServersFixture.Password, STREAM_TYPE.CONTROL, 0));

                // The device layer reports a camera connection to the hub, which fans it out.
                EventObj evt = new EventObj(EVENT_TYPE.CONNECTION_CAMERA);
                evt.m_Uuid = g.CameraUuid;
                evt.m_lstData.Add(new MediaReq { Uuid = g.CameraUuid });
                g.Devices.OnEvent(evt);

                CsTestClient.Packet p = c.ReadUntil((ushort)EVENT_TYPE.CONNECTION_CAMERA);
                Assert.Equal(CS_PACKET_TYPE.TYPE_EVENT, p.Header.nBodyType);
                Assert.Contains(g.CameraUuid.ToString(), p.Json);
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
