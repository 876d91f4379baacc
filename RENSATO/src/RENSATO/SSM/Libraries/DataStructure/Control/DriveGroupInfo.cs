/*
 * Describes a drive group as a command object: name and address strings, a list of physical disks
 * with status and slot, and a list of virtual disks with a name, status and space figures. Every
 * Copy method here is shallow.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.objects;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DriveGroupInfo : BaseObject
    {
        public string m_strAddress;
        public string m_strNameExt;
        public string m_strName;

        /// <summary>
        /// DriveGroupInfo.Copy shares both lists with the original. To copy the entries, call
        /// PhysicalDiskInfo.Copy or VirtualDiskInfo.Copy on each element.
        /// </summary>
        public List<PhysicalDiskInfo> m_lstPhysicalDiskInfo = new List<PhysicalDiskInfo>();
        public List<VirtualDiskInfo> m_lstVirtualDiskInfo = new List<VirtualDiskInfo>();

        public DriveGroupInfo Copy()
        {
            return (DriveGroupInfo)MemberwiseClone();
        }

        public DriveGroupInfo()
            : base(ObjectType.COMMAND)
        {
            m_strAddress = "";
            m_strNameExt = "";
            m_strName = "";
        }
    }

    [Serializable]
    public class VirtualDiskInfo
    {
        public string name;
        public int status;
        public long totalSpace;
        /// <summary>
        /// The space fields and usedRatio are stored as given. Nothing here derives freeSpace or
        /// usedRatio from the other fields.
        /// </summary>
        public long usedSpace;
        public long freeSpace;
        public int usedRatio;

        public VirtualDiskInfo Copy()
        {
            return (VirtualDiskInfo)MemberwiseClone();
        }

        public VirtualDiskInfo()
        {
        }
    }

    [Serializable]
    public class PhysicalDiskInfo
    {
        public int status;
        public int slotNumber;

        public PhysicalDiskInfo Copy()
        {
            return (PhysicalDiskInfo)MemberwiseClone();
        }

        public PhysicalDiskInfo()
        {
        }

    }
}
