/*
 * MonitoringInfo is a snapshot of one monitored entry. It holds status, name, CPU, occurrence
 * time, total and used memory, network bytes sent and received, network usage and a channel type,
 * plus lists of per-application, per-disk and per-camera detail records. MonitoringInfoList
 * gathers several snapshots. Both pass ObjectType.COMMAND to BaseObject.
 */
using System;
using System.Collections.Generic;
using mediaserver.weldelor.mm;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class MonitoringInfo : BaseObject
    {
        #region Public Member Variables
        public UInt64 m_nStatus = 0;
        /// <summary>
        /// Null by default, unlike the app and disk detail names, which start as empty strings.
        /// </summary>
        public String m_strName = null;
        public Int32 m_nCpu = 0;
        public UInt64 m_nOccurenceTime = 0;
        public UInt32 m_nTotalMenory = 0;
        public UInt32 m_nMenory = 0;
        public Double m_nNetworkBytesSent = 0;
        public Double m_nNetworkBytesReceived = 0;
        public Double m_nNetworkUsage = 0;
        public UInt64 m_nChannelType;
        #endregion
        #region Public Member Functions
        /// <summary>
        /// Shallow copy: the three detail lists below are shared with the original. Those lists are
        /// still created at construction even though they are declared after this method.
        /// </summary>
        public MonitoringInfo Copy()
        {
            return (MonitoringInfo)this.MemberwiseClone();
        }

        public List<MonitoringAppInfo> m_lstMonitoringAppInfo = new List<MonitoringAppInfo>();
        public List<MonitoringDiskInfo> m_lstMonitoringDiskInfo = new List<MonitoringDiskInfo>();
        public List<MonitoringCameraInfo> m_lstMonitoringCameraInfo = new List<MonitoringCameraInfo>();
        #endregion

        public MonitoringInfo() : base(ObjectType.COMMAND) { }
    }

    [Serializable]
    public class MonitoringInfoList : BaseObject
    {
        #region Public Member Variables
        public List<MonitoringInfo> m_lstMonitoringInfo = new List<MonitoringInfo>();
        #endregion
        #region Public Member Functions
        public MonitoringInfoList Copy()
        {
            return (MonitoringInfoList)this.MemberwiseClone();
        }
        #endregion
        public MonitoringInfoList() : base(ObjectType.COMMAND) { }
    }
}
