/*
 * Two pass-through adapters hand traffic to the BaseMan given at construction: ISystemInputSink
 * forwards requests, and ISystemInput forwards responses, events and media. Both declare the
 * system sink as their own type and the data service as the destination.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;

using mediaserver.weldelor.objects;

namespace DllSmClientMan
{
    class ISystemInputSink : IManInputSink
    {
        public ISystemInputSink(BaseMan baseMan) 
        {
            m_nManType = MAN_TYPE.MAN_TYPE_SYSTEM_SINK;       // 내가 누구인가
            m_nDestManType = MAN_TYPE.MAN_TYPE_DATA_SERVICE;    // 보낼 대상은 누구인가

            m_BaseMan = baseMan;
        }

        /// <summary>
        /// ReqObj is passed by ref, so any replacement BaseMan makes reaches the caller.
        /// </summary>
        public override int Request(ref RequestObj ReqObj)
        {
            return m_BaseMan.Request(ref ReqObj);
        }
    }

    class ISystemInput : IManInput
    {
        public ISystemInput(BaseMan baseMan) 
        {
            m_nManType = MAN_TYPE.MAN_TYPE_SYSTEM_SINK;       // 내가 누구인가
            m_nDestManType = MAN_TYPE.MAN_TYPE_DATA_SERVICE;    // 보낼 대상은 누구인가

            m_BaseMan = baseMan;
        }

        public override int OnResponse(RequestObj ResObj)
        {
            return m_BaseMan.OnResponse(ResObj);
        }

        public override int OnEvent(EventObj EvtObj)
        {
            return m_BaseMan.OnEvent(EvtObj);
        }

        public override int OnMedia(MEDIA MedObj)
        {
            return m_BaseMan.OnMedia(MedObj);
        }
    }

}
