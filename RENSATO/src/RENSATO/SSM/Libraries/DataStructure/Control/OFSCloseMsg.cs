/*
 * Groups three 32-bit numbers, a controller id, a converter id and a converter port, in a
 * command-typed BaseObject that Copy duplicates with MemberwiseClone.
 */
using mediaserver.weldelor.objects;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class OFSCloseMsg : BaseObject
    {
        public uint m_nControllerID;
        public uint m_nConverterID;
        public uint m_nConverterPort;

        public OFSCloseMsg Copy()
        {
            return (OFSCloseMsg)this.MemberwiseClone();
        }

        public OFSCloseMsg() : base(ObjectType.COMMAND)
        {
        }
    }
}
