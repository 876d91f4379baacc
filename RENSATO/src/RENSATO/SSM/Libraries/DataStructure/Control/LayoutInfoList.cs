/*
 * Command object holding a ten-byte id, a capability enum, a uint count and a list of LayoutInfo.
 * Nothing here ties m_nCount to the list's Count, and Copy shares both the id array and the list.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class LayoutInfoList : BaseObject
    {
        public byte[] m_btObjectID = new byte[10];
        public DECODER_UNIT_CAP m_nObjectCap;
        public uint m_nCount;

        public List<LayoutInfo> m_lstLayoutInfo = new List<LayoutInfo>();

        public LayoutInfoList Copy()
        {
            return (LayoutInfoList)MemberwiseClone();
        }

        public LayoutInfoList()
            : base(ObjectType.COMMAND)
        {
        }
    }
}
