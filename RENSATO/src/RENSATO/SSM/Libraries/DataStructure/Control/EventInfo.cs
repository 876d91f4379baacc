/*
 * Holds the settings for one kind of event: how it is logged, its priority, display colour, name,
 * description, external key and flags for action, external use, display and a discard time in
 * seconds. A parameterless instance starts in use, at priority 5, white, with empty texts and the
 * default description on.
 */
using System.Drawing;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class EventInfo
    {
        public LOG_TYPE m_nLogType;
        public UNIT_TYPE m_nUnitType;
        public EVENT_USE_TYPE m_nUseType = EVENT_USE_TYPE.USE;
        public int m_nPriority = 5;
        public Color m_Color = Color.White;
        public string m_strName = "";
        public string m_strDescription = "";
        public bool m_bDefaultDescription = true;
        public string m_strExtKey = "";

        public bool m_bEventAction;
        public bool m_bExternal;
        public bool m_bDisplay;
        public int DiscardTimeBySecond;
        
        public EventInfo() { }

        /// <summary>
        /// Sets every field from its arguments, so none of the field initializers' defaults survive
        /// this path.
        /// </summary>
        public EventInfo(LOG_TYPE nLogType, UNIT_TYPE nUnitType, EVENT_USE_TYPE nUseType, int nPriority, Color color, string strName, string strDescription, bool bDefaultDescription, string strExtKey, bool bEventAction, bool bExternal, bool bDisplay, int discardTimeBySec)
        {
            m_nLogType = nLogType;
            m_nUnitType = nUnitType;
            m_nUseType = nUseType;
            m_Color = color;
            m_strName = strName;
            m_strDescription = strDescription;
            m_bEventAction = bEventAction;
            m_bExternal = bExternal;
            m_bDisplay = bDisplay;
            m_nPriority = nPriority;
            m_bDefaultDescription = bDefaultDescription;
            m_strExtKey = strExtKey;
            DiscardTimeBySecond = discardTimeBySec;
        }

        /// <summary>
        /// MemberwiseClone gives a shallow copy, which is fully independent here because every
        /// field is a value type or an immutable string.
        /// </summary>
        public EventInfo Copy()
        {
            return (EventInfo)this.MemberwiseClone();
        }
    }
}
