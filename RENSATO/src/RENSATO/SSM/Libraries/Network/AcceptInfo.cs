/*
 * Bundles the state of one listening endpoint and the connection it accepts: the protocol kind, a
 * raw listening Socket or a TcpListener, the accepted client Socket or SslStream, a remote
 * endpoint slot and the receive-packet object. The Socket constructor gives UDP a wildcard remote
 * endpoint (any address, port 0). The TcpListener constructor leaves m_Listener and m_RemoteEP
 * null.
 */
namespace RENSATO.SSM.Libraries.Network
{
    using System.Net;
    using System.Net.Security;
    using System.Net.Sockets;

    public class AcceptInfo
    {
        public PROTOCOL_TYPE m_nPtclType;
        public Socket m_Listener;
        public TcpListener m_SslListener;
        public Socket m_Client;
        public SslStream m_SslClient;
        public EndPoint m_RemoteEP;
        public RecvPacket m_RecvPacket;

        public AcceptInfo(PROTOCOL_TYPE ptclType, Socket listener, RecvPacket packet)
        {
            this.m_nPtclType = ptclType;
            this.m_Listener = listener;
            if (ptclType == PROTOCOL_TYPE.UDP)
            {
                this.m_RemoteEP = new IPEndPoint(IPAddress.Any, 0);
            }
            this.m_RecvPacket = packet;
        }

        public AcceptInfo(PROTOCOL_TYPE ptclType, TcpListener listener, RecvPacket packet)
        {
            this.m_nPtclType = ptclType;
            this.m_SslListener = listener;
            this.m_RecvPacket = packet;
        }

        /// <summary>
        /// TCP and TCP_SSL report the accepted socket's peer once m_Client is set. Every other case
        /// falls back to m_RemoteEP, which may be null; this includes UDP, and TCP before a client
        /// exists.
        /// </summary>
        public EndPoint RemoteEndPoint
        {
            get
            {
                if (((this.m_nPtclType == PROTOCOL_TYPE.TCP) || (this.m_nPtclType == PROTOCOL_TYPE.TCP_SSL)) && (this.m_Client != null))
                {
                    return this.m_Client.RemoteEndPoint;
                }
                return this.m_RemoteEP;
            }
        }

        /// <summary>
        /// Returns null until a client socket is attached, whatever the protocol.
        /// </summary>
        public EndPoint LocalEndPoint
        {
            get
            {
                if (this.m_Client != null)
                {
                    return this.m_Client.LocalEndPoint;
                }
                return null;
            }
        }
    }
}
