/*
 * Reply payload for a PTZ authority command, carrying a result code that starts as NOERR.
 */
using RENSATO.SSM.Libraries.DataStructure.Network;
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [System.Serializable]
    public class PtzAuthority : BaseCommand
    {
        public RES_CODE m_resCode;

        public PtzAuthority() : base()
        {
            m_resCode = RES_CODE.NOERR;
        }
    }
}
