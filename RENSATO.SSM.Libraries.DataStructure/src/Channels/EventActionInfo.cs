/*
 * Holds the settings of one event action as public fields: its type and subtype, an identifier,
 * the target it applies to, sound playback options, and nested meta info. The meta info groups a
 * log object, an instant-viewer camera and recorder pair, and a list of Immervision presets with
 * pan, tilt and zoom values.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class EventActionInfo : BaseConfig
    {

        /// <summary>
        /// Both ids go to BaseConfig together with CONFIGURATION_TYPE.EVENTACTION, so every
        /// instance is tagged as an event action. The class declares no parameterless constructor.
        /// </summary>
        public EventActionInfo(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.EVENTACTION)
        { }

        public uint m_nActionType; // 액션 타입
        public uint m_nActionSubType; // 액션 서브 타입
        public string m_strID = ""; // 액션 아이디

        #region meta info
        public class MetaInfoType
        {
            public Control.Log m_Log = new Control.Log();
            public InstantViewerType m_InstantViewer = new InstantViewerType();
            public List<ImmervisionPresetInfo> m_lstImmvPresetInfo = new List<ImmervisionPresetInfo>();
        }
        /// <summary>
        /// Each instance creates its own meta info, so a new object's log, viewer and preset list
        /// are never null.
        /// </summary>
        public MetaInfoType m_MetaInfo = new MetaInfoType();
        #endregion

        #region target
        public class TargetType
        {
            public Guid m_Guid;
            public Guid m_ParentGuid;
            public uint m_nType;
        }
        public TargetType m_Target = new TargetType();
        #endregion

        #region instant viewer class

        /// <summary>
        /// meta info - instant viewer 
        /// </summary>
        public class InstantViewerType
        {
            public Guid m_cameraGuid;
            public Guid m_recorderGuid;
        }
        #endregion
        #region immervision class

        /// <summary>
        /// meta info - immervision
        /// </summary>
        public class ImmervisionPresetInfo
        {
            public Guid m_nCamGUID;
            public CAMERA_SUBTYPE m_nCamType;
            public uint m_nEventActionType;

            #region 프리셋 아이템
            public class PresetInfo
            {
                public uint m_nIsAbsolute;
                public uint m_nIndex;
                public float m_nPan;
                public float m_nTilt;
                public float m_nZoom;
            }
            public PresetInfo m_PresetInfo = new PresetInfo();
            #endregion
        }
        #endregion

        public string SoundFileIndex = "";
        /// <summary>
        /// Playback defaults to a single play unless another loop type is assigned.
        /// </summary>
        public SOUND_LOOP_TYPE SoundLoopType = SOUND_LOOP_TYPE.ONCE;

    }
}
