/*
 * Accepts connections on an RTSP port and wraps each one in the session class chosen at
 * construction. It uses the TLS constructor when the accepted connection's protocol is TCP_SSL.
 * Every session receives the request delegate and session-key store passed to the acceptor. A new
 * session gets an ID when MakeSessionID is set, is registered with AddSession and only then
 * started by OnAccepted. An exception anywhere disposes the session if it was built.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using RENSATO.SSM.Libraries.Network;
using mediaserver.weldelor.log;

namespace DllRtspServerMan
{
    /// <summary>
    /// Listener of the RTSP ports: makes an RtspSession or RtspOverHttpSession for each accepted
    /// connection (with the TLS stream on the HTTPS port) and registers it with the server
    /// manager.
    /// </summary>
    internal class RtspAcceptor : BaseAcceptor
    {
        private static readonly Log log = Logs.GET(typeof(RtspAcceptor));

        private DeleRequest D_Request = null;
        private IRtspSessionKey m_RtspSessionKey = null;

        public RtspAcceptor(Type SessionType, PROTOCOL_TYPE nPtclType, int nPort, DeleRequest _Request, IRtspSessionKey rtspSessionKey)
        {
            Init(SessionType, nPtclType, null, nPort);
            D_Request = _Request;
            m_RtspSessionKey = rtspSessionKey;
        }

        public RtspAcceptor(Type SessionType, PROTOCOL_TYPE nPtclType, int nPort, DeleRequest _Request, string strSslCerti, string strSslCertiPassword, IRtspSessionKey rtspSessionKey)
        {
            // Same as above, with the certificate file and password passed on to Init for TLS.
            Init(SessionType, nPtclType, null, nPort, strSslCerti, strSslCertiPassword);
            D_Request = _Request;
            m_RtspSessionKey = rtspSessionKey;
        }

        protected override void OnAccepted(AcceptInfo Info)
        {
            BaseSession session = null;
            try
            {
                // TLS is decided per accepted connection from its protocol type.
                bool ssl = Info.m_nPtclType == PROTOCOL_TYPE.TCP_SSL;
                if (SessionType == typeof(RtspSession))
                    session = ssl ? new RtspSession(D_Request, Info.m_Client, Info.m_SslClient, m_RtspSessionKey) : new RtspSession(D_Request, Info.m_Client, m_RtspSessionKey);
                else if (SessionType == typeof(RtspOverHttpSession))
                    session = ssl ? new RtspOverHttpSession(D_Request, Info.m_Client, Info.m_SslClient, m_RtspSessionKey) : new RtspOverHttpSession(D_Request, Info.m_Client, m_RtspSessionKey);

                // A SessionType other than the two known classes builds nothing; the case is
                // logged and the method returns.
                if (session == null)
                {
                    log.error(string.Format("RtspAcceptor.OnAccepted : Local({0}), Remote({1}) - invalid sessionType", Info.LocalEndPoint, Info.RemoteEndPoint));
                    return;
                }

                if (MakeSessionID != null)
                    session.nSessID = MakeSessionID();

                // Registered before OnAccepted is called. A throw from either step is caught
                // below.
                AddSession(session);
                session.OnAccepted();
                log.infof("RtspAcceptor.OnAccepted : SID({0}), SessionType({1}), Remote({2})", session.nSessID, SessionType, Info.RemoteEndPoint);
            }
            catch (Exception e)
            {
                log.exception(e);
                // Only disposes a session that was constructed; a throw inside a constructor
                // leaves nothing to dispose.
                if (session != null)
                    session.Dispose();
            }
        }
    }
}
