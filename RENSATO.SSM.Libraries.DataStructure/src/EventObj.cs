using System;
using System.Collections.Generic;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// An event passed between managers (BaseMan.OnEventEx / OnEvent): the event type, the
    /// objects it concerns and its times. Shaped like RequestObj, which carries requests.
    /// </summary>
    [Serializable]
    public class EventObj
    {
        public EventObj() { }
        public EventObj(EVENT_TYPE nEvent) { m_nCommand = nEvent; }
        public EventObj(EVENT_TYPE nEvent, SUB_EVENT_TYPE nSubEvent) { m_nCommand = nEvent; m_nSubCommand = nSubEvent; }

        public EVENT_TYPE m_nCommand;
        public SUB_EVENT_TYPE m_nSubCommand;
        public EVENT_CONTEXT m_nEventContext;

        public Guid m_Uuid;
        public Guid m_ParentUuid;

        public int m_nParam;
        public int m_nParam2;
        public uint m_nSessID;
        public RES_CODE m_nResCode;

        /// <summary>Id and confirm status of the log entry the event comes from.</summary>
        public string m_nLogID = "";
        public CONFIRM_STATUS m_nStatus;

        /// <summary>Event time.</summary>
        public DateTime m_tEvent;
        /// <summary>Device time of the event, in ticks.</summary>
        public long m_tDeviceEvent;
        /// <summary>Local time of the event.</summary>
        public DateTime m_tLocalEvent;

        public List<BaseObject> m_lstData = new List<BaseObject>();

        /// <summary>
        /// Named event parameters (keys: EVENT_PARAM_KEY).
        /// </summary>
        public Dictionary<string, string> m_lstTempParam = new Dictionary<string, string>();

        public string EventName
        {
            get { return m_nCommand.ToString(); }
        }

        /// <summary>
        /// The parameter's value, or "" when the event does not carry it.
        /// </summary>
        public string GetEventParam(string key)
        {
            string value;
            if (key != null && m_lstTempParam.TryGetValue(key, out value) && value != null)
                return value;
            return "";
        }

        /// <summary>
        /// The parameter as a number, or 0 when it is missing or not a number.
        /// </summary>
        public int GetEventParamAsInt(string key)
        {
            int value;
            return int.TryParse(GetEventParam(key), out value) ? value : 0;
        }

        /// <summary>
        /// The list and the parameters are new, the data objects in them shared.
        /// </summary>
        public EventObj Copy()
        {
            EventObj newObj = (EventObj)this.MemberwiseClone();
            newObj.m_lstData = new List<BaseObject>(m_lstData);
            newObj.m_lstTempParam = new Dictionary<string, string>(m_lstTempParam);
            return newObj;
        }
    }

    /// <summary>
    /// Names of the event parameters (EventObj.GetEventParam).
    /// </summary>
    public static class EVENT_PARAM_KEY
    {
        public static readonly string OBJECT_TYPE = "objectType";
        public static readonly string EV_DIR = "evDir";
        public static readonly string MISSING_FRAME_DAILY_USED_CNT_SAVE = "missingFrameDailyUsedCntSave";
        public static readonly string DEFOCUS_DAILY_USED_CNT_SAVE = "defocusDailyUsedCntSave";
    }

    /// <summary>
    /// A site: a group of units below a management server (Domain).
    /// </summary>
    [Serializable]
    public class Site : BaseUnit
    {
        public Site(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.SITE) { }

        public Site(Site site) : base(site)
        {
            this.Description = site.Description;
            this.SystemGuid = site.SystemGuid;
            this.IsTopSite = site.IsTopSite;
        }

        /// <summary>Uuid of the system (Domain) the site belongs to.</summary>
        public Guid SystemGuid;
        public bool IsTopSite;

        /// <summary>Order of the site's devices (023 DataService.NotifyOrdering).</summary>
        public List<Ordering> m_lstOrdering = new List<Ordering>();

        public class Ordering
        {
            public Guid m_nDeviceID;
            public uint m_nOrderingNumber;
        }
    }
}
