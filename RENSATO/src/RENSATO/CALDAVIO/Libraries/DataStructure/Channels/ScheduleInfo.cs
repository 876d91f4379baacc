using System;
using System.Collections.Generic;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// 스케쥴 정보 한개에 대한 클래스
    /// </summary>
    public class ScheduleInfo : BaseConfig
    {
        /// <summary>
        /// 생성자.
        /// </summary>
        public ScheduleInfo() : base(CONFIGURATION_TYPE.SCHEDULE_INFO)
        {
        }
        /// <summary>
        /// 스케줄 시간 싸이클
        /// </summary>
        public enum TIME_CYCLE
        {
            /// <summary>
            /// Values are stored by ordinal, so the order here must not change.
            /// </summary>
            Daily, // 월 ~ 금만 진행됨
            Weekly, // 매주 특정 요일만 진행됨
            Monthly, // 매달 특정날짜만 진행됨 ( 달력으로 진행해야함 )
            Holiday, // 사용자 정의 휴일만 진행됨 ( 달력으로 진행해야함 )
            Always, // 모든날짜 진행됨
            None, // 진행사항 없음
        }

        /// <summary>
        /// 스케줄 타임 싸이클
        /// </summary>
        public TIME_CYCLE m_nTimeCycle;

        /// <summary>
        /// 생성자.
        /// </summary>
        ///  <param name="uuid">해당 Recordiing Schedule Table UUID</param>
        ///  <param name="parent_uuid">Schedule Table 중 몇번째 인덱스에 속하는지에 대한 정보</param>
        public ScheduleInfo(System.Guid uuid, System.Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.SCHEDULE_INFO)
        {
        }

        /// <summary>
        /// 공휴일무시여부
        /// </summary>
        public bool m_bUseHolidaySchedule;

        /// <summary>
        /// 일별 스케쥴 구조체
        /// </summary>
        public class DailySchedule
        {
            /// <summary>
            /// 개별 일별 스케쥴 구조체
            /// </summary>
            public class DailyScheduleItem
            {
                /// <summary>
                /// Only the time of day is expected to matter; compare StartTime and EndTime by
                /// time, not by full date.
                /// </summary>
                public DateTime StartTime;
                public DateTime EndTime;
            }
            /// <summary>
            /// 하루에 대한 스케쥴
            /// </summary>
            public List<DailyScheduleItem> m_lstSchedule = new List<DailyScheduleItem>();
        }

        /// <summary>
        /// 일별 스케쥴
        /// </summary>
        public List<DailySchedule> m_lstSchedule = new List<DailySchedule>();// 0 : Monday, 1 : Tuesday... 


        /// <summary>
        /// 스케줄 데이트 정보
        /// </summary>
        public class ScheduleDateInfo
        {
            /// <summary>
            /// 스케줄 데이트 타입
            /// type 1 홀리데이: 특정 날짜
            /// type 2 멘탈리: 몇개월
            /// type 3 위클리: 몇 주의 몇요일
            /// type 4 데일리 몇일
            /// </summary>
            public ulong m_nType;
            /// <summary>
            /// 특정 날짜
            /// </summary>
            public DateTime m_nHolidayDate;
            /// <summary>
            /// 몇개월
            /// </summary>
            public uint m_nMonth = 0;
            /// <summary>
            /// 몇주에
            /// </summary>
            public uint m_nWeek = 0;
            /// <summary>
            /// 몇요일
            /// </summary>
            public uint m_nDayofWeek = 0;
            /// <summary>
            /// 몇일
            /// </summary>
            public uint m_nDay = 0;
        }
        /// <summary>
        /// 스케쥴 데이트 리스트
        /// </summary>
        public List<ScheduleDateInfo> m_lstScheduleDay = new List<ScheduleDateInfo>();
    }
}
