/*
 * Describes a schedule with a type, a holiday switch and time ranges; each ScheduleObjectStubModel
 * holds its start and end times as strings, with a subtype.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class ScheduleStubModel : UnitStubModel
    {
        public long ScheduleType { get; set; }
        public bool UseHoliday { get; set; }
        public List<ScheduleObjectStubModel> ScheduleObject { get; set; }
    }

    public class ScheduleObjectStubModel
    {
        public string EndTime { get; set;}
        public string StartTime { get; set; }
        public long SubType { get; set; }
    }
}
