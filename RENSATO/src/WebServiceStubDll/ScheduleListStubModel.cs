/*
 * Holds one HolidaySchedule object apart from the Schedule list; both start null.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class ScheduleListStubModel
    {
        public ScheduleStubModel HolidaySchedule { get; set; }
        public List<ScheduleStubModel> Schedule { get; set; }
    }
}
