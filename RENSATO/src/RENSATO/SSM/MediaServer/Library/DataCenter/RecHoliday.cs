using RENSATO.SSM.Libraries.DataStructure;
using System;
using mediaserver.weldelor.objects;


namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
	/// <summary>
	/// Recoder Holiday Object
	/// 녹화기 홀리데이를 데이터베이스에 관리 하도록 구성
	/// </summary>
	public class RecHoliday : BaseObject
	{
		public RecHoliday(Guid uuid, Guid parent_uuid, CHANNEL_TYPE type) : base(uuid, parent_uuid, type)
		{
		}

		/// <summary>
		/// Stays DateTime.MinValue until a date is assigned.
		/// </summary>
		public DateTime m_tDate = DateTime.MinValue;
		public HOLIDAY_CYCLE_TYPE m_nCycleType;
	}
}
