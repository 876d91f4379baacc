using System;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// Recording schedule table; holds guids of ScheduleInfo entries rather than the schedules
    /// themselves.
    /// </summary>
    public class RecordSchedule : BaseConfig
    {
		/// <summary>
        /// 생성자.
        /// </summary>
        public RecordSchedule()
        {
            // Sets the config type after BaseConfig's parameterless constructor, since that
            // constructor takes no type.
            this.ConfigType = CONFIGURATION_TYPE.RECORD_SCHEDULE;
		}
        /// <summary>
        /// 생성자.
        /// </summary>
        ///  <param name="uuid">해당 Recordiing Schedule Table UUID</param>
        ///  <param name="parent_uuid">Media Server의 UUID</param>
        public RecordSchedule(System.Guid uuid, System.Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.RECORD_SCHEDULE) { }
        
        /// <summary>
        /// 테이블 리비젼 넘버
        /// 추후 공유자원 변경시 사용가능.
        /// </summary>
        public ulong m_nRevisionNumber = 0;

        /// <summary>
        /// 테이블 별 2주치의 Schedule Info Guid를 갖는 스케줄
        /// Index 1, 3, 5 = 현재 2주치
        /// Index 2, 4, 6 = 다음 2주치
        /// </summary>
        public System.Guid[] m_nRecordScheduleGuidArray = new System.Guid[6];
    }
}
