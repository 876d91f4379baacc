/*
 * Describes video encoding options in three levels: VideoInfo holds the profile, a codec count,
 * the current codec id and a list of CodecInfo entries; each CodecInfo holds quality, compression,
 * frame rate, resolution, bitrate, GOP and crop settings with lists of allowed frame rates and
 * resolutions; each CameraResolution holds size, frame-rate and bitrate limits. Copy on each class
 * yields a copy sharing no list or object with the original. WriteJsonData walks the same tree,
 * each level writing its own properties while its caller wraps each child in a JSON object.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class VideoInfo : mediaserver.weldelor.objects.BaseObject
    {
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("Profile")]
        public uint m_nProfile;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CodecCount")]
        public ushort m_nCodecCount;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CurrentCodec")]
        public ushort m_nCurrentCodecID;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CodecInfoList")]
        public List<CodecInfo> m_lstCodecInfo = new List<CodecInfo>();

        public VideoInfo Copy()
        {
            // MemberwiseClone copies the value fields, but the list would still be shared, so it
            // is replaced below.
            var r = (VideoInfo)this.MemberwiseClone();

            var codecList = new List<CodecInfo>();
            // Each CodecInfo is cloned with its own Copy, which also rebuilds its lists, so two
            // codecs become a new two-element list of new objects and edits to the copy never
            // reach the original. A null m_lstCodecInfo makes this loop throw
            // NullReferenceException.
            foreach (var item in m_lstCodecInfo)
            {
                codecList.Add(item.Copy());
            }
            r.m_lstCodecInfo = codecList;

            return r;
        }
        /// <summary>
        /// Writes this object's properties into a JSON object the caller has already opened with
        /// WriteStartObject, since WritePropertyName is only valid inside one; the caller also
        /// closes it. Every field with a JsonProperty attribute is written under the same key that
        /// attribute names.
        /// </summary>
        public override void WriteJsonData(ref JsonWriter writer)
        {
            // The base class's properties come first, then TypeName, then this class's fields.
            base.WriteJsonData(ref writer);
            writer.WritePropertyName("TypeName");
            writer.WriteValue(TypeName);


            writer.WritePropertyName("Profile");
            writer.WriteValue(m_nProfile);
            // Written as stored: with two codecs in the list and m_nCodecCount left at 0, the
            // output holds CodecCount 0 next to a two-element array.
            writer.WritePropertyName("CodecCount");
            writer.WriteValue(m_nCodecCount);
            writer.WritePropertyName("CurrentCodec");
            writer.WriteValue(m_nCurrentCodecID);
            writer.WritePropertyName("CodecInfoList");
            writer.WriteStartArray();
            // Each codec gets its own start and end object here, because CodecInfo.WriteJsonData
            // writes only property pairs.
            foreach (var item in m_lstCodecInfo)
            {
                writer.WriteStartObject();
                item.WriteJsonData(ref writer);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
        }
    }

    /// <summary>
    /// One codec's settings and their ranges; unlike VideoInfo and CameraResolution, its
    /// constructor passes the COMMAND object type to the base.
    /// </summary>
    [Serializable]
    public class CodecInfo : mediaserver.weldelor.objects.BaseObject
    {
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CodecID")]
        public ushort m_nCodecID; //MediaInfo_NVR.h에서는 int 형이지만 사용하는 곳에서는 short 형으로 고정되어 있음..

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("ChangedType")]
        public VIDEO_CHANGE_TYPE m_ChangedType;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CodecType")]
        public CODEC_TYPE m_CodecType;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("QualityCount")]
        public ushort m_nQualityCount;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("QualityValue")]
        public ushort m_nQualityValue;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("QualityMin")]
        public ushort m_nQualityMin;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CompressCount")]
        public ushort m_nCompressCount;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CompressValue")]
        public ushort m_nCompressValue;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CompressMin")]
        public ushort m_nCompressMin;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("FrameRateCount")]
        public ushort m_nFrameRateCount;

        /// <summary>
        /// A uint, while entries in m_lstFrameRateInfo are ushort, so a value above 65535 here
        /// cannot appear in that list.
        /// </summary>
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("FrameRateValue")]
        public uint m_nFrameRateValue; 

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("ResolutionCount")]
        public ushort m_nResolutionCount;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("ResolutionValue")]
        public ushort m_nResolutionValue;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("BitrateControlCount")]
        public ushort m_nBitrateControlCount;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("BitrateControlValue")]
        public BITRATE_CONTROL_TYPE m_BitrateControlValue;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("BitrateValue")]
        public uint m_nBitrateValue;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("GOPSizeMin")]
        public ushort m_nGOPSizeMin;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("GOPSizeMax")]
        public ushort m_nGOPSizeMax;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("GOPSizeValue")]
        public ushort m_nGOPSizeValue;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("ProfileMode")]
        public uint m_ProfileMode;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("SensorResolutionWidth")]
        public ushort m_nSensorResolutionWidth;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("SensorResolutionHeight")]
        public ushort m_nSensorResolutionHeight;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CropMode")]
        public ushort m_nCropMode;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CropX")]
        public ushort m_nCropX;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CropY")]
        public ushort m_nCropY;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CropWidth")]
        public ushort m_nCropWidth;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("CropHeight")]
        public ushort m_nCropHeight;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("FrameRateInfoList")]
        public List<ushort> m_lstFrameRateInfo = new List<ushort>(); //24, 15, .. => List 

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("ResolutionInfoList")]
        public List<CameraResolution> m_lstResolutionInfo = new List<CameraResolution>(); // 960x480, 480..=> List


        public CodecInfo() : base(mediaserver.weldelor.objects.BaseObject.ObjectType.COMMAND) { }

        public CodecInfo Copy()
        {
            // The clone starts out sharing both lists with the original; each is replaced with a
            // new list below.
            var r = (CodecInfo)this.MemberwiseClone();

            var infoList = new List<ushort>();
            // Frame rates are ushort values, so adding each one copies it outright.
            foreach (var item in m_lstFrameRateInfo)
            {
                infoList.Add(item);
            }
            r.m_lstFrameRateInfo = infoList;

            var resolutionList = new List<CameraResolution>();
            // CameraResolution.Copy is a MemberwiseClone, which is enough there because its fields
            // are all ushort or uint; each resolution in the copy is therefore a separate object.
            foreach (var item in m_lstResolutionInfo)
            {
                resolutionList.Add(item.Copy());
            }
            r.m_lstResolutionInfo = resolutionList;

            return r;
        }
        /// <summary>
        /// Same contract as VideoInfo.WriteJsonData: the caller opens and closes the surrounding
        /// JSON object, and this method writes base properties, TypeName and then the codec fields.
        /// </summary>
        public override void WriteJsonData(ref JsonWriter writer)
        {
            base.WriteJsonData(ref writer);
            writer.WritePropertyName("TypeName");
            writer.WriteValue(TypeName);

            writer.WritePropertyName("CodecID");
            writer.WriteValue(m_nCodecID);

            writer.WritePropertyName("ChangedType");
            // Enum fields go through the JsonWriter.WriteValue(object) overload, since no
            // enum-specific overload exists.
            writer.WriteValue(m_ChangedType);

            writer.WritePropertyName("CodecType");
            writer.WriteValue(m_CodecType);

            writer.WritePropertyName("QualityCount");
            writer.WriteValue(m_nQualityCount);

            writer.WritePropertyName("QualityValue");
            writer.WriteValue(m_nQualityValue);

            writer.WritePropertyName("QualityMin");
            writer.WriteValue(m_nQualityMin);

            writer.WritePropertyName("CompressCount");
            writer.WriteValue(m_nCompressCount);

            writer.WritePropertyName("CompressValue");
            writer.WriteValue(m_nCompressValue);

            writer.WritePropertyName("CompressMin");
            writer.WriteValue(m_nCompressMin);

            writer.WritePropertyName("FrameRateCount");
            writer.WriteValue(m_nFrameRateCount);

            writer.WritePropertyName("FrameRateValue");
            writer.WriteValue(m_nFrameRateValue);

            writer.WritePropertyName("ResolutionCount");
            writer.WriteValue(m_nResolutionCount);

            writer.WritePropertyName("ResolutionValue");
            writer.WriteValue(m_nResolutionValue);

            // The two lists are written here, after ResolutionValue and before
            // BitrateControlCount, so the output order differs from the declaration order.
            writer.WritePropertyName("FrameRateInfoList");
            writer.WriteStartArray();
            // Frame rates are bare numbers, e.g. a list of 24 and 15 becomes [24,15].
            foreach (var item in m_lstFrameRateInfo)
            {                
                writer.WriteValue(item);
            }
            writer.WriteEndArray();

            writer.WritePropertyName("ResolutionInfoList");
            writer.WriteStartArray();
            // Each resolution is wrapped here in its own object, as CameraResolution.WriteJsonData
            // also writes only property pairs.
            foreach (var item in m_lstResolutionInfo)
            {
                writer.WriteStartObject();
                item.WriteJsonData(ref writer);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();

            writer.WritePropertyName("BitrateControlCount");
            writer.WriteValue(m_nBitrateControlCount);

            writer.WritePropertyName("BitrateControlValue");
            writer.WriteValue(m_BitrateControlValue);

            writer.WritePropertyName("BitrateValue");
            writer.WriteValue(m_nBitrateValue);

            writer.WritePropertyName("GOPSizeMin");
            writer.WriteValue(m_nGOPSizeMin);

            writer.WritePropertyName("GOPSizeMax");
            writer.WriteValue(m_nGOPSizeMax);

            writer.WritePropertyName("GOPSizeValue");
            writer.WriteValue(m_nGOPSizeValue);

            writer.WritePropertyName("ProfileMode");
            writer.WriteValue(m_ProfileMode);

            writer.WritePropertyName("SensorResolutionWidth");
            writer.WriteValue(m_nSensorResolutionWidth);

            writer.WritePropertyName("SensorResolutionHeight");
            writer.WriteValue(m_nSensorResolutionHeight);

            writer.WritePropertyName("CropMode");
            writer.WriteValue(m_nCropMode);

            writer.WritePropertyName("CropX");
            writer.WriteValue(m_nCropX);

            writer.WritePropertyName("CropY");
            writer.WriteValue(m_nCropY);

            writer.WritePropertyName("CropWidth");
            writer.WriteValue(m_nCropWidth);

            writer.WritePropertyName("CropHeight");
            writer.WriteValue(m_nCropHeight);

            
          
        }
    }

    /// <summary>
    /// Size, maximum frame rate and CBR/VBR bitrate bounds and defaults for one resolution; all
    /// fields are value types, so the MemberwiseClone in Copy is already a full copy.
    /// </summary>
    [Serializable]
    public class CameraResolution : mediaserver.weldelor.objects.BaseObject
    {
        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("Width")]
        public ushort m_nWidth;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("Height")]
        public ushort m_nHeight;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("MaxFramerate")]
        public uint m_nMaxFramerate; //Ex)720, 480, 240 고르세요. 뒤에표시해주는 숫자. 선택한 숫자까지만 화면 표시.

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("MinCBRBitrate")]
        public uint m_nMinCBRBitrate;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("MaxCBRBitrate")]
        public uint m_nMaxCBRBitrate;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("MinVBRBitrate")]
        public uint m_nMinVBRBitrate;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("MaxVBRBitrate")]
        public uint m_nMaxVBRBitrate;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("DefaultCBRBitrate")]
        public uint m_nDefaultCBRBitrate;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("DefaultVBRBitrate")]
        public uint m_nDefaultVBRBitrate;

        [MessageDistributor(MessageType.NvrSetting)]
        [JsonProperty("IsTruncated")]
        public ushort m_nIsTruncated; 

        /// <summary>
        /// Unlike CodecInfo, this constructor uses the base's parameterless constructor.
        /// </summary>
        public CameraResolution() {}

        public CameraResolution Copy()
        {
            return (CameraResolution)MemberwiseClone();
        }

        /// <summary>
        /// Writes base properties, TypeName, then the ten fields in declaration order, inside an
        /// object the caller opens and closes.
        /// </summary>
        public override void WriteJsonData(ref JsonWriter writer)
        {
            base.WriteJsonData(ref writer);
            writer.WritePropertyName("TypeName");
            writer.WriteValue(TypeName);

            writer.WritePropertyName("Width");
            writer.WriteValue(m_nWidth);

            writer.WritePropertyName("Height");
            writer.WriteValue(m_nHeight);

            writer.WritePropertyName("MaxFramerate");
            writer.WriteValue(m_nMaxFramerate);

            writer.WritePropertyName("MinCBRBitrate");
            writer.WriteValue(m_nMinCBRBitrate);

            writer.WritePropertyName("MaxCBRBitrate");
            writer.WriteValue(m_nMaxCBRBitrate);

            writer.WritePropertyName("MinVBRBitrate");
            writer.WriteValue(m_nMinVBRBitrate);

            writer.WritePropertyName("MaxVBRBitrate");
            writer.WriteValue(m_nMaxVBRBitrate);

            writer.WritePropertyName("DefaultCBRBitrate");
            writer.WriteValue(m_nDefaultCBRBitrate);

            writer.WritePropertyName("DefaultVBRBitrate");
            writer.WriteValue(m_nDefaultVBRBitrate);

            writer.WritePropertyName("IsTruncated");
            writer.WriteValue(m_nIsTruncated);

        }
    }    
}
