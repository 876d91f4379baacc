using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace Services.MediaService
{
    /// <summary>
    /// Sink registered as the system-type manager whose requests are routed to the media manager.
    /// </summary>
    class ISystemInputSink : IManInputSink
    {
        public ISystemInputSink(BaseMan baseMan)
        {
            m_nManType = MAN_TYPE.MAN_TYPE_SYSTEM;
            m_nDestManType = MAN_TYPE.MAN_TYPE_MEDIA;
            m_BaseMan = baseMan;
        }

        public override int Request(ref RequestObj ReqObj)
        {
            // Forwards the caller's object by reference, so changes the handler makes are visible
            // to the caller.
            return m_BaseMan.Request(ref ReqObj);
        }
    }
}
