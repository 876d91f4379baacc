/*
 * Defines the data passed around for log searches and log records. LogQuery carries the search
 * filter (time range, status, keyword, user, device lists, paging start and count) and also holds
 * results and counts such as m_lstLog, m_lstResCount and m_nTotalCount; its nested types describe
 * log types, per-type counts and failover history entries. Log is one record, inheriting
 * BaseCommand, with timestamps set at construction. Both Copy methods are shallow, so a copy
 * shares every list and object reference with its source.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class LogQuery : BaseObj
    {
        public enum SubCategory
        {
            Event = 0,
            ACS_ID = 1
        }

        /// <summary>
        /// Wraps one LOG_TYPE; the parameterless constructor leaves m_nType at the enum's zero
        /// value.
        /// </summary>
        public class LogTypeInfo
        {
            public LogTypeInfo(LOG_TYPE nType)
            {
                this.m_nType = nType;
            }

            public LogTypeInfo()
            {
                
            }

            public LOG_TYPE m_nType;
        }

        [Serializable]
        public class ResCount
        {
            public LOG_TYPE m_nType;
            public uint m_nCount;
            public uint m_nNewCount;
        }


        public class FailoverHistory
        {
            public string unitGuid;
            public string failOverParentGuid;
            public string failOverServerGuid;
            public long failOverTime;
            public long failBackTime;
        }

        public CONFIRM_TIME_TYPE m_nTimeType = CONFIRM_TIME_TYPE.OCCUR;
        public string m_strKeyword = "";
        public CONFIRM_STATUS m_nStatus;
        public string m_strUser = "";
        public bool m_bLocalTime = false;
        public DateTime m_tStart;
        public DateTime m_tEnd;
        public uint m_nResStartIndex = 0;
        /// <summary>
        /// Result count is a short, so it holds at most 32767, while the start index is a uint.
        /// </summary>
        public short m_nResCount = 0;
        public List<ResCount> m_lstResCount = new List<ResCount>();
        public uint m_nKeyword = 0;
        public List<LogTypeInfo> m_lstEvtTypeInfo = new List<LogTypeInfo>();
        public string m_nLogUID = "";
        public string m_strLogBackupFileName = "";
        public string m_strLogBackupFilePath = "";
        public uint m_nPlateDigit = 0;
        public List<Log> m_lstLog = new List<Log>();
        public string m_xmlBuffer = "";
        public bool m_bReport = false;
        public bool m_bHistory = false;

        public string m_strResultEndTime = "";
        public List<FailoverHistory> failoverHistoryList = new List<FailoverHistory>();
        public string m_strFederationInformation = "";
        public bool m_bLogBackup = false;

        public Guid m_nSMKey = Guid.Empty;

        public List<Guid> m_lstDevUuid = new List<Guid>();
        
        //All CH Query , Keyword(EventType) uuid list
        public List<Guid> m_lstDevUuidforAllCh = new List<Guid>();

        public uint m_nTotalCount = 0;
        public string m_strIp = "";
        public int m_nPort = 0;
        public bool IsFailBackServerQurey = false; //find log in failback server
        public bool isdetail = false;
        public bool isEndQuery = false;

        /// <summary>
        /// Shallow copy: m_lstLog, m_lstDevUuid and the other lists stay shared, so adding to a
        /// list on the copy also changes the original query.
        /// </summary>
        public LogQuery Copy()
        {
            return (LogQuery)MemberwiseClone();
        }

        /// <summary>
        /// FIND_SEC_NO_CH
        /// </summary>
        public uint m_nSubType = 0;

        public EVENT_CONTEXT EventContext;

    }

    [Serializable]
    public class Log : BaseCommand
    {
        public string m_nLogID = "";

        /// Key Word
        public uint m_nKeyword = 0;

        public LOG_TYPE m_nType;

        public Guid m_DeviceUuid = Guid.Empty;

        public uint m_nSubLogType = 0;

        public Guid m_systemUuid = Guid.Empty;

        public string m_strName = "";

        public string m_strUser = "";

        public string m_strKeyword = "";

        public string m_strDescription = "";

        public string m_strUserAddress = "";

        public string m_strSourceName = "";

        public string m_strSourceAddress = "";

        /// <summary>
        /// m_tTime and m_tConfirmTime take UTC and m_tLocalTime the local clock, each read when the
        /// Log is constructed, so the two kinds differ by about the machine's UTC offset.
        /// </summary>
        public DateTime m_tTime = DateTime.UtcNow;

        public DateTime m_tLocalTime = DateTime.Now;

        public ulong m_nDeviceTime = 0;

        public RES_CODE m_nResCode = RES_CODE.RES_CODE_NONE;
        public CONFIRM_STATUS m_nStatus = CONFIRM_STATUS.CONFIRM_STATUS_NONE;
        public DateTime m_tConfirmTime = DateTime.UtcNow;
        /// <summary>
        /// Typed as object; Copy keeps the same reference, so the clone and original share whatever
        /// is stored here.
        /// </summary>
        public object m_evtExtraInfo = null;

        public Guid m_nElementID = Guid.Empty;
        public ulong m_nSourceType = 0;

        public string m_strLogMsg = "";

        public int m_bCallbackLog = 0;

        private ulong playTimeTick = 0;


        public EVENT_CONTEXT EventContext;


        /// <summary>
        /// Plain wrapper over the private playTimeTick field with no checks.
        /// </summary>
        public ulong PlayTimeTick
        {
            get { return playTimeTick; }
            set { playTimeTick = value; }
        }

        public Log()
        {
        }

        /// <summary>
        /// Sets only the type; every other field keeps its initializer.
        /// </summary>
        public Log(LOG_TYPE nType)
        {
            m_nType = nType;
        }

        public Log Copy()
        {
            return (Log)MemberwiseClone();
        }
    }
}
