/*
 * Created as the sink for one accepted input. It takes RTSP as its own type and the input's
 * manager type as its destination. Every Request it receives goes straight to the owning manager,
 * and that manager's result is returned.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.objects;

namespace DllRtspServerMan
{
    public class IViewInputSink : IManInputSink
    {
        public IViewInputSink(BaseMan baseMan, MAN_TYPE nDestManType)
        {
            m_nManType = MAN_TYPE.RTSP;
            m_nDestManType = nDestManType;

            m_BaseMan = baseMan;
        }

        ~IViewInputSink()
        {
        }

        public override int Request(ref RequestObj ReqObj)
        {
            return m_BaseMan.Request(ref ReqObj);
        }
    }
}
