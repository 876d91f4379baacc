namespace RENSATO.SSM.Libraries.Network
{
    /// <summary>
    /// Transport of a listener or session. BaseAcceptor/BaseSession branch on TCP, TCP_SSL, UDP
    /// and UDP_MULTICAST; the other names are the ones the managers pass for the same transports.
    /// </summary>
    public enum PROTOCOL_TYPE
    {
        TCP = 0,
        TCP_SSL = 1,
        UDP = 2,
        UDP_MULTICAST = 3,

        PLAIN = TCP,
        PTCLTYPE_TCP = TCP,
        SSL = TCP_SSL,
        TCPS = TCP_SSL,
        PTCLTYPE_SSL = TCP_SSL,
        // Passed only by the session constructors that receive an accepted SslStream.
        TCP_SERVER = TCP_SSL,
        // An authenticated SSL control session hands this protocol on to its media sessions.
        EXTENDED = TCP_SSL,
        TYPE_UDP_SERVER = UDP,
    }

    /// <summary>Registers a session an acceptor has created.</summary>
    public delegate void Dele_AddSession(BaseSession session);

    /// <summary>Hands out a new, unused session ID.</summary>
    public delegate uint Dele_MakeSessionID();
}

// Imported by BaseSession.cs and nsmobile.cs; nothing of them is used.
namespace RENSATO.SSM.Libraries.NetManager { }
namespace RTSPLib { }
