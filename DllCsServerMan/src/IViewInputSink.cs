/*
 * Passes outgoing requests by reference to the BaseMan, so changes it makes to the request reach
 * the caller.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.objects;

namespace DllCsServerMan
{
    public class IViewInputSink : IManInputSink
    {
        /// <summary>
        /// Unlike the source type, the destination is chosen by the caller.
        /// </summary>
        public IViewInputSink(BaseMan baseMan, MAN_TYPE nDestManType)
        {
            m_nManType = MAN_TYPE.SSM_MAN_SYSTEM;
            m_nDestManType = nDestManType;
            m_BaseMan = baseMan;
        }

        ~IViewInputSink()
        {
        }

        public override int Request( ref RequestObj ReqObj )
        { 
	        return m_BaseMan.Request(ref ReqObj);
        }
    }
}
