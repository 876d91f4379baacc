/*
 * Accepts incoming console connections and wraps each one in a session. OnAccepted, which
 * overrides the base acceptor, builds a ControlSession or MediaSession depending on the session
 * type given at construction and passes along the request delegate stored here. It then assigns an
 * ID, registers the session and starts it.
 */
using RENSATO.SSM.Libraries.Network;
using mediaserver.weldelor.log;
using System;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace DllCsServerMan
{
    // Client한테 Acceptor가 의미를 가질려면 반드시 Client로 부터 패킷이 들어와야 한다..
    // Client : Connection request --> Server(수동적)

    class ConsoleAcceptor : BaseAcceptor
    {
        #region LOG
        private static readonly Log log = Logs.GET(typeof(ConsoleAcceptor));
        #endregion
        /// <summary>
        /// Handed to every session created here, so all accepted sessions share the same request
        /// handler.
        /// </summary>
        private DeleRequest D_Request = null;

        public ConsoleAcceptor(Type SessionType, PROTOCOL_TYPE nPtclType, int nPort, DeleRequest _Request)
        {
            // This constructor passes no certificate to Init.
            Init(SessionType, nPtclType, null, nPort);
            D_Request = _Request;
        }

        public ConsoleAcceptor(Type SessionType, PROTOCOL_TYPE nPtclType, int nPort, DeleRequest _Request, string strSslCerti, string strSslCertiPassword)
        {
            // The certificate path and password are passed to Init for SSL listening.
            Init(SessionType, nPtclType, null, nPort, strSslCerti, strSslCertiPassword);
            D_Request = _Request;
        }

        protected override void OnAccepted(AcceptInfo Info)
        {
            BaseSession session = null;

            try
            {
                // The session type given at construction picks the session class. Any type other
                // than ControlSession or MediaSession creates no session and only logs an error.
                if (this.SessionType == typeof(ControlSession))
                {
                    // SSL connections pass the SSL stream along with the underlying client; other
                    // connections pass the client alone.
                    if (Info.m_nPtclType == PROTOCOL_TYPE.SSL)
                    {
                        session = new ControlSession(D_Request, Info.m_Client, Info.m_SslClient);
                    }
                    else
                    {
                        session = new ControlSession(D_Request, Info.m_Client);
                    }
                    
                    // The ID is assigned before AddSession so the session is registered with it.
                    // Without a MakeSessionID delegate, the session keeps its default ID.
                    if (MakeSessionID != null)
                        session.nSessID = MakeSessionID();

                    AddSession(session);

                    // The session is started only after registration, so it is already tracked
                    // when it begins handling traffic.
                    session.OnAccepted();
                }
                else if (this.SessionType == typeof(MediaSession))
                {
                    if (Info.m_nPtclType == PROTOCOL_TYPE.SSL)
                    {
                        session = new MediaSession(D_Request, Info.m_Client, Info.m_SslClient);
                    }
                    else
                    {
                        session = new MediaSession(D_Request, Info.m_Client);
                    }
                    
                    if (MakeSessionID != null)
                        session.nSessID = MakeSessionID();

                    AddSession(session);

                    session.OnAccepted();
                }

                if (null != session)
                    log.infof("[INFO] ConsoleAcceptor.OnAccepted : SID({0}), SessionType({1}), Server({2}), Remote({3})", session.nSessID, SessionType, Info.LocalEndPoint, Info.RemoteEndPoint);
                else
                    log.error(string.Format("ConsoleAcceptor.OnAccepted : Local({0}), Remote({1}) - invalid sessionType", Info.LocalEndPoint, Info.RemoteEndPoint));
            }
            catch (Exception e)
            {
                log.exception(e);

                // Disposes a session whose setup failed. The exception is logged and not rethrown,
                // so the failure stays inside this method.
                if (null != session)
                    session.Dispose();
            }
        }
    }
}
