using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace Services.DataService
{
    /// <summary>
    /// Sink through which the system service's input reaches the data service (DataService.AcceptInput).
    /// </summary>
    class ISystemInputSink : IManInputSink
    {
        public ISystemInputSink(BaseMan baseMan)
        {
            m_nManType = MAN_TYPE.EXTERNAL;
            m_nDestManType = MAN_TYPE.SYSTEM;
            m_BaseMan = baseMan;
        }

        public override int Request(ref RequestObj ReqObj)
        {
            return m_BaseMan.Request(ref ReqObj);
        }
    }
}
