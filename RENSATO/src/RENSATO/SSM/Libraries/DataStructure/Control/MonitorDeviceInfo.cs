/*
 * Command object for one monitor: a ten-byte id, a LAYOUT_PATTERN, a uint count and a list of
 * LayoutDeviceInfo sources. m_nCount is not tied to the list's Count, and Copy shares the list and
 * the id array with the original.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class MonitorDeviceInfo : BaseObject
    {
        public byte[] m_btObjectID = new byte[10];
        public LAYOUT_PATTERN m_nLayoutID;
        public uint m_nCount;

        public List<LayoutDeviceInfo> m_lstLayoutSourceInfo = new List<LayoutDeviceInfo>();

        public MonitorDeviceInfo Copy()
        {
            return (MonitorDeviceInfo)MemberwiseClone();
        }

        public MonitorDeviceInfo()
            : base(ObjectType.COMMAND)
        {
        }
    }
}
