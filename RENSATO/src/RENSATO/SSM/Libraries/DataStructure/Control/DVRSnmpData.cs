/*
 * Holds one recorder's status snapshot: identity, channel type, names, status and result codes,
 * address, and two lists of per-camera and per-disk entries. Callers read the entry counts through
 * the two getters, which return 0 for a null list, and duplicate the record with Copy.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DVRSnmpData
    {
        public Guid m_Uuid = Guid.Empty;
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
        public DVRSnmpData()
        {
            m_lstCameraInfo = new List<CameraInfo>();
            m_lstDiskInfo = new List<DiskInfo>();
        }
        public DVRSnmpData Copy()
        {
            // MemberwiseClone is shallow: the copy and the original share both lists and every
            // entry in them, so adding a camera through one shows up in the other.
            return (DVRSnmpData)(this.MemberwiseClone());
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
            /// Four separate string lists; nothing in this class keeps their lengths equal.
            /// </summary>
            public List<string> m_lstStrHDDCheck = new List<string>();
            public List<string> m_lstStrHDDTotalSize = new List<string>();
            public List<string> m_lstStrHDDFullStatus = new List<string>();
            public List<string> m_lstStrHDDFailStatus = new List<string>();
        }
        public int GetMaxChannel2()
        {
            // Guards against a list set to null after construction; otherwise the count is
            // returned, e.g. three cameras give 3.
            if (m_lstCameraInfo == null)
                return 0;
            return m_lstCameraInfo.Count;
        }
        public int GetMaxDisk2()
        {
            if (m_lstDiskInfo == null)
                return 0;
            return m_lstDiskInfo.Count;
        }
    }
}
