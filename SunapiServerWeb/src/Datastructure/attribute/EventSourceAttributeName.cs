/*
 * Holds the string keys of event-source capability attributes, split into category names,
 * per-channel support names, support names and limit names. Each name class exposes its constants
 * plus a NameList and an AccessLevelList. AttributeUtility computes both lists once, when the
 * class is first used, from the class type and a fresh instance. The category class has only a
 * NameList. Every attribute constant shown carries AccessLevelType.USER.
 */
using System.Collections.Generic;
using SunapiServerWeb.Utility;

namespace SunapiServerWeb.Datastructure.attribute
{
    /// <summary>
    /// Category names used to group the support and limit attributes; unlike the other classes it
    /// has no AccessLevel attributes and no AccessLevelList.
    /// </summary>
    public class EventSourceCategoryName
    {
        public static readonly string SUPPORT = "Support";
        public static readonly string LIMIT = "Limit";
        public static readonly List<string> NameList = AttributeUtility.GetValueStringList(typeof(EventSourceCategoryName), new EventSourceCategoryName());
    }

    public class EventSourceSupportChannelAttributeName : BaseSunapiAttributeName
    {
        [AccessLevel(AccessLevelType.USER)]
        public static readonly string VIDEO_ANALYTICS = "VideoAnalytics";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string AUDIO_ANALYTICS = "AudioAnalytics";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string META_DATA = "Metadata";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string ADVANCED_MOTION_DETECTION = "AdvancedMotionDetection";

        /// <summary>
        /// Must stay below the string constants: static field initializers run in textual order, so
        /// the constants are already assigned before AttributeUtility is given this type; placed
        /// above them, they would still be null.
        /// </summary>
        public static readonly List<string> NameList
            = AttributeUtility.GetValueStringList(typeof(EventSourceSupportChannelAttributeName), new EventSourceSupportChannelAttributeName());

        /// <summary>
        /// A Dictionary from string to AccessLevelType, computed by a separate AttributeUtility
        /// call once NameList is set; it follows the same textual-order rule as NameList.
        /// </summary>
        public static readonly Dictionary<string, AccessLevelType> AccessLevelList
            = AttributeUtility.GetAccessLevelList(typeof(EventSourceSupportChannelAttributeName), new EventSourceSupportChannelAttributeName());
    }

    /// <summary>
    /// Mixes plain event-source names with dotted EventActions names; each dotted value, such as
    /// VA.MotionDetection.EventActions, is one whole string constant.
    /// </summary>
    public class EventSourceSupportAttributeName : BaseSunapiAttributeName
    {
        [AccessLevel(AccessLevelType.USER)]
        public static readonly string NETWORK_ALARM_INPUT = "NetworkAlarmInput";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string ALARM_INPUT = "AlarmInput";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string ALARM_OUTPUT = "AlarmOutput";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string AUDIO_DETECTION = "AudioDetection";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string NETWORK_DISCONNECT = "NetworkDisconnect";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string VIDEO_LOSS = "VideoLoss";

        /// <summary>
        /// Tampering, VA motion, defocus and fog detection appear only as EventActions keys, while
        /// NetworkAlarmInput and AlarmOutput appear only without one.
        /// </summary>
        [AccessLevel(AccessLevelType.USER)]
        public static readonly string TAMPERING_DETECTION_EVENTACTIONS = "TamperingDetection.EventActions";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string ALARM_INPUT_EVENT_ACTIONS = "AlarmInput.EventActions";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string AUDIO_DETECTION_EVENT_ACTIONS = "AudioDetection.EventActions";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string NETWORK_DISCONNECT_EVENT_ACTIONS = "NetworkDisconnect.EventActions";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string VIDEO_LOSS_EVENT_ACTIONS = "VideoLoss.EventActions";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string VA_MOTION_DETECTION_EVENT_ACTIONS = "VA.MotionDetection.EventActions";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string DEFOCUS_DETECTION_EVENT_ACTIONS = "DefocusDetection.EventActions";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string FOG_DETECTION_EVENT_ACTIONS = "FogDetection.EventActions";

        /// <summary>
        /// The same ordering rule as above applies, so new constants go above this line.
        /// </summary>
        public static readonly List<string> NameList
            = AttributeUtility.GetValueStringList(typeof(EventSourceSupportAttributeName), new EventSourceSupportAttributeName());

        public static readonly Dictionary<string, AccessLevelType> AccessLevelList
            = AttributeUtility.GetAccessLevelList(typeof(EventSourceSupportAttributeName), new EventSourceSupportAttributeName());
    }

    /// <summary>
    /// Holds the two limit names, MaxAlarmInput and MaxNetworkAlarmInput; its lists are built and
    /// ordered the same way as in the support classes.
    /// </summary>
    public class EventSourceLimitAttributeName : BaseSunapiAttributeName
    {
        [AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_ALARM_INPUT = "MaxAlarmInput";

        [AccessLevel(AccessLevelType.USER)]
        public static readonly string MAX_NETWORK_ALARM_INPUT = "MaxNetworkAlarmInput";

        public static readonly List<string> NameList
            = AttributeUtility.GetValueStringList(typeof(EventSourceLimitAttributeName), new EventSourceLimitAttributeName());

        public static readonly Dictionary<string, AccessLevelType> AccessLevelList
            = AttributeUtility.GetAccessLevelList(typeof(EventSourceLimitAttributeName), new EventSourceLimitAttributeName());
    }
}
