using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;
using RENSATO.CALDAVIO.Libraries.DataStructure.Controls;
using RENSATO.CALDAVIO.Libraries.DataStructure;
using RENSATO.CALDAVIO.Libraries.Controls;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// 하나의 Event/Action정보를 담는 Class.
    /// </summary>
    public class EventActionInfo : BaseConfig
    {


        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="uuid">EventAction uuid</param>
        /// <param name="parent_uuid">server uuid</param>
        public EventActionInfo(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.EVENTACTION) { }

        /// <summary>
        /// Action structure / DB 정보에 쓸 ID.
        /// </summary>
        public string m_strID = "";

        /// <summary>
        /// Action 타입. enum Action_IDX 참고.
        /// </summary>
        public uint m_nActionType;

        /// <summary>
        /// 서브 타입
        /// </summary>
        public uint m_nActionSubType;

        /// <summary>
        /// 아카이빙 정보.
        /// </summary>
        public MetaInfoType m_MetaInfo = new MetaInfoType();
        /// <summary>
        /// Grouping of archiving data for one event/action; every member is created non-null so
        /// callers can fill it in without null checks.
        /// </summary>
        public class MetaInfoType
        {
            /// <summary>
            /// log 정보.
            /// 각 구조체의 channel_uuid 나 event_internal_id 에 대응 되는 정보.
            /// </summary>
            public RENSATO.CALDAVIO.Libraries.DataStructure.Control.Log m_Log = new RENSATO.CALDAVIO.Libraries.DataStructure.Control.Log();

            /// <summary>
            /// Instant. metainfo 를 사용한다.
            /// </summary>
            public InstantViewerType m_InstantViewer = new InstantViewerType();

            /// <summary>
            /// Immvision preset info.
            /// </summary>
            public List<ImmervisionPresetInfo> m_lstImmvPresetInfo = new List<ImmervisionPresetInfo>();
        }
        /// <summary>
        /// Preset move for one camera triggered by the event; m_PresetInfo starts non-null.
        /// </summary>
        public class ImmervisionPresetInfo
        {
            /// <summary>
            /// 이벤트로 move 할 카메라 guid
            /// </summary>
            public Guid m_nCamGUID;

            /// <summary>
            /// 이벤트로 move 할 카메라 타입
            /// </summary>
            public CAMERA_SUBTYPE m_nCamType;

            /// <summary>
            /// 이벤트액션타입
            /// </summary>
            public uint m_nEventActionType;

            /// <summary>
            /// preset info
            /// </summary>
            public PresetInfo m_PresetInfo = new PresetInfo();
            /// <summary>
            /// Preset target; m_nIsAbsolute is a uint flag rather than bool, so compare against
            /// zero instead of assuming only 0 and 1 appear.
            /// </summary>
            public class PresetInfo
            {
                /// <summary>
                /// absolute 로 움직이는지.
                /// </summary>
                public uint m_nIsAbsolute;

                /// <summary>
                /// 프리셋 번호
                /// </summary>
                public uint m_nIndex;

                /// <summary>
                /// pan
                /// </summary>
                public float m_nPan;

                /// <summary>
                /// tilt
                /// </summary>
                public float m_nTilt;

                /// <summary>
                /// zoom
                /// </summary>
                public float m_nZoom;
            }
        }

        /// <summary>
        /// 인스턴트 뷰이어.
        /// </summary>
        public class InstantViewerType
        {
            /// <summary>
            /// 재생할 카메라 GUID
            /// </summary>
            public Guid m_cameraGuid;

            /// <summary>
            /// 재생할 레코더 GUID
            /// </summary>
            public Guid m_recorderGuid;
        }

        /// <summary>
        /// 타겟 정보. 공유 자원 체크에 필요함.
        /// action 과 object 에 같은 타입이 지정된 경우에 사용하는 타겟 정보.
        /// </summary>
        public TargetType m_Target = new TargetType();
        /// <summary>
        /// Identifies the shared resource the action targets; m_ParentGuid is the server controller
        /// owning m_Guid.
        /// </summary>
        public class TargetType
        {
            /// <summary>
            /// GUID
            /// </summary>
            public Guid m_Guid;

            /// <summary>
            /// server controller guid
            /// </summary>
            public Guid m_ParentGuid;

            /// <summary>
            /// TYPE. LOG_TYPE
            /// </summary>
            public uint m_nType;
        }
    }
}
