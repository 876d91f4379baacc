/*
 * Holds a codec description exchanged as JSON: every field carries a Newtonsoft JsonProperty name
 * and a MessageDistributor attribute tagged with HWAPI_MSG_GET_CODECINFO_REQ. CodecInfo keeps
 * scalar encoder settings plus two lists, one of ushort frame-rate entries and one of
 * CameraResolution entries. Copy builds an independent duplicate by cloning the object memberwise
 * and then rebuilding both lists, using CameraResolution.Copy for each resolution entry, so edits
 * to the copy's lists or their entries do not reach the original.
 */
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;      // for MessageDistributor and MessageType

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// Represents codec information.
    /// </summary>
    [System.Serializable]
    public class CodecInfo : BaseObj
    {
        /// <summary>
        /// Each field below pairs a JSON key, usually the field name without its m_n or m_ prefix,
        /// with the same MessageDistributor tag; a new field should follow the same two-attribute
        /// pattern to match its neighbours.
        /// </summary>
        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("CodecID")]
        public ushort m_nCodecID;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("ChangedType")]
        public VIDEO_CHANGE_TYPE m_ChangedType;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("CodecType")]
        public CODEC_TYPE m_CodecType;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("QualityCount")]
        public ushort m_nQualityCount;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("QualityValue")]
        public ushort m_nQualityValue;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("QualityMin")]
        public ushort m_nQualityMin;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("CompressCount")]
        public ushort m_nCompressCount;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("CompressValue")]
        public ushort m_nCompressValue;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("CompressMin")]
        public ushort m_nCompressMin;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("FrameRateCount")]
        public ushort m_nFrameRateCount;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("FrameRateValue")]
        public ushort m_nFrameRateValue;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("ResolutionCount")]
        public ushort m_nResolutionCount;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("ResolutionValue")]
        public ushort m_nResolutionValue;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("BitrateControlCount")]
        public ushort m_nBitrateControlCount;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("BitrateControlValue")]
        public BITRATE_CONTROL_TYPE m_BitrateControlValue;

        /// <summary>
        /// Bitrate is held as uint, wider than the ushort used by most other counters and values
        /// here, so it accepts up to 4294967295 rather than 65535.
        /// </summary>
        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("BitrateValue")]
        public uint m_nBitrateValue;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("GOPSizeMin")]
        public ushort m_nGOPSizeMin;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("GOPSizeMax")]
        public ushort m_nGOPSizeMax;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("GOPSizeValue")]
        public ushort m_nGOPSizeValue;

        /// <summary>
        /// Stored as a raw uint rather than an enum like CodecType or BitrateControlValue.
        /// </summary>
        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("ProfileMode")]
        public uint m_ProfileMode;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("SensorResolutionWidth")]
        public ushort m_nSensorResolutionWidth;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("SensorResolutionHeight")]
        public ushort m_nSensorResolutionHeight;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("CropMode")]
        public ushort m_nCropMode;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("CropX")]
        public ushort m_nCropX;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("CropY")]
        public ushort m_nCropY;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("CropWidth")]
        public ushort m_nCropWidth;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("CropHeight")]
        public ushort m_nCropHeight;

        /// <summary>
        /// Starts as an empty list, not null, so Copy can iterate it on a fresh object; with
        /// Newtonsoft's default object creation handling, deserializing into an existing instance
        /// adds items to this list rather than replacing it.
        /// </summary>
        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("FrameRateInfoList")]
        public List<ushort> m_lstFrameRateInfo = new List<ushort>();

        /// <summary>
        /// Same empty-list start as the frame-rate list; entries are CameraResolution objects,
        /// which Copy duplicates one by one.
        /// </summary>
        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("ResolutionInfoList")]
        public List<CameraResolution> m_lstResolutionInfo = new List<CameraResolution>();

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        public CodecInfo Copy()
        {
            // MemberwiseClone copies every ushort, uint and enum field by value but leaves both
            // list fields pointing at the original lists, which the steps below replace.
            CodecInfo codec = (CodecInfo)MemberwiseClone();

            // deep copy lists
            List<ushort> lstFrameRateInfo = new List<ushort>();
            // A null list here would throw NullReferenceException, so both lists must be non-null
            // whenever Copy is called.
            foreach (ushort nFrameRateInfo in m_lstFrameRateInfo)
            {
                lstFrameRateInfo.Add(nFrameRateInfo);
            }
            // Assigning the new list cuts the clone's link to the original; for example, adding 30
            // to the copy's list leaves the original's count unchanged.
            codec.m_lstFrameRateInfo = lstFrameRateInfo;

            List<CameraResolution> lstResolutionInfo = new List<CameraResolution>();
            foreach (CameraResolution camRes in m_lstResolutionInfo)
            {
                // Each entry is cloned too, otherwise both lists would hold the same
                // CameraResolution objects and setting m_nWidth on one would show in the other.
                lstResolutionInfo.Add(camRes.Copy());
            }
            codec.m_lstResolutionInfo = lstResolutionInfo;

            return codec;
        }
    }

    /// <summary>
    /// One resolution entry of CodecInfo: width, height, a maximum frame rate, minimum, maximum and
    /// default bitrates for CBR and VBR, and an IsTruncated value, serialized with the same
    /// attributes as CodecInfo.
    /// </summary>
    [System.Serializable]
    public class CameraResolution : BaseObj
    {
        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("Width")]
        public ushort m_nWidth;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("Height")]
        public ushort m_nHeight;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("MaxFramerate")]
        public uint m_nMaxFramerate;
         
        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("MinCBRBitrate")]
        public uint m_nMinCBRBitrate;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("MaxCBRBitrate")]
        public uint m_nMaxCBRBitrate;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("MinVBRBitrate")]
        public uint m_nMinVBRBitrate;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("MaxVBRBitrate")]
        public uint m_nMaxVBRBitrate;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("DefaultCBRBitrate")]
        public uint m_nDefaultCBRBitrate;

        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("DefaultVBRBitrate")]
        public uint m_nDefaultVBRBitrate;

        /// <summary>
        /// Kept as ushort, not bool, so its JSON form is a number.
        /// </summary>
        [MessageDistributor(MessageType.HWAPI_MSG_GET_CODECINFO_REQ)]
        [Newtonsoft.Json.JsonProperty("IsTruncated")]
        public ushort m_nIsTruncated;

        /// <summary>
        /// Creates a copy of this object (camera resolution).
        /// </summary>
        public CameraResolution Copy()
        {
            // A memberwise clone is a full copy here because every field of CameraResolution is a
            // ushort or uint value.
            return (CameraResolution)MemberwiseClone();
        }
    }
}
