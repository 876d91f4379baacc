/*
 * Fixed key strings for media capability data: a category class with the Support and Limit keys, a
 * class of per-channel support keys and a class of per-channel limit keys. Every key in the two
 * channel classes is marked USER through its AccessLevel attribute. At static initialization each
 * class hands its own type and a fresh instance to AttributeUtility to build its NameList. The
 * channel classes also build an AccessLevelList, a dictionary keyed by string.
 */
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;

namespace SunapiServerWeb.Datastructure.attribute
{
    public class MediaCategoryName
    {
        public MediaCategoryName()
            : base()
        {
        }

        public static readonly String SUPPORT = "Support";
        public static readonly String LIMIT = "Limit";

        /// <summary>
        /// The category class derives only from object and carries no AccessLevel attributes, so it
        /// builds a NameList but no AccessLevelList.
        /// </summary>
        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(MediaCategoryName), new MediaCategoryName());
    }



    public class MediaSupportChannelAttributeName : BaseSunapiAttributeName
    {
        public MediaSupportChannelAttributeName()
            : base()
        {
        }
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String CHANNEL_AUDIO_OUTPUT = "ChannelAudioOutput";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String AUDIO_IN = "AudioIn";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String VIDEO_ENCODING_TYPE = "VideoEncodingType";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String AUDIO_ENCODING_TYPE = "AudioEncodingType";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String LIVE = "Live";
        /// <summary>
        /// The seven Stream keys and Protocol.SUNAPI carry their dot inside the string itself; the
        /// class stays flat, with no nested type per prefix.
        /// </summary>
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String STREAM_UDP = "Stream.UDP";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String STREAM_TCP = "Stream.TCP";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String STREAM_MULTICAST = "Stream.Multicast";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String STREAM_RTP_OVER_RTSP_OVER_TCP = "Stream.RTPOverRTSPOverTCP";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String STREAM_RTSP_OVER_HTTP = "Stream.RTSPOverHTTP";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String STREAM_RTSP_OVER_HTTPS = "Stream.RTSPOverHTTPS";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String STREAM_MULTI_PROFILES = "Stream.MultiProfiles";
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String PROTOCOL_SUNAPI = "Protocol.SUNAPI";

        /// <summary>
        /// Declared after all thirteen keys, so textual initializer order has each constant
        /// assigned when this runs; a key placed below this line would still be null at that
        /// moment.
        /// </summary>
        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(MediaSupportChannelAttributeName), new MediaSupportChannelAttributeName());
        public static readonly Dictionary<String, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(MediaSupportChannelAttributeName), new MediaSupportChannelAttributeName());
    }

    public class MediaLimitChannelAttributeName : BaseSunapiAttributeName
    {
        public MediaLimitChannelAttributeName()
            : base()
        {
        }
        [AccessLevel(AccessLevelType.USER)]
        public static readonly String MAX_PROFILE = "MaxProfile";


        /// <summary>
        /// The class holds a single key, MAX_PROFILE, marked USER; its list and dictionary are
        /// built the same way as in the support class.
        /// </summary>
        public static readonly List<String> NameList = AttributeUtility.GetValueStringList(typeof(MediaLimitChannelAttributeName), new MediaLimitChannelAttributeName());
        public static readonly Dictionary<String, AccessLevelType> AccessLevelList = AttributeUtility.GetAccessLevelList(typeof(MediaLimitChannelAttributeName), new MediaLimitChannelAttributeName());
    }
}
