/*
 * Holds a socket and a start flag next to a ServiceManager reference. Release and the finalizer
 * run the same steps: clear the flag, then close the socket and null it so a second call skips the
 * close.
 */
namespace RENSATO.SSM.ServiceManager
{
    using System.Net.Sockets;

    internal class Connection
    {
        public bool m_isStart;
        private ServiceManager f;

        private Socket m_hSock;

        public Connection(ServiceManager _f)
        {
            f = _f;
        }

        ~Connection()
        {
            m_isStart = false;
            if (m_hSock != null)
            {
                m_hSock.Close();
                m_hSock = null;
            }
        }

        public void Release()
        {
            m_isStart = false;
            if (m_hSock != null)
            {
                m_hSock.Close();
                m_hSock = null;
            }
        }
    }
}
