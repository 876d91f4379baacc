/*
 * Detail records held in MonitoringInfo's lists. MonitoringAppInfo has one application's name,
 * CPU, virtual bytes and private working set. MonitoringDiskInfo has one disk's name; total, free
 * and used space as UInt32; and averaged read/write bytes, queue lengths and seconds as Double.
 * MonitoringCameraInfo has one camera's status, two names, address, disk status, recording size,
 * frame rate, bitrate, auto-delete duration and channel type. Each passes ObjectType.COMMAND to
 * BaseObject and has a MemberwiseClone-based Copy.
 */
using System;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class MonitoringAppInfo : BaseObject
    {
        #region Public Member Variables
        public String m_strName = "";
        public Int32 m_nCpu = 0;
        public Double m_nVirtualBytes = 0;
        public Double m_nWorkingSetPrivate = 0;
        #endregion
        #region Public Member Functions
        /// <summary>
        /// Every field declared here is a value type or a string, so the copy's fields can change
        /// without touching the original.
        /// </summary>
        public MonitoringAppInfo Copy()
        {
            return (MonitoringAppInfo)this.MemberwiseClone();
        }
        #endregion
        public MonitoringAppInfo() : base(ObjectType.COMMAND) { }
    }

    [Serializable]
    public class MonitoringDiskInfo : BaseObject
    {
        #region Public Member Variables
        public String m_strName = "";
        public UInt32 m_nTotalSpace = 0;
        public UInt32 m_nFreeSpace = 0;
        public UInt32 m_nRsUseSpace = 0;
        public UInt32 m_nOtherUseSpace = 0;
        public Double m_nAvgDiskBytesRead = 0;
        public Double m_nAvgDiskBytesWrite = 0;
        public Double m_nAvgDiskReadQueueLength = 0;
        public Double m_nAvgDiskWriteQueueLength = 0;
        public Double m_nAvgDiskSecRead = 0;
        public Double m_nAvgDiskSecWrite = 0;
        #endregion
        #region Public Member Functions
        public MonitoringDiskInfo Copy()
        {
            return (MonitoringDiskInfo)this.MemberwiseClone();
        }
        #endregion
        public MonitoringDiskInfo() : base(ObjectType.COMMAND) { }
    }

    [Serializable]
    public class MonitoringCameraInfo : BaseObject
    {
        #region Public Member Variables
        public UInt64 m_nStatus = 0x00;
        /// <summary>
        /// Both names and the address default to null, unlike the empty-string names of the app and
        /// disk records.
        /// </summary>
        public String m_strName = null;
        public String m_strName2 = null;
        public String m_strAddress = null;
        public MONITORING_DISK_STATUS m_nDiskStatus;
        public Int32 m_nRecordWidth = 0;
        public Int32 m_nRecordHeight = 0;
        public Int32 m_nRecordFramerate = 0;
        public Int32 m_nRecordBitrate = 0;
        public Int32 m_nRecAutodelDuration = 0;
        public UInt64 m_nChannelType;
        #endregion
        #region Public Member Functions
        public MonitoringCameraInfo Copy()
        {
            return (MonitoringCameraInfo)this.MemberwiseClone();
        }
        #endregion
        public MonitoringCameraInfo() : base(ObjectType.COMMAND) { }
    }
}
