/*
 * Holds a recorder's status snapshot: identity, channel type, names, status and result codes,
 * address, and lists of camera and disk entries. GetMaxChannel and GetMaxDisk report how many
 * entries each list has, or 0 when a list is null, and Copy duplicates the record.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class NVRSnmpData
    {
        public Guid m_Uuid = new Guid();
        public Guid m_ParentUuid = new Guid();

        public ulong m_nChannelType = new ulong();

        public List<CameraInfo> m_lstCameraInfo = new List<CameraInfo>();
        public List<DiskInfo> m_lstDiskInfo = new List<DiskInfo>();
        public string m_sName;
        public string m_sNameExt;
        public int m_nDeviceStatus = 0;
        public uint m_nSubType = 0;
        public uint m_nResCode = 0;
        public string m_strAddress = "";
        public NVRSnmpData()
        {
            m_lstCameraInfo = new List<CameraInfo>();
            m_lstDiskInfo = new List<DiskInfo>();
        }
        public NVRSnmpData Copy()
        {
            // A shallow clone: both lists, and the CameraInfo and DiskInfo objects in them, are
            // shared with the original, so changes through either reach both.
            return (NVRSnmpData)(this.MemberwiseClone());
        }
        public class CameraInfo
        {
            public Guid m_Uuid = new Guid();
            public Guid m_ParentUuid = new Guid();
            public ulong m_nStatus = new ulong();
            public ulong m_nType = new ulong();
            public string m_strName;
        }
        public class DiskInfo
        {
            /// <summary>
            /// Each DiskInfo holds four independent string lists; none of the code here keeps them
            /// the same length.
            /// </summary>
            public List<string> m_lstStrHDDCheck = new List<string>();
            public List<string> m_lstStrHDDTotalSize = new List<string>();
            public List<string> m_lstStrHDDFullStatus = new List<string>();
            public List<string> m_lstStrHDDFailStatus = new List<string>();

        }
        public int GetMaxChannel()
        {
            // Covers a list replaced with null after construction; otherwise e.g. two cameras give
            // 2.
            if (m_lstCameraInfo == null)
                return 0;
            return m_lstCameraInfo.Count;
        }
        public int GetMaxDisk()
        {
            if (m_lstDiskInfo == null)
                return 0;
            return m_lstDiskInfo.Count;
        }
    }
}
