/*
 * Receives responses, events and media and hands each one straight to the BaseMan given at
 * construction, returning that manager's result unchanged.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.objects;

namespace DllCsServerMan
{
    class ISystemInput : IManInput
    {
        /// <summary>
        /// Source and destination types are fixed here; a null baseMan would make every later
        /// callback throw.
        /// </summary>
        public ISystemInput(BaseMan baseMan)
        {
            m_nManType = MAN_TYPE.SSM_MAN_SYSTEM;
            m_nDestManType = MAN_TYPE.MEDIA_SERVER_MAN_MAIN;
            m_BaseMan = baseMan;
        }

        public override int OnResponse( RequestObj ResObj )
        { 
	        return m_BaseMan.OnResponse(ResObj);
        }
        
        public override int OnEvent( EventObj EvtObj )
        { 
	        return m_BaseMan.OnEvent(EvtObj);
        }
        
        public override int OnMedia( MEDIA MedObj )
        { 
	        return m_BaseMan.OnMedia(MedObj);
        }
    }
}
