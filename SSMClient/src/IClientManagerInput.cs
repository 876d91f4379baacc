/*
 * Passes responses, events and media objects that arrive on this input straight to the manager
 * given at construction, and identifies itself as MAN_CLIENT.
 */
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.IManager;

namespace SSMClient
{

    public class IClientManagerInput : IManInput
    {
        /// <summary>
        /// nDestType comes from ClientManager.GetInput, which Initialize calls with MAN_SYSTEM.
        /// </summary>
        public IClientManagerInput(IBaseMan baseman, MAN_TYPE nDestType)
        {
            m_nManType = MAN_TYPE.MAN_CLIENT;
            m_nDestManType = nDestType;
            m_BaseMan = baseman;
        }

        override public int OnResponse(RequestObj ResObj)
        {
            return m_BaseMan.OnResponse(ResObj);
        }
        override public int OnEvent(EventObj EvtObj)
        {
            return m_BaseMan.OnEvent(EvtObj);
        }
        override public int OnMedia(MediaObj MedObj)
        {
            return m_BaseMan.OnMedia(MedObj);
        }
    }
}
