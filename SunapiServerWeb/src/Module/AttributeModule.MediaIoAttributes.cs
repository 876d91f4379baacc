/*
 * Builds SUNAPI attribute entries, each a name, a value type, a value and the caller's access
 * level, for media-channel support, media-channel limits, IO support and limits, and recording
 * limits and support. The list builders either walk a whole name list or take one requested name,
 * call the matching single-attribute builder, and drop any null results. Each single-attribute
 * builder checks its input and throws SunapiException with a status code when the input is bad. It
 * then fills the value from the camera's capability bitmasks, network info, profile list, Config
 * or a fixed constant. Finally it returns null when the user group's permission maps to NoLevel
 * for that attribute, which hides the entry from the response.
 */
using Nancy;
using Nancy.Extensions;
using Nancy.Helpers;
using Services.DataService;
using SunapiServerWeb.Datastructure;
using SunapiServerWeb.Datastructure.attribute;
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;
using System.Text;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace SunapiServerWeb.Module
{
    public partial class AttributeModule : NancyModule
    {
        #region GET /media/support/channel
        /// <summary>
        /// Answers one media-support question for a video camera. Checks run in a fixed order: a
        /// null or non-video unit fails with InvalidParameter before the name is looked at, so a
        /// bad unit and a bad name together report InvalidParameter. userGroup must be non-null
        /// because its permission is read unconditionally.
        /// </summary>
        private SunapiAttribute GetMediaSupportChannelAttribute(UserGroup userGroup, BaseUnit unit, string attribute)
        {
            if (unit == null || unit.ChannelType != CHANNEL_TYPE.CHANNEL_TYPE_VIDEO)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            // A null, empty or unlisted name is reported as RequestedParameterIsNotFound rather
            // than InvalidParameter, so clients can tell an unknown attribute from a bad channel.
            if (string.IsNullOrEmpty(attribute) || !(MediaSupportChannelAttributeName.NameList.Contains(attribute)))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            // A unit can pass the video-channel check and still not be a Camera; that case is
            // treated as an invalid parameter, not as a missing one.
            Camera camera = unit as Camera;

            if (camera == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            // The user group's numeric permission is converted once, and every branch below uses
            // it to look up the access level for its own attribute name.
            AccessLevelType accessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            if (attribute == MediaSupportChannelAttributeName.CHANNEL_AUDIO_OUTPUT)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // A capability test such as (Capability & F) == F is true only when every bit of F
                // is set. For the line-out flag, the value is TRUE when that bit is present and
                // FALSE otherwise.
                sunapiAttribute.Value = ((camera.Capability & AUDIO_CAP.AUDIO_CAP_LINE_OUT) == AUDIO_CAP.AUDIO_CAP_LINE_OUT) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == MediaSupportChannelAttributeName.AUDIO_IN)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                sunapiAttribute.Value = ((camera.Capability & AUDIO_CAP.AUDIO_CAP_MIC_IN) == AUDIO_CAP.AUDIO_CAP_MIC_IN) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == MediaSupportChannelAttributeName.VIDEO_ENCODING_TYPE)
            {
                // Builds a comma-terminated list of supported video codecs in the fixed order
                // MJPEG, H264, H265. For example, a mask holding the MJPEG and H265 bits gives
                // "MJPEG,H265,". A mask with none of the three bits gives an empty string.
                StringBuilder sb = new StringBuilder();
                sb.Append((((int)camera.m_nVideoCodecCap & (int)VIDEO_CODEC.VIDEO_CODEC_MJPEG) == (int)VIDEO_CODEC.VIDEO_CODEC_MJPEG) ? "MJPEG," : "");
                sb.Append((((int)camera.m_nVideoCodecCap & (int)VIDEO_CODEC.VIDEO_CODEC_H264) == (int)VIDEO_CODEC.VIDEO_CODEC_H264) ? "H264," : "");
                sb.Append((((int)camera.m_nVideoCodecCap & (int)VIDEO_CODEC.VIDEO_CODEC_H265) == (int)VIDEO_CODEC.VIDEO_CODEC_H265) ? "H265," : "");

                // The value is typed ENUM and passed on exactly as built, trailing comma included.
                sunapiAttribute.Type = SunapiAttribute.ValueType.ENUM;
                sunapiAttribute.Value = sb.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == MediaSupportChannelAttributeName.AUDIO_ENCODING_TYPE)
            {
                // Same pattern as the video codecs, but over the audio codec mask, producing
                // tokens in the order AAC, G711, G723, G726.
                StringBuilder sb = new StringBuilder();
                sb.Append((((int)camera.m_nAudioCodecCap & (int)AUDIO_CODEC.AUDIO_CODEC_HTS_AAC) == (int)AUDIO_CODEC.AUDIO_CODEC_HTS_AAC) ? "AAC," : "");
                // Any one of the three G711 flags produces a single "G711," token, so a mask with
                // both the A-law and the u-law bits still lists G711 only once.
                sb.Append(((int)camera.m_nAudioCodecCap & (int)AUDIO_CODEC.AUDIO_CODEC_G711) == (int)AUDIO_CODEC.AUDIO_CODEC_G711 ||
                    ((int)camera.m_nAudioCodecCap & (int)AUDIO_CODEC.AUDIO_CODEC_G711A) == (int)AUDIO_CODEC.AUDIO_CODEC_G711A ||
                    ((int)camera.m_nAudioCodecCap & (int)AUDIO_CODEC.AUDIO_CODEC_G711U) == (int)AUDIO_CODEC.AUDIO_CODEC_G711U ? "G711," : "");
                sb.Append(((int)camera.m_nAudioCodecCap & (int)AUDIO_CODEC.AUDIO_CODEC_G723) == (int)AUDIO_CODEC.AUDIO_CODEC_G723 ? "G723," : "");
                // The "G726," token is added when any of the four flags tested here is set. It
                // appears at most once, whatever number of them are present.
                sb.Append(((int)camera.m_nAudioCodecCap & (int)AUDIO_CODEC.AUDIO_CODEC_ADPCM_IMA) == (int)AUDIO_CODEC.AUDIO_CODEC_ADPCM_IMA ||
                    ((int)camera.m_nAudioCodecCap & (int)AUDIO_CODEC.AUDIO_CODEC_GSM) == (int)AUDIO_CODEC.AUDIO_CODEC_GSM ||
                    ((int)camera.m_nAudioCodecCap & (int)AUDIO_CODEC.AUDIO_CODEC_ADPCM_DVI) == (int)AUDIO_CODEC.AUDIO_CODEC_ADPCM_DVI ||
                    ((int)camera.m_nAudioCodecCap & (int)AUDIO_CODEC.AUDIO_CODEC_ADPCM_YAMAHA) == (int)AUDIO_CODEC.AUDIO_CODEC_ADPCM_YAMAHA ? "G726," : "");

                // When the mask has none of the tested bits, the value is an empty string, not a
                // missing entry.
                sunapiAttribute.Type = SunapiAttribute.ValueType.ENUM;
                sunapiAttribute.Value = sb.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == MediaSupportChannelAttributeName.LIVE)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // Liveness is read from the same Capability field and enum used for the audio
                // flags above, tested against its live bit.
                sunapiAttribute.Value = ((camera.Capability & AUDIO_CAP.AUDIO_CAP_LIVE) == AUDIO_CAP.AUDIO_CAP_LIVE) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == MediaSupportChannelAttributeName.STREAM_UDP)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // The four streaming-transport answers below each mask the same m_nMedProtocolType
                // field separately with their own MEDIA_PROTOCOL_TYPE value. Because each test is
                // independent, the field alone decides which of them come back TRUE.
                sunapiAttribute.Value = (((int)camera.NetInfo.m_nMedProtocolType & (int)MEDIA_PROTOCOL_TYPE.MEDIA_PROTOCOL_UDP_ONLY) == (int)MEDIA_PROTOCOL_TYPE.MEDIA_PROTOCOL_UDP_ONLY) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == MediaSupportChannelAttributeName.STREAM_TCP)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                sunapiAttribute.Value = (((int)camera.NetInfo.m_nMedProtocolType & (int)MEDIA_PROTOCOL_TYPE.MEDIA_PROTOCOL_TCP_ONLY) == (int)MEDIA_PROTOCOL_TYPE.MEDIA_PROTOCOL_TCP_ONLY) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == MediaSupportChannelAttributeName.STREAM_MULTICAST)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                sunapiAttribute.Value = (((int)camera.NetInfo.m_nMedProtocolType & (int)MEDIA_PROTOCOL_TYPE.MEDIA_PROTOCOL_MULTICAST) == (int)MEDIA_PROTOCOL_TYPE.MEDIA_PROTOCOL_MULTICAST) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == MediaSupportChannelAttributeName.STREAM_RTSP_OVER_HTTP)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // The RTSP-over-HTTP answer is driven by the RTSP_ONLY protocol value.
                sunapiAttribute.Value = (((int)camera.NetInfo.m_nMedProtocolType & (int)MEDIA_PROTOCOL_TYPE.MEDIA_PROTOCOL_RTSP_ONLY) == (int)MEDIA_PROTOCOL_TYPE.MEDIA_PROTOCOL_RTSP_ONLY) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == MediaSupportChannelAttributeName.STREAM_MULTI_PROFILES)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                sunapiAttribute.Value = ((camera.Capability & AUDIO_CAP.AUDIO_CAP_MULTI_PROFILE) == AUDIO_CAP.AUDIO_CAP_MULTI_PROFILE) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == MediaSupportChannelAttributeName.PROTOCOL_SUNAPI)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // Unlike the bitmask tests, this is an exact equality on the device protocol type,
                // so any other protocol value reports FALSE.
                sunapiAttribute.Value = (camera.NetInfo.m_nDevProtocolType == DEVICE_PROTOCOL_TYPE.DEV_PROTOCOL_SUNAPI) ? BOOLEAN.TRUE : BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaSupportChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }

            // Filtering happens after the value is built. A user whose level maps to NoLevel gets
            // null, and the list builders skip null entries, so the attribute silently disappears
            // rather than raising an error.
            if (sunapiAttribute.AccessLevel == AccessLevelAttribute.NoLevel)
            {
                return null;
            }

            return sunapiAttribute;
        }
        #endregion

        #region GET /media/limit/channel
        /// <summary>
        /// Resolves a video channel number to its unit, then delegates to the unit overload.
        /// Negative numbers fail with InvalidParameter, while a non-negative number with no
        /// matching unit fails with RequestedParameterIsNotFound.
        /// </summary>
        private List<SunapiAttribute> GetMediaLimitChannelAttributeList(UserGroup userGroup, int chNum, string attribute = null)
        {
            if (chNum < 0)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            BaseUnit unit = SunapiTypeConverter.GetUnitByChannelNumber(CHANNEL_TYPE.CHANNEL_TYPE_VIDEO, chNum);

            if (unit == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            // The resolved unit is non-null here; the overload still repeats the null check for
            // callers that pass a unit directly.
            return GetMediaLimitChannelAttributeList(userGroup, unit, attribute);
        }

        /// <summary>
        /// With a null or empty attribute, returns every media-limit attribute the user may see.
        /// With a name, returns at most that one entry. An unknown name is not filtered here: the
        /// single-attribute builder throws, so the whole request fails.
        /// </summary>
        private List<SunapiAttribute> GetMediaLimitChannelAttributeList(UserGroup userGroup, BaseUnit unit, string attribute = null)
        {
            List<SunapiAttribute> sunapiAttributeList = new List<SunapiAttribute>();

            if (unit == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            if (string.IsNullOrEmpty(attribute))
            {
                // Names whose access level is NoLevel come back null and are skipped, so the list
                // can be shorter than NameList or even empty.
                foreach (string attr in MediaLimitChannelAttributeName.NameList)
                {
                    SunapiAttribute sunapiAttribute = GetMediaLimitChannelAttribute(userGroup, unit, attr);

                    if (sunapiAttribute != null)
                    {
                        sunapiAttributeList.Add(sunapiAttribute);
                    }
                }
            }
            else
            {
                SunapiAttribute sunapiAttribute = GetMediaLimitChannelAttribute(userGroup, unit, attribute);

                if (sunapiAttribute != null)
                {
                    sunapiAttributeList.Add(sunapiAttribute);
                }
            }

            return sunapiAttributeList;
        }

        /// <summary>
        /// Same validation order as the support builder: channel type first, then name, then the
        /// Camera cast.
        /// </summary>
        private SunapiAttribute GetMediaLimitChannelAttribute(UserGroup userGroup, BaseUnit unit, string attribute)
        {
            if (unit == null || unit.ChannelType != CHANNEL_TYPE.CHANNEL_TYPE_VIDEO)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            if (string.IsNullOrEmpty(attribute) || !(MediaLimitChannelAttributeName.NameList.Contains(attribute)))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            Camera camera = unit as Camera;

            if (camera == null)
            {
                throw new SunapiException(SunapiHttpStatusCode.InvalidParameter);
            }

            AccessLevelType accessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            if (attribute == MediaLimitChannelAttributeName.MAX_PROFILE)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                // The profile limit is the number of profiles currently on the camera, written as
                // a decimal string. For example, a camera holding three profiles reports "3".
                sunapiAttribute.Value = camera.m_lstProfile.Count.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(MediaLimitChannelAttributeName.AccessLevelList, attribute, accessLevelType);
            }

            // Hidden from users whose permission yields NoLevel for this name.
            if (sunapiAttribute.AccessLevel == AccessLevelAttribute.NoLevel)
            {
                return null;
            }

            return sunapiAttribute;
        }
        #endregion

        #region GET /iosupport
        /// <summary>
        /// Works the same way as the media-limit list: an empty attribute enumerates all IO-support
        /// names, and a named attribute yields zero or one entry or throws if the name is not
        /// listed. No unit is involved, so these answers do not depend on a channel.
        /// </summary>
        private List<SunapiAttribute> GetIOSupportAttributeList(UserGroup userGroup, string attribute = null)
        {
            List<SunapiAttribute> sunapiAttributeList = new List<SunapiAttribute>();

            if (string.IsNullOrEmpty(attribute))
            {
                foreach (string attr in IOSupportAttributeName.NameList)
                {
                    SunapiAttribute sunapiAttribute = GetIOSupportAttribute(userGroup, attr);

                    if (sunapiAttribute != null)
                    {
                        sunapiAttributeList.Add(sunapiAttribute);
                    }
                }
            }
            else
            {
                SunapiAttribute sunapiAttribute = GetIOSupportAttribute(userGroup, attribute);

                if (sunapiAttribute != null)
                {
                    sunapiAttributeList.Add(sunapiAttribute);
                }
            }

            return sunapiAttributeList;
        }

        /// <summary>
        /// Only the name and the user group are checked here. The values below are fixed constants,
        /// not read from any device.
        /// </summary>
        private SunapiAttribute GetIOSupportAttribute(UserGroup userGroup, string attribute)
        {
            if (string.IsNullOrEmpty(attribute) || !(IOSupportAttributeName.NameList.Contains(attribute)))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            AccessLevelType accessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            if (attribute == IOSupportAttributeName.RS485)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // RS485 support is always reported as TRUE.
                sunapiAttribute.Value = BOOLEAN.TRUE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(IOSupportAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == IOSupportAttributeName.ALARM_RESET)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.BOOL;
                // Alarm reset support is always reported as FALSE.
                sunapiAttribute.Value = BOOLEAN.FALSE;
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(IOSupportAttributeName.AccessLevelList, attribute, accessLevelType);
            }

            if (sunapiAttribute.AccessLevel == AccessLevelAttribute.NoLevel)
            {
                return null;
            }

            return sunapiAttribute;
        }

        /// <summary>
        /// Mirrors the IO-support list, using the IO-limit name list and builder.
        /// </summary>
        private List<SunapiAttribute> GetIOLimitAttributeList(UserGroup userGroup, string attribute = null)
        {
            List<SunapiAttribute> sunapiAttributeList = new List<SunapiAttribute>();

            if (string.IsNullOrEmpty(attribute))
            {
                foreach (string attr in IOLimitAttributeName.NameList)
                {
                    SunapiAttribute sunapiAttribute = GetIOLimitAttribute(userGroup, attr);

                    if (sunapiAttribute != null)
                    {
                        sunapiAttributeList.Add(sunapiAttribute);
                    }
                }
            }
            else
            {
                SunapiAttribute sunapiAttribute = GetIOLimitAttribute(userGroup, attribute);

                if (sunapiAttribute != null)
                {
                    sunapiAttributeList.Add(sunapiAttribute);
                }
            }

            return sunapiAttributeList;
        }

        /// <summary>
        /// Limits come from the Config values, so they are the same for every caller; only
        /// visibility depends on the user group.
        /// </summary>
        private SunapiAttribute GetIOLimitAttribute(UserGroup userGroup, string attribute)
        {
            if (string.IsNullOrEmpty(attribute) || !(IOLimitAttributeName.NameList.Contains(attribute)))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            AccessLevelType accessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            if (attribute == IOLimitAttributeName.MAX_ALARM_OUTPUT)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                // The maximum alarm-output count is Config.MaxAlarmOut rendered as a decimal
                // string.
                sunapiAttribute.Value = Config.MaxAlarmOut.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(IOLimitAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == IOLimitAttributeName.MAX_AUX)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                // The maximum aux count is Config.MaxAux rendered as a decimal string.
                sunapiAttribute.Value = Config.MaxAux.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(IOLimitAttributeName.AccessLevelList, attribute, accessLevelType);
            }

            if (sunapiAttribute.AccessLevel == AccessLevelAttribute.NoLevel)
            {
                return null;
            }

            return sunapiAttribute;
        }
        #endregion

        #region GET /recording/limit
        /// <summary>
        /// Has no single-name path: it always walks the whole recording-limit name list and keeps
        /// the entries the user may see.
        /// </summary>
        private List<SunapiAttribute> GetRecordingLimitAttributeList(UserGroup userGroup)
        {
            List<SunapiAttribute> sunapiAttributeList = new List<SunapiAttribute>();

            foreach (string attr in RecordingLimitAttributeName.NameList)
            {
                SunapiAttribute sunapiAttribute = GetRecordingLimitAttribute(userGroup, attr);

                if (sunapiAttribute != null)
                {
                    sunapiAttributeList.Add(sunapiAttribute);
                }
            }

            return sunapiAttributeList;
        }

        /// <summary>
        /// Unlike the other single-attribute builders, this one only rejects a null or empty name.
        /// It does not check the name against RecordingLimitAttributeName.NameList before building.
        /// </summary>
        private SunapiAttribute GetRecordingLimitAttribute(UserGroup userGroup, string attribute)
        {
            if (string.IsNullOrEmpty(attribute))
            {
                throw new SunapiException(SunapiHttpStatusCode.RequestedParameterIsNotFound);
            }

            AccessLevelType accessLevelType = AccessLevelConverter.GetAccessLevel(userGroup.m_nPermission);

            SunapiAttribute sunapiAttribute = new SunapiAttribute(attribute);

            if (attribute == RecordingLimitAttributeName.NUMBER_OF_STORAGE_DEVICES)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                // Every recording limit below is reported as the string "0", typed INT.
                sunapiAttribute.Value = 0.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingLimitAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == RecordingLimitAttributeName.MAX_SMART_SEARCH_INCLUDE_AREAS)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = 0.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingLimitAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == RecordingLimitAttributeName.MAX_SMART_SEARCH_EXCLUDE_AREAS)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = 0.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingLimitAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == RecordingLimitAttributeName.MAX_SMART_SEARCH_LINES)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = 0.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingLimitAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == RecordingLimitAttributeName.MAX_SMART_SEARCH_DAYS)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = 0.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingLimitAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == RecordingLimitAttributeName.MAX_METADATA_SEARCH_DAYS)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = 0.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingLimitAttributeName.AccessLevelList, attribute, accessLevelType);
            }
            else if (attribute == RecordingLimitAttributeName.MAX_PLAYBACK_CHANNELS)
            {
                sunapiAttribute.Type = SunapiAttribute.ValueType.INT;
                sunapiAttribute.Value = 0.ToString();
                sunapiAttribute.AccessLevel = BaseSunapiAttributeName.GetCurrentAccessLevel(RecordingLimitAttributeName.AccessLevelList, attribute, accessLevelType);
            }

            // The same NoLevel filter applies, so a recording limit can be hidden per user group
            // even though its value is constant.
            if (sunapiAttribute.AccessLevel == AccessLevelAttribute.NoLevel)
            {
                return null;
            }

            return sunapiAttribute;
        }
        #endregion

        #region GET /recording/support
        /// <summary>
        /// Walks the whole recording-support name list and collects the non-null entries, following
        /// the same pattern as the recording-limit list.
        /// </summary>
        private List<SunapiAttribute> GetRecordingSupportAttributeList(UserGroup userGroup)
        {
            List<SunapiAttribute> sunapiAttributeList = new List<SunapiAttribute>();

            foreach (string attr in RecordingSupportAttributeName.NameList)
            {
                SunapiAttribute sunapiAttribute = GetRecordingSupportAttribute(userGroup, attr);

                if (sunapiAttribute != null)
                {
                    sunapiAttributeList.Add(sunapiAttribute);
                }
            }

            // An empty list is a valid result when the user group may see none of the names.
            return sunapiAttributeList;
        }
        #endregion
    }
}
