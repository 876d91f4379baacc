/*
 * Serializable record holding a wall GUID and a wall layout GUID.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.SVM
{
    [Serializable]
    public class VmgBased : BaseObj
    {
        public Guid m_WallUuid;
        public Guid m_WallLayoutUuid;
    }
}
