using mediaserver.weldelor.objects;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class PtzAuthority : BaseObject
    {
        public RES_CODE m_resCode;

        /// <summary>
        /// Holds one result code in a command-typed BaseObject; the constructor sets it to
        /// RES_CODE.NOERR.
        /// </summary>
        public PtzAuthority() : base(ObjectType.COMMAND)
        {
            m_resCode = RES_CODE.NOERR;
        }
    }
}
