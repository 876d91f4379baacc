/*
 * Carries one chosen set of video settings for a profile: single values for change type, codec
 * type, quality, compression, frame rate, bitrate control, bitrate and GOP size, plus one
 * resolution. Its JSON keys are the same ones VideoInfo and CodecInfo use for the matching values.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class VideoSetInfo : mediaserver.weldelor.objects.BaseObject
    {
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("Profile")]
        public uint m_nProfile;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("ChangedType")]
        public VIDEO_CHANGE_TYPE m_ChangedType;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CodecType")]
        public CODEC_TYPE m_CodecType;

        //Qaulity Value
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("QualityValue")]
        public ushort m_Quality;

        //Compress Value
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CompressValue")]
        public ushort m_nCompress;

        //FrameRate Value
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("FrameRateValue")]
        public uint m_FrameRate;

        //BitrateControl Value
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("BitrateControlValue")]
        public BITRATE_CONTROL_TYPE m_BitrateControl;

        //Bitrate Value
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("BitrateValue")]
        public uint m_Bitrate;

        //GOPSize Value
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("GOPSizeValue")]
        public ushort m_GOPSize;

        /// <summary>
        /// Under ResolutionInfoList this holds a single CameraResolution object, whereas CodecInfo
        /// uses that key for an array; it starts as a new instance, so it is not null by default.
        /// </summary>
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("ResolutionInfoList")]
        public CameraResolution m_Resolution = new CameraResolution();

    }
}
