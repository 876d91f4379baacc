/*
 * Bundles two 64-bit and two 32-bit numbers into a command-typed BaseObject; every field declared
 * here is a value type, so Copy yields a duplicate that shares none of them.
 */
using mediaserver.weldelor.objects;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DBUpdateMessage : BaseObject
    {
        public UInt64 m_nUpdatedUnit;
        public uint m_nType;
        public uint m_nCRUDOperatione;
        public UInt64 m_nFromWhere;

        public DBUpdateMessage Copy()
        {
            return (DBUpdateMessage)this.MemberwiseClone();
        }

        public DBUpdateMessage() : base(ObjectType.COMMAND)
        {
        }
    }
}
