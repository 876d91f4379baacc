/*
 * Holds a 64-bit id, a Guid and a 16-bit status in one command-typed BaseObject, and Copy returns
 * a field-by-field duplicate made by MemberwiseClone.
 */
using mediaserver.weldelor.objects;
using System;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class CamCTRLChangedMsg : BaseObject
    {
        public UInt64 m_nCamUID;
        public Guid m_CamUuid;
        public UInt16 m_nStatus;

        public CamCTRLChangedMsg Copy()
        {
            return (CamCTRLChangedMsg)this.MemberwiseClone();
        }

        public CamCTRLChangedMsg() : base(ObjectType.COMMAND)
        {
        }
    }
}
