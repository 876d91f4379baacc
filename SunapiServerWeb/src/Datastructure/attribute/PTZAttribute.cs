/*
 * Fixed key strings for PTZ capability data in two flat classes, one for per-channel support keys
 * and one for limit keys, with no category class here. Every key is marked USER through its
 * AccessLevel attribute. Each class builds its NameList and AccessLevelList once, at static
 * initialization, by passing its own type and a new instance to AttributeUtility. The instance
 * constructors only chain to BaseSunapiAttributeName.
 */
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;

namespace SunapiServerWeb.Datastructure.attribute
{
    public class PtzSupportSupportChannelAttributeName : BaseSunapiAttributeName
    {
        public PtzSupportSupportChannelAttributeName() : base() { }

        [AccessLevel(AccessLevelType.USER)]
        public static readonly String PRESET = "Preset";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String SWING = "Swing";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String GROUP = "Group";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String TRACE = "Trace";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String AUTO_RUN = "AutoRun";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String HOME = "Home";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String TOUR = "Tour";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String AREA_ZOOM = "AreaZoom";
        /// <summary>
        /// The Absolute and Continuous keys name an axis or its speed after the dot, for example
        /// Absolute.PanSpeed beside Absolute.Pan; the whole dotted text is the key.
        /// </summary>
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String ABSOLUTE_PAN = "Absolute.Pan";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String ABSOLUTE_TILT = "Absolute.Tilt";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String ABSOLUTE_ZOOM = "Absolute.Zoom";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String ABSOLUTE_PANSPEED = "Absolute.PanSpeed";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String ABSOLUTE_TILTSPEED = "Absolute.TiltSpeed";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String ABSOLUTE_ZOOMSPEED = "Absolute.ZoomSpeed";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String CONTINUOS_PAN = "Continuous.Pan";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String CONTINUOUS_TILT = "Continuous.Tilt";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String CONTINUOUS_ZOOM = "Continuous.Zoom";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String CONTINUOUS_FOCUS = "Continuous.Focus";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String CONTINUOUS_IRIS = "Continuous.Iris";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String CONTINUOUS_PAN_SPEED = "Continuous.PanSpeed";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String CONTINUOUS_TILT_SPEED = "Continuous.TiltSpeed";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String CONTINUOUS_ZOOM_SPEED = "Continuous.ZoomSpeed";
        /// <summary>
        /// The key text 3AxisPTZ starts with a digit, which no C# identifier may do, so field name
        /// and key text differ in word order here.
        /// </summary>
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String AXIS3_PTZ = "3AxisPTZ";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String DIGITAL_PTZ = "DigitalPTZ";

        /// <summary>
        /// All 24 support keys are declared above, and static initializers run in textual order, so
        /// each is assigned before this runs; a key declared after this line would still be null at
        /// that point.
        /// </summary>
        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(PtzSupportSupportChannelAttributeName), new PtzSupportSupportChannelAttributeName());
        /// <summary>
        /// Built from a second new instance, separate from the one passed for NameList; both
        /// initializers run once for the type.
        /// </summary>
        public static readonly Dictionary<String, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(PtzSupportSupportChannelAttributeName), new PtzSupportSupportChannelAttributeName());
    }

    public class PtzSupportLimitAttributeName : BaseSunapiAttributeName
    {
        public PtzSupportLimitAttributeName() : base() { }

        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_PRESET = "MaxPreset";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_GROUP_COUNT = "MaxGroupCount";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_TOUR_COUNT = "MaxTourCount";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_TRACE_COUNT = "MaxTraceCount";
        /// <summary>
        /// These two keys bound the contents of one group or one tour, beside the overall counts
        /// MaxGroupCount and MaxTourCount above.
        /// </summary>
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_PRESET_COUNT_PER_GROUP = "MaxPresetCountPerGroup";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_GROUP_COUNT_PER_TOUR = "MaxGroupCountPerTour";

        /// <summary>
        /// Same textual order rule: all six limit keys are assigned before this list and the
        /// dictionary below are built.
        /// </summary>
        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(PtzSupportLimitAttributeName), new PtzSupportLimitAttributeName());
        public static readonly Dictionary<String, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(PtzSupportLimitAttributeName), new PtzSupportLimitAttributeName());
    }
}
