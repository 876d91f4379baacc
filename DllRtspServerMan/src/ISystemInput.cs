/*
 * Serves as the input that the RTSP manager registers on itself. It is labelled with RTSP as its
 * own manager type and SYSTEM as its destination. Every response, event and media callback it
 * receives goes unchanged to the owning manager, and that manager's return code is passed back.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.objects;

namespace DllRtspServerMan
{
    internal class ISystemInput : IManInput
    {
        /// <summary>
        /// The labels are fixed here, and only the owning manager varies between instances.
        /// </summary>
        public ISystemInput(BaseMan baseMan)
        {
            m_nManType = MAN_TYPE.RTSP;
            m_nDestManType = MAN_TYPE.SYSTEM;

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
