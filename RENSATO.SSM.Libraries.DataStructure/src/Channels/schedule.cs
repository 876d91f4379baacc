/*
 * Schedule, favorite and recording-schedule records. ScheduleInfo combines a time cycle, optional
 * dated entries and a list of daily lists of start and end times. Favorite holds a tile pattern
 * with per-tile camera and zoom arrays like Layout's. RecordSchedule keeps a revision number and
 * six schedule ids.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class ScheduleInfo : BaseConfig
    {
        public enum TIME_CYCLE
        {
            Daily = 0,
            Weekly,
            Monthly,
            Holiday,
            Always,
            None,
            // Names 023 DataService uses (appended).
            NONE = None,
            /// <summary>
            /// NONE and these two reuse earlier values (NONE 5, HOLIDAY 3, ADVANCED 1), so a switch
            /// cannot have separate cases for both names of a pair.
            /// </summary>
            HOLIDAY = Holiday,
            ADVANCED = Weekly,
            CUSTOM_DAY, // 018: extra dates merged into the schedule of the same UUID
        }
        /// <summary>Kind of a holiday date entry (023 DataService); sent as the value plus one.</summary>
        public enum ScheduleDateType
        {
            SPECIFIC_DATE = 0,
            INTERVAL_DATE = 1,
        }
        public TIME_CYCLE m_nTimeCycle = TIME_CYCLE.Daily;
        public bool m_bUseHolidaySchedule = false;

        public class ScheduleDateInfo
        {
            public uint m_nType;
            public DateTime m_nHolidayDate;
            public uint m_nMonth = 0;		// 매월의 경우 몇월(1 ~ 12)
            public uint m_nWeek = 0;         // 매주의 경우 몇번째 주(1 ~ 5)
            public uint m_nDayofWeek = 0;    // 매주의 경우 무슨 요일(1 ~ 7)
            public uint m_nDay = 0;          // 매달의 경우는 몇일 
        }
        public List<ScheduleDateInfo> m_lstScheduleDay = new List<ScheduleDateInfo>();


        public class DailySchedule
        {
            public class DailyScheduleItem
            {
                public DateTime StartTime;
                public DateTime EndTime;
            }
            public List<DailyScheduleItem> m_lstSchedule = new List<DailyScheduleItem>();
        }

        /// <summary>
        /// Nested lists: each DailySchedule holds any number of StartTime and EndTime pairs.
        /// </summary>
        public List<DailySchedule> m_lstSchedule = new List<DailySchedule>();

        public ScheduleInfo()
            : base(CONFIGURATION_TYPE.SCHEDULE_INFO)
        { }

        public ScheduleInfo(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.SCHEDULE_INFO)
        { }
    }
    public class Favorite : BaseConfig
    {
        #region 타일 패턴 

        public TilePatternData TilePatternData = TilePatternData.Base1x1;
        #endregion
        public Guid[] m_lstCamGUID = new Guid[DEF_VALUE.MAX_SCREEN_TILE_NUM];
        public DigitalZoomInfo[] m_lstDigitalZoomInfo = new DigitalZoomInfo[DEF_VALUE.MAX_SCREEN_TILE_NUM];

        /// <summary>
        /// The parameterless constructor passes no configuration type, unlike the two-Guid one,
        /// which passes FAVORITE.
        /// </summary>
        public Favorite() : base() { }

        public Favorite(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.FAVORITE)
        { }
    }
    public class RecordSchedule : BaseConfig
    {
        public uint m_nRevisionNumber = 0;
        /// <summary>
        /// Fixed at six slots, all Guid.Empty initially.
        /// </summary>
        public Guid[] m_nRecordScheduleGuidArray = new Guid[6];

        public RecordSchedule() : base()
        {
            // Set after base() because the parameterless base constructor receives no type.
            ConfigType = CONFIGURATION_TYPE.RECORD_SCHEDULE;
        }

        public RecordSchedule(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.RECORD_SCHEDULE)
        { }
    }
}
