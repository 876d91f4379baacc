/*
 * Command object holding a list of MonitorDeviceInfo and a separate uint count. Nothing here keeps
 * m_nCount equal to the list's Count, and Copy shares the list with the original.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DecoderDeviceInfo : BaseObject
    {
        public uint m_nCount;

        public List<MonitorDeviceInfo> m_lstMonitorDeviceInfo = new List<MonitorDeviceInfo>();

        public DecoderDeviceInfo Copy()
        {
            return (DecoderDeviceInfo)MemberwiseClone();
        }

        public DecoderDeviceInfo()
            : base(ObjectType.COMMAND)
        {
        }
    }
}
