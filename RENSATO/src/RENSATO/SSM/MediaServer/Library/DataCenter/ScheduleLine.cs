using RENSATO.SSM.Libraries.DataStructure;
using System;
using mediaserver.weldelor.objects;


namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
	/// <summary>
	/// Recoder Schedule Object
	/// 녹화기 스케줄을 데이터베이스에 관리 하도록 구성
	/// </summary>
	public class ScheduleLine : BaseObject
	{
		public ScheduleLine(Guid uuid, Guid parent_uuid, CHANNEL_TYPE type) : base(uuid, parent_uuid, type)
		{
		}

		public int m_bUseHoliday;
		public REC_SCHEDULE_TYPE m_ScheduleType;
		/// <summary>
		/// Start and end are kept as separate hour and minute ints. No range check is done here.
		/// </summary>
		public int m_nDayOfWeek;
		public int m_nEndHour;
		public int m_nEndMin;
		public int m_nStartHour;
		public int m_nStartMin;
	}

}
