/*
 * A single log or event record naming the device and system it came from, its type and sub-type,
 * object and user names, keyword, description, result code and confirmation status, with several
 * time stamps and optional event context and extra data. Copy gives a shallow duplicate.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class Log : mediaserver.weldelor.objects.BaseObject
    {
        #region 
        public string m_nLogID = "";// GUID format : xxxxxxx-xxxxx-xxxxx-xxxxxx
        public Guid m_DeviceUuid = Guid.Empty;
        public Guid m_systemUuid = Guid.Empty;
        public uint m_nSubLogType;
        public LOG_TYPE m_nType;
        public string m_strName = ""; // Objcet Name // max 100 byte 
        public string m_strUser = ""; // Confirm User

        public uint m_nKeyword;
        public string m_strKeyword = ""; /// Keyword

        public string m_strDescription = "";


        /// <summary>
        /// Initializers run for each new instance, so m_tTime and m_tConfirmTime hold the UTC
        /// creation time and m_tLocalTime the local one until a caller overwrites them.
        /// </summary>
        public DateTime m_tTime = DateTime.UtcNow;        // UTC Time        
        public ulong m_nDeviceTime = 0;
        public DateTime m_tLocalTime = DateTime.Now;
        public RES_CODE m_nResCode;
        public CONFIRM_STATUS m_nStatus;

        public DateTime m_tConfirmTime = DateTime.UtcNow;
        public Guid m_nElementID = Guid.Empty;
        public string m_strLogMsg = ""; // SSM original log data.         
        private ulong playTimeTick = 0;

        public EVENT_CONTEXT EventContext = null;
        //Event
        public object m_evtExtraInfo = null;
        public ulong m_nSourceType;
        #endregion

        /// <summary>
        /// Only this constructor passes COMMAND to the base; Log(LOG_TYPE) relies on the base's
        /// parameterless constructor.
        /// </summary>
        public Log() : base(mediaserver.weldelor.objects.BaseObject.ObjectType.COMMAND) { }
        public Log(LOG_TYPE nType) 
        {
            m_nType = nType;
        }
        public Log Copy()
        {
            // Shallow: EventContext and m_evtExtraInfo stay shared with the original, while value
            // fields and strings are independent.
            return (Log)this.MemberwiseClone();
        }
        public ulong PlayTimeTick
        {
            get { return playTimeTick; }
            set { playTimeTick = value; }
        }

        public int m_bCallbackLog;
    }
}
