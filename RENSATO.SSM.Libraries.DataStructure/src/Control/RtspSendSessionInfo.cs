/*
 * Holds a session cookie string and an untyped send-session object.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class RtspSendSessionInfo : BaseObj
    {
        public string m_strXSessionCookie;
        public object m_SendSession;
    }
}
