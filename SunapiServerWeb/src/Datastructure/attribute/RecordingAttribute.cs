/*
 * Fixed key strings for recording capability data: a category class with Support and Limit, two
 * support classes (RecordingSupportChannelAttributeName and RecordingSupportAttributeName) and a
 * limit class, with every key marked USER. Each key class builds its NameList and AccessLevelList
 * at static initialization by handing its own type and a new instance to AttributeUtility.
 * RecordingSupportAttributeName also carries two tables mapping each playback speed capability
 * value to a signed speed. One table holds the speed multiple and the other holds its reciprocal.
 */
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;

namespace SunapiServerWeb.Datastructure.attribute
{
    public class RecordingCategoryName
    {
        public RecordingCategoryName()
            : base()
        {

        }

        public static readonly String SUPPORT = "Support";
        public static readonly String LIMIT = "Limit";

        /// <summary>
        /// The category class derives only from object and has no AccessLevel attributes, so it
        /// builds a NameList but no AccessLevelList.
        /// </summary>
        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(RecordingCategoryName), new RecordingCategoryName());
    }



    /// <summary>
    /// None of this class's ten key texts repeats in RecordingSupportAttributeName; for example
    /// SearchBookmark here and Bookmark there are different strings.
    /// </summary>
    public class RecordingSupportChannelAttributeName : BaseSunapiAttributeName
    {
        public RecordingSupportChannelAttributeName()
            : base()
        {
        }
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_VIDEO_SUMMARY = "SearchVideoSummary";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String BACKUP = "Backup";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_CALENDAR = "SearchCalendar";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_TIMELINE = "SearchTimeline";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_EVENT = "SearchEvent";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_MOTION_GRID = "SearchMotionGrid";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_HEATMAP = "SearchHeatMap";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SMART_SEARCH = "SmartSearch";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String AI_SEARCH_TYPES = "AISearchTypes";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_BOOKMARK = "SearchBookmark";

        /// <summary>
        /// All ten per-channel keys are declared above, so textual initializer order has them
        /// assigned before this list and the dictionary below are built.
        /// </summary>
        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(RecordingSupportChannelAttributeName), new RecordingSupportChannelAttributeName());
        public static readonly Dictionary<String, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(RecordingSupportChannelAttributeName), new RecordingSupportChannelAttributeName());

    }

    /// <summary>
    /// Besides its 21 string keys, this class holds the two speed tables, which are Dictionary
    /// fields keyed by PLAYBACK_SPEED_CAP rather than String constants.
    /// </summary>
    public class RecordingSupportAttributeName : BaseSunapiAttributeName
    {
        public RecordingSupportAttributeName()
            : base()
        {
        }
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_POS = "SearchPOS";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_METADATA = "SearchMetadata";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_PERIOD = "SearchPeriod";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String RECORDING = "Recording";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MANUAL_RECORDING_START = "ManualRecordingStart";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MANUAL_RECORDING_STOP = "ManualRecordingStop";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String RECORDING_STATUS = "RecordingStatus";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String GET_PLAYBACK_AUTHORITY = "GetPlaybackAuthority";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String OVERLAPPED = "Overlapped";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String PLAYBACK_TYPE = "PlaybackType";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String PLAYBACK_SPEED = "PlaybackSpeed";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String ISCSI = "iSCSI";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String RAID = "RAID";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SEARCH_BY_UTC_TIME = "SearchByUTCTime";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String CONTINUOUS_PLAY_NVR = "ContinuousPlayNVR";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String FAILOVER_RECORDING = "FailOverRecording";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String RECORD_PRIORITY_ORDER = "RecordPriorityOrder";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String DUAL_TRACK_RECORDING = "DualTrackRecording";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String BOOKMARK = "Bookmark";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String DISTRIBUTED_RECORDING = "DistributedRecording";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String DISK_UTILITY = "DiskUtility";

        /// <summary>
        /// All 21 support keys are declared above, so each is assigned before this runs; the two
        /// speed tables below are initialized after both lists, as textual order dictates.
        /// </summary>
        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(RecordingSupportAttributeName), new RecordingSupportAttributeName());
        public static readonly Dictionary<String, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(RecordingSupportAttributeName), new RecordingSupportAttributeName());

        /// <summary>
        /// Maps each of the sixteen speed capability values to a signed speed multiple: reverse
        /// entries are negative, forward entries positive, and the magnitude doubles per step from
        /// 1 to 128. For example PLAYBACK_CAP_MBR4_FASTFORWARD8X gives 8 and
        /// PLAYBACK_CAP_MBR4_FASTREVERSE2X gives -2, while plain FORWARD and FASTREVERSE are the
        /// unit steps 1 and -1. An indexer lookup of a value not listed here throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<PLAYBACK_SPEED_CAP, double> SpeedCapList = new Dictionary<PLAYBACK_SPEED_CAP, double>
        {
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE128X, -128 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE64X, -64 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE32X, -32 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE16X, -16 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE8X, -8 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE4X, -4 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE2X, -2 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE, -1 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FORWARD, 1 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD2X, 2 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD4X, 4 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD8X, 8},
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD16X, 16},
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD32X, 32},
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD64X, 64 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD128X, 128 }
        };

        /// <summary>
        /// Uses the same sixteen keys as SpeedCapList but stores the reciprocal of each multiple
        /// with its sign kept, for example FASTFORWARD8X gives 1/8 = 0.125 and FASTREVERSE128X
        /// gives -1/128 = -0.0078125. The unit entries stay at 1 and -1, since the reciprocal of 1
        /// is 1. Every value is a power of two, so each is exact in a double and SpeedCapList[k] *
        /// SlowSpeedCapList[k] is exactly 1 for every key k, e.g. -128 * -0.0078125 = 1.
        /// </summary>
        public static Dictionary<PLAYBACK_SPEED_CAP, double> SlowSpeedCapList = new Dictionary<PLAYBACK_SPEED_CAP, double>
        {
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE128X, -0.0078125 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE64X, -0.015625 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE32X, -0.03125 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE16X, -0.0625 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE8X, -0.125 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE4X, -0.25 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE2X, -0.5 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTREVERSE, -1 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FORWARD, 1 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD2X, 0.5 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD4X, 0.25 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD8X, 0.125 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD16X, 0.0625 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD32X, 0.03125 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD64X, 0.015625 },
            {PLAYBACK_SPEED_CAP.PLAYBACK_CAP_MBR4_FASTFORWARD128X, 0.0078125 }
        };

    }

    public class RecordingLimitAttributeName : BaseSunapiAttributeName
    {
        public RecordingLimitAttributeName() : base() { }

        [AccessLevel(AccessLevelType.USER)]
        public static readonly String NUMBER_OF_STORAGE_DEVICES = "NumberOfStorageDevices";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_SMART_SEARCH_INCLUDE_AREAS = "MaxSmartSearchIncludeAreas";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_SMART_SEARCH_EXCLUDE_AREAS = "MaxSmartSearchExcludeAreas";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_SMART_SEARCH_LINES = "MaxSmartSearchLines";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_SMART_SEARCH_DAYS = "MaxSmartSearchDays";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_METADATA_SEARCH_DAYS = "MaxMetadataSearchDays";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_PLAYBACK_CHANNELS = "MaxPlaybackChannels";

        /// <summary>
        /// All seven limit keys are assigned before this runs, by textual initializer order; the
        /// dictionary below is built from its own new instance.
        /// </summary>
        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(RecordingLimitAttributeName), new RecordingLimitAttributeName());
        public static readonly Dictionary<String, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(RecordingLimitAttributeName), new RecordingLimitAttributeName());

    }
}
