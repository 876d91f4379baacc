/*
 * Describes a recording schedule with a revision and a list mapping event types to schedule UIDs.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class RecordScheduleStubModel : UnitStubModel
	{
		public long		Revision				{ get; set; }
		public List<RecordSchedultMappingData>	RecordingScheduleMapping { get; set; }
	}

	public class RecordSchedultMappingData
	{
		public long EventType { get; set; }
		public string ScheduleUID { get; set; }
	}
}
