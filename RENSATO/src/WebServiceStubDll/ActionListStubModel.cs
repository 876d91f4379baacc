/*
 * Holds four independent lists of action settings, one per target kind: alarm outputs, cameras,
 * consoles and the system manager. Each nested entry type carries a WorkflowUID string, and the
 * alarm-out and camera entries also carry a TargetUID. The class has no logic and only shapes
 * data. None of its lists is initialized, so each stays null until set.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class ActionListStubModel
    {
        /// <summary>
        /// Null until assigned, so readers must check each of the four lists separately before
        /// iterating.
        /// </summary>
        public List<AlarmOutActionStubModel> AlarmOutAction { get; set; }

        public List<CameraActionStubModel> CameraAction { get; set; }

        public List<ConsoleActionStubModel> ConsoleAction { get; set; }

        public List<SystemManagerActionStubModel> SystemManagerAction { get; set; }

        public class AlarmOutActionStubModel
        {
            public string TargetUID { get; set; }
            public string WorkflowUID { get; set; }
            public int bAlarmOutEnable { get; set; }
        }

        public class CameraActionStubModel
        {
            public int PTZGroup { get; set; }
            public int PTZSwing { get; set; }
            public int PTZTouring { get; set; }

            public int ShowThumbnail { get; set; }
            public string TargetUID { get; set; }
            public int UseTalk { get; set; }
            public string WorkflowUID { get; set; }
            /// <summary>
            /// The b-prefixed members are declared int, not bool, so they hold whatever integer the
            /// caller stores.
            /// </summary>
            public int bInstantViewer { get; set; }
            public int bInstantViewerRecord { get; set; }

            public int eventRecordTimeSec { get; set; }

            public int nPresetIndex { get; set; }
            public int bRecordingStop { get; set; }
        }

        public class ConsoleActionStubModel
        {
            public string WorkflowUID { get; set; }
            public int bPopUp { get; set; }
            public int bSound { get; set; }
        }

        public class SystemManagerActionStubModel
        {
            public string WorkflowUID { get; set; }
            public int bEmail { get; set; }
        }

    }
}
