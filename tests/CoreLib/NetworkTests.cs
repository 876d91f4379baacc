/*
 * Runs a real TCP exchange on the loopback interface between two EchoSessions. EchoAcceptor,
 * registered with a NetServerMan, wraps each accepted socket in a session that echoes every packet
 * back with an "echo:" prefix. A client session connects, sends packets and collects the replies.
 * Both sides frame each packet as a 4-byte length followed by UTF-8 text; IsDoneRecvPacket tells
 * BaseSession when a whole packet has arrived, and OnReceived decodes it. Client, listener and
 * acceptors are torn down in finally.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RENSATO.SSM.Libraries.Network;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using Xunit;

namespace SSM.Tests.CoreLib
{
    /// <summary>
    /// A server session accepted by a BaseAcceptor under NetServerMan and a client session that
    /// connects to it on 127.0.0.1 exchange framed packets through BaseSession's send/receive path.
    /// </summary>
    public class NetworkTests
    {
        /// <summary>Length-prefixed packets, framed the way the managers' sessions frame theirs.</summary>
        class EchoSession : BaseSession
        {
            /// <summary>
            /// OnReceived fills this queue on the network side and the test thread drains it, hence
            /// a blocking thread-safe collection.
            /// </summary>
            public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
            /// <summary>
            /// OnConnected sets this only for error code 0, and the test waits on it before
            /// sending.
            /// </summary>
            public readonly ManualResetEventSlim Connected = new ManualResetEventSlim();
            /// <summary>
            /// Echo is set only on the server-side session, by EchoAcceptor.
            /// </summary>
            public bool Echo;

            public EchoSession() { }
            public EchoSession(Socket sock) : base(sock) { }

            public override void SetMaxSendQueueSize() { m_nMaxQueueCount = 100; }

            protected override bool IsDoneRecvPacket(RecvPacket packet)
            {
                // With fewer than 4 bytes received, even the length prefix is incomplete.
                if (packet.RecvLength < 4) return false;
                // The total size is the prefix plus the body length it holds, so "hello" gives 4 +
                // 5 = 9. The prefix is read in the same BitConverter byte order that Send writes.
                int size = 4 + BitConverter.ToInt32(packet.Buffer, 0);
                if (packet.RecvLength < size)
                {
                    // This raises the packet's target Length so reading goes on until the whole
                    // packet fits, for example 5004 bytes for the 5000-character message.
                    if (packet.Length < size) packet.Length = size;
                    return false;
                }
                // PacketLength marks where this packet ends in the buffer, so OnReceived decodes
                // only its body.
                packet.PacketLength = size;
                return true;
            }

            public override void OnConnected(int nErrCode, object state) { if (nErrCode == 0) Connected.Set(); }
            public override void OnDisConnected() { }
            public override void OnSent(SendPacket packet) { }
            public override void OnBlockSendBuffer() { }

            public override void OnReceived(RecvPacket packet)
            {
                // Decoding skips the 4-byte prefix and reads exactly PacketLength − 4 bytes.
                string text = Encoding.UTF8.GetString(packet.Buffer, 4, packet.PacketLength - 4);
                Received.Add(text);
                // The echo is sent from inside the receive callback.
                if (Echo) Send("echo:" + text);
            }

            public bool Send(string text)
            {
                byte[] body = Encoding.UTF8.GetBytes(text);
                byte[] buf = new byte[4 + body.Length];
                BitConverter.GetBytes(body.Length).CopyTo(buf, 0);
                body.CopyTo(buf, 4);
                // The Boolean returned by BeginSend is what the test asserts for each send.
                return BeginSend(new SendPacket(Client, buf), true);
            }
        }

        class EchoAcceptor : BaseAcceptor
        {
            public EchoSession Accepted;
            public EchoAcceptor(int port) : base(typeof(EchoSession), PROTOCOL_TYPE.PLAIN, port) { }

            protected override void OnAccepted(AcceptInfo Info)
            {
                // A session ID is assigned only when the acceptor has a MakeSessionID generator.
                EchoSession session = new EchoSession(Info.m_Client) { Echo = true };
                if (MakeSessionID != null) session.nSessID = MakeSessionID();
                // The session is added before OnAccepted, so the server's GetSession can find it
                // by nSessID, which the test checks.
                AddSession(session);
                Accepted = session;
                session.OnAccepted();
            }
        }

        static int FreePort()
        {
            // Port 0 makes the OS choose a free port; the listener is stopped at once so
            // EchoAcceptor can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void SessionPairOnLoopbackExchangesPackets()
        {
            // Sessions drop what they receive until the management server is ready.
            GlobalValue.ManagementServerReady = true;
            int port = FreePort();
            NetServerMan server = new NetServerMan();
            EchoAcceptor acceptor = new EchoAcceptor(port);
            server.AddAcceptor(acceptor);
            server.StartListen();
            EchoSession client = new EchoSession();
            try
            {
                // Connect returns 0 here, but the test waits for OnConnected before sending.
                Assert.Equal(0, client.Connect("127.0.0.1", port, null));
                Assert.True(client.Connected.Wait(5000));

                // Packets sent back to back: the second is queued while the first is still
                // being sent, and goes out when that send ends (or at once if it ended meanwhile).
                for (int round = 0; round < 200; round++)
                {
                    Assert.True(client.Send("hello"));
                    // The 5000-character packet exercises the path in IsDoneRecvPacket for a
                    // packet that may arrive across several reads.
                    Assert.True(client.Send(new string('x', 5000)));

                    string reply;
                    // Replies must come back in sending order, the short one first.
                    Assert.True(client.Received.TryTake(out reply, 5000), "no echo in round " + round);
                    Assert.Equal("echo:hello", reply);
                    Assert.True(client.Received.TryTake(out reply, 5000), "no second echo in round " + round);
                    Assert.Equal("echo:" + new string('x', 5000), reply);
                }

                Assert.NotNull(acceptor.Accepted);
                // The server registered the accepted session under its ID, so GetSession returns
                // the same object.
                Assert.Same(acceptor.Accepted, server.GetSession(acceptor.Accepted.nSessID));
                Assert.Equal("hello", acceptor.Accepted.Received.Take());
                Assert.Equal(new string('x', 5000), acceptor.Accepted.Received.Take());
            }
            finally
            {
                // The client is closed first, then listening stops, then the acceptors are
                // removed.
                client.Dispose();
                server.StopListen();
                server.DeleteAcceptorAll();
            }
        }
    }
}
