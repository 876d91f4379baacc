/*
 * Holds workflow settings: name, description, depth, level, type, schedule ID, timing values and
 * talk file fields.
 */
using System;

namespace WebServiceStubDll
{
    public class WorkflowInfoStubModel
    {
        public int Depth { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// bEnable is an int, not a bool, and this class does not restrict it to 0 or 1.
        /// </summary>
        public int bEnable { get; set; }
        public int Duration { get; set; }
        public int Level { get; set; }
        public string Name { get; set; }
        public string NameExt { get; set; }
        public string Option { get; set; }
        /// <summary>
        /// Duration and ReturnTime are plain ints with no unit fixed here.
        /// </summary>
        public int ReturnTime { get; set; }
        public string ScheduleID { get; set; }
        /// <summary>
        /// TalkFileName and TalkIndex are separate fields, and nothing here checks one against the
        /// other.
        /// </summary>
        public string TalkFileName { get; set; }
        public int TalkIndex { get; set; }
        public int Type { get; set; }
        public string WorkflowUID { get; set; }
    }
}
