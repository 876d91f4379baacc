/*
 * Command object that pairs one LayoutDeviceInfo with a uint monitor id. The constructor creates
 * the LayoutDeviceInfo, so it is non-null on a new instance, and Copy shares it with the original.
 */
using System;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class CameraSetInfo : BaseObject
    {
        public LayoutDeviceInfo m_LayoutSourceInfo;
        public uint m_nMonitorID;

        public CameraSetInfo Copy()
        {
            return (CameraSetInfo)MemberwiseClone();
        }

        public CameraSetInfo()
            : base(ObjectType.COMMAND)
        {
            m_LayoutSourceInfo = new LayoutDeviceInfo();
        }
    }
}
