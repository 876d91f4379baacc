/*
 * Describes an event-action rule. It lists the triggering events and the actions to run, along
 * with table-level options for sound, email, popup, broadcast, schedule, composite-event timing,
 * level and delay. The type is fixed to EVENTACTION_TABLE through BaseConfig. Events and actions
 * are identified by a numeric id, a unit Guid and a LOG_TYPE. Action subclasses add type-specific
 * flags such as camera presets, tours and recording.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class EventActionTable : BaseConfig
    {
        /// <summary>
        /// One triggering event, identified by event id, unit Guid and unit type.
        /// </summary>
        public class BaseEvent
        {
            public uint m_nEventID;
            public Guid m_Uuid;
            public LOG_TYPE m_nUnitType;

            public BaseEvent() { }
        }

        /// <summary>
        /// Common part of every action. m_lstAction is typed as BaseAction, so it can hold any of
        /// the subclasses below, and readers must check the runtime type to see the extra fields.
        /// </summary>
        public class BaseAction
        {
            public uint m_nActionID;
            public Guid m_Uuid;
            public LOG_TYPE m_nUnitType;

            public BaseAction() { }
        }

        public class CmdAction : BaseAction
        {
            public bool m_bCmd;

            public CmdAction() { }
        }

        public class CgiAction : BaseAction
        {
            public bool m_bCgi;

            public CgiAction() { }
        }

        public class RelayAction : BaseAction
        {
            public bool m_bUse;
            public RelayAction() { }
        }

        /// <summary>
        /// Camera-side reactions: preset, tour, swing and group indexes, instant viewer, export,
        /// broadcast, thumbnail and timed recording.
        /// </summary>
        public class CameraAction : BaseAction
        {
            public bool m_bPreset;
            public int m_nPresetIndex;
            public UInt32 m_bInstantViewer;
            public bool m_bVideoExport;
            public bool m_bBroadcast;
            public bool m_bTour;
            public int m_nTourIndex;

            public bool m_bSwing;
            public int m_nSwingIndex;

            public bool m_bGroup;
            public int m_nGroupIndex;

            public bool m_bShowThumbnail;

            public bool m_bRecording;
            public UInt32 m_nRecordingTime;
            public bool m_bRecordingStop;

            /// <summary>
            /// Every field here and in BaseAction is a value type, so the clone is fully
            /// independent of the original.
            /// </summary>
            public CameraAction Copy()
            {
                return (CameraAction)MemberwiseClone();
            }
        }

        public UInt32 m_nTableID;
        /// <summary>
        /// Both lists start empty and are filled by callers.
        /// </summary>
        public List<BaseEvent> m_lstEvent = new List<BaseEvent>();
        public List<BaseAction> m_lstAction = new List<BaseAction>();
        public bool m_bSound;
        public String m_strSoundPath = "";
        public String m_strSoundFileName = "";
        public UInt32 m_nSoundFileIndex = 0;
        public UInt32 m_nSoundPlayType;
        public bool m_bEmail;
        public bool m_bPopupMsg;
        public String m_strBroadcastPath = "";
        public String m_strBroadcastFileName = "";
        public UInt32 m_nBroadcastFileIndex = 0;
        public Guid m_nScheduleGuid = new Guid();
        public bool m_bEnable = true;
        public UInt32 m_nReturnTime;
        public COMPOSITE_EVENT_TYPE m_nCompositeEventType;
        public UInt32 m_nCompositeEventDurationTime = 0;
        public UInt32 m_nLevel = 2;
        public long m_nCreateTime;
        public int m_ruleType;
        public string m_timeExpression;
        public bool m_bLayoutPopup;
        public Guid m_LayoutPopupGuid = Guid.Empty;
        public String m_strCommand = "";
        public String m_strCgi = "";
        public int m_nDelayTimeSec = 0;

        /// <summary>
        /// Leaves the uuid and parent as BaseObj sets them; the overload below assigns both.
        /// </summary>
        public EventActionTable() : base(CONFIGURATION_TYPE.EVENTACTION_TABLE)
        {
        }

        public EventActionTable(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.EVENTACTION_TABLE)
        {
        }
    };
};
