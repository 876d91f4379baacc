using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace Services.MediaService
{
    /// <summary>
    /// The media manager's end of the link to the system service: the system service's requests reach the media manager through it.
    /// </summary>
    class ISystemInputSink : IManInputSink
    {
        public ISystemInputSink(BaseMan baseMan)
        {
            m_nManType = MAN_TYPE.MAN_TYPE_MEDIA;
            m_nDestManType = MAN_TYPE.MAN_TYPE_SYSTEM;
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
