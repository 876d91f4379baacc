using RENSATO.CALDAVIO.Libraries.DataStructure.Control;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// One event/action rule table: events in m_lstEvent trigger the actions in m_lstAction, with
    /// the flags and broadcast settings below applying to the whole table.
    /// </summary>
    public class EventActionTable : BaseConfig
    {
        /// <summary>
        /// 테이블 식별 번호
        /// </summary>
        public uint m_nTableID; //이벤트자체 식별 번호가 아님. 

        /// <summary>
        /// 사운드 유무
        /// </summary>
        public bool m_bSound;

        /// <summary>
        /// 메일 유무
        /// </summary>
        public bool m_bEmail;

        /// <summary>
        /// 팝업메시지 유무
        /// </summary>
        public bool m_bPopupMsg;

        /// <summary>
        /// Broadcast file index
        /// </summary>
        public uint m_nBroadcastFileIndex;

        /// <summary>
        /// Broadcast 파일 경로
        /// </summary>
        public string m_strBroadcastPath = "";

        /// <summary>
        /// Broadcast 파일 이름
        /// </summary>
        public string m_strBroadcastFileName = "";

        /// <summary>
        /// Broadcast Schedule guid
        /// </summary>
        public System.Guid m_nScheduleGuid;

        /// <summary>
        /// Event/Action 진행중에 관련 카메라가 Archiving하고 있다면 녹화 영상 보존 기간
        /// </summary>
        public uint m_nReturnTime;

        /// <summary>
        /// 사용할지 여부
        /// </summary>
        public bool m_bEnable = true;

        /// <summary>
        /// Alarm Level
        /// </summary>
        public uint m_nLevel = 2;

        /// <summary>
        /// Cross Event Composite Type
        /// </summary>
        public COMPOSITE_EVENT_TYPE m_nCompositeEventType;

        /// <summary>
        /// Cross Event OR Duration Time
        /// </summary>
        public uint m_nCompositeEventDurationTime;


        /// <summary>
        /// Base Event 리스트
        /// </summary>
        public System.Collections.Generic.List<BaseEvent> m_lstEvent = new System.Collections.Generic.List<BaseEvent>();

        /// <summary>
        /// Base Action 리스트
        /// </summary>
        public System.Collections.Generic.List<BaseAction> m_lstAction = new System.Collections.Generic.List<BaseAction>();

        /// <summary>
        /// Parameterless form leaves the uuid and parent uuid as BaseConfig sets them; only the
        /// config type is fixed here.
        /// </summary>
        public EventActionTable() : base(CONFIGURATION_TYPE.EVENTACTION_TABLE) { }
        public EventActionTable(System.Guid uuid, System.Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.EVENTACTION_TABLE) { }

        /// <summary>
        /// Event 기본 class.
        /// </summary>
        public class BaseEvent
        {
            /// <summary>
            /// EventaCtionList Identification Number
            /// </summary>
            public uint m_nEventID;

            /// <summary>
            /// Event guid
            /// </summary>
            public System.Guid m_Uuid;

            /// <summary>
            /// Event type
            /// </summary>
            public LOG_TYPE m_nUnitType;

        }

        /// <summary>
        /// Action 기본 class.
        /// </summary>
        public class BaseAction
        {
            /// <summary>
            /// EventaCtionList Identification Number
            /// </summary>
            public uint m_nActionID;

            /// <summary>
            /// Action guid
            /// </summary>
            public System.Guid m_Uuid;

            /// <summary>
            /// Action unit type
            /// </summary>
            public LOG_TYPE m_nUnitType;

        }

        /// <summary>
        /// 릴레이 아웃풋 class.
        /// </summary>
        public class RelayAction : BaseAction
        {
            /// <summary>
            /// 사용할지.
            /// </summary>
            public bool m_bUse = false;
        }

        /// <summary>
        /// 카메라 class.
        /// </summary>
        public class CameraAction : BaseAction
        {
            /// <summary>
            /// Preset 을 사용할지.
            /// </summary>
            public bool m_bPreset;

            /// <summary>
            /// Preset index
            /// </summary>
            public int m_nPresetIndex;

            /// <summary>
            /// Instant Viewer 띄울지.
            /// </summary>
            public uint m_bInstantViewer;

            /// <summary>
            /// Video export 할지
            /// </summary>
            public bool m_bVideoExport;

            /// <summary>
            /// Broadcast 사용할지
            /// </summary>
            public bool m_bBroadcast;

            /// <summary>
            /// Tour 사용할지.
            /// </summary>
            public bool m_bTour;

            /// <summary>
            /// Tour Index
            /// </summary>
            public int m_nTourIndex;

            /// <summary>
            /// Swing 사용할지
            /// </summary>
            public bool m_bSwing;

            /// <summary>
            /// Swing Index
            /// </summary>
            public int m_nSwingIndex;

            /// <summary>
            /// PresetGroup 사용할지
            /// </summary>
            public bool m_bGroup;

            /// <summary>
            /// PresetGroup Index
            /// </summary>
            public int m_nGroupIndex;

            /// <summary>
            /// 카메라 화면을 보여줄지
            /// </summary>
            public bool m_bShowThumbnail;

            /// <summary>
            /// 원격 녹화를 할지
            /// </summary>
            public bool m_bRecording;

            /// <summary>
            /// 원격 녹화 시간
            /// </summary>
            public uint m_nRecordingTime;
      
            /// <summary>
            /// 원격 녹화 중지
            /// </summary>
            public bool m_bRecordingStop;

            /// <summary>
            /// Shallow copy: value fields are duplicated, but reference fields of BaseAction and
            /// BaseConfig are shared with the source, so changing a shared object through the copy
            /// also changes the original.
            /// </summary>
            public CameraAction Copy()
            {
                // MemberwiseClone keeps the runtime type, so the cast to CameraAction cannot fail.
                return (CameraAction)MemberwiseClone();
            }
        }

    }
}
