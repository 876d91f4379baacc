/*
 * Wraps recording schedules in one list under RecordingSchedule, null until set.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class RecordScheduleListStubModel
    {
        public List<RecordScheduleStubModel> RecordingSchedule { get; set; }
    }
}
