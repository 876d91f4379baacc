/*
 * Carries a log search in both directions: the PARAMETER region holds the filters (device lists,
 * confirmation status, time type and window, start index and count, keyword, user, log id), and
 * the later fields hold report, history and backup options plus the results, namely per-type
 * counts, matched Log entries, a total count, and port, IP and token strings. Copy is shallow, so
 * a copy shares every list with the original.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class LogQuery : mediaserver.weldelor.objects.BaseObject
    {
        #region
        [Serializable]
        public class ResCount
        {
            public LOG_TYPE m_nType;
            public uint m_nCount; //응답 레코드 수
            public uint m_nNewCount; //신규 이벤트 건수를 저장하기 위한 변수
        }

        /// <summary>
        /// Wraps one LOG_TYPE; the parameterless constructor leaves it at the enum's default value.
        /// </summary>
        public class LogTypeInfo
        {
            public LOG_TYPE m_nType;
            public LogTypeInfo(LOG_TYPE nType) { m_nType = nType; }
            public LogTypeInfo() { }
        }
        #endregion


        /// <summary>
        /// Starts empty rather than null, like every list in this class.
        /// </summary>
        public List<LogTypeInfo> m_lstEvtTypeInfo = new List<LogTypeInfo>();
        #region PARAMETER
        public List<Guid> m_lstDevUuid = new List<Guid>();
        public List<Guid> m_lstDevUuidforAllCh = new List<Guid>();
        public CONFIRM_STATUS m_nStatus;
        public CONFIRM_TIME_TYPE m_nTimeType = CONFIRM_TIME_TYPE.OCCUR;

        public bool m_bLocalTime = false;
        /// <summary>
        /// Both bounds default to DateTime.MinValue until set.
        /// </summary>
        public DateTime m_tStart = new DateTime();
        public DateTime m_tEnd = new DateTime();
        public uint m_nResStartIndex = 0;
        /// <summary>
        /// A short, so at most 32767 records can be asked for at once, counted from
        /// m_nResStartIndex.
        /// </summary>
        public short m_nResCount = 0;

        public uint m_nKeyword;
        public string m_strKeyword = ""; //Keyword

        public string m_strUser = ""; ///사용자
        public string m_nLogUID = "";
        #endregion PARAMETER

        public bool m_bReport = false;
        public bool m_bHistory = false;
        public bool m_bLogBackup = false;
        public Guid m_nSMKey = Guid.Empty;
        public string m_strLogBackupFileName = "";
        public string m_strLogBackupFilePath = "";
        public List<ResCount> m_lstResCount = new List<ResCount>();
        public List<Log> m_lstLog = new List<Log>();

        public string m_xmlBuffer = "";
        public uint m_nTotalCount = 0;
        public string m_strResultEndTime = "";
        public string m_strToken = "";
        public int m_nPort = 0;
        public string m_strIp = "";
        public uint m_nSubType = 0;
        public EVENT_CONTEXT EventContext = null;

        public LogQuery Copy()
        {
            return (LogQuery)this.MemberwiseClone();
        }
    }
}
