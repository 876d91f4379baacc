/*
 * Defines video profile messages. VideoProfileCtrl names a profile by name, codec and number, and
 * VideoProfile pairs a Guid list with a list of VideoProfileInfo. VideoProfileInfo holds one
 * camera's profile: resolution, caps, codecs, fisheye and PTZ settings, name, bitrate and Gov.
 * Besides the JsonProperty tags, VideoProfileInfo also writes itself by hand. ToJson opens an
 * object, WriteJsonData appends base properties and then its own, and the nested VideoResolution,
 * VideoInfo and FishEyeSubMenu write their members into objects the caller opens.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using mediaserver.weldelor.objects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class VideoProfileCtrl : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ProfileName")]
        public string m_strProfileName;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CodecType")]
        public CODEC_TYPE m_nCodecType;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ProfileNum")]
        public short m_nProfileNum;

        public VideoProfileCtrl() : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class VideoProfile : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("UuidList")]
        public List<Guid> m_lstUuid = new List<Guid>();

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ProfileInfoList")]
        public List<VideoProfileInfo> m_lstProfile = new List<VideoProfileInfo>();

        public VideoProfile() : base(ObjectType.COMMAND)
        {
        }
    }

    public class VideoProfileInfo : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CamUuid")]
        public Guid m_nCamUuid = Guid.Empty;


        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Profile")]
        public uint m_nProfile;


        /// <summary>
        /// Capability and CapabilityEx read and write the same m_nCapability field. Capability
        /// casts it to and from ENTITY_CAPABILITY, while CapabilityEx exposes the raw ulong. For
        /// example, setting CapabilityEx to 5 makes Capability return (ENTITY_CAPABILITY)5.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public ENTITY_CAPABILITY Capability
        {
            get { return (ENTITY_CAPABILITY)m_nCapability; }
            set { m_nCapability = (ulong)value; }
        }

        /// <summary>
        /// Tagged MessageType.Attribute, unlike the Command tag on the other members here.
        /// </summary>
        [MessageDistributor(MessageType.Attribute)]
        public ulong CapabilityEx
        {
            get { return m_nCapability; }
            set { m_nCapability = value; }
        }

        /// <summary>
        /// Width and Height are 16-bit unsigned, so each ranges from 0 to 65535, and the
        /// parameterless constructor leaves both at 0.
        /// </summary>
        public class VideoResolution
        {
            private ushort m_nWidth;
            private ushort m_nHeight;

            public VideoResolution()
            {
                m_nWidth = 0;
                m_nHeight = 0;
            }
            public VideoResolution(ushort nWidth, ushort nHeight)
            {
                m_nWidth = nWidth;
                m_nHeight = nHeight;
            }
            /// <summary>
            /// Writes only the Width and Height property pairs. The caller must already have opened
            /// a JSON object, as VideoProfileInfo.WriteJsonData does around the VideoResolution
            /// property.
            /// </summary>
            public void WriteJsonData(ref JsonWriter writer)
            {
                writer.WritePropertyName("Width");
                writer.WriteValue(this.Width);
                writer.WritePropertyName("Height");
                writer.WriteValue(this.Height);
            }

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Width")]
            public ushort Width
            {
                get { return m_nWidth; }
                set { m_nWidth = value; }
            }

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Height")]
            public ushort Height
            {
                get { return m_nHeight; }
                set { m_nHeight = value; }
            }
        }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("VideoResolution")]
        public VideoResolution m_VideoResolution = new VideoResolution();

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ResolutionCap")]
        public uint m_nResolutionCap;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("FrameRateCap")]
        public uint m_nFrameRateCap;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("QualityCap")]
        public uint m_nQualityCap;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("VideoCodec")]
        public CODEC_TYPE m_nVideoCodec;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("AudioCodec")]
        public CODEC_TYPE m_nAudioCodec;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("VideoInfo")]
        public VideoInfo m_VideoGetInfo = new VideoInfo();

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("FishEyeLensType")]
        public FISHEYE_LENS_TYPE m_nFisheyeLensType;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("PtzInstallType")]
        public PTZ_INSTALL_TYPE m_nInstType;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CamearViewMode")]
        public CAMERA_VIEW_MODE m_nCameraViewMode;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("FisEyeSubMenuList")]
        public List<FishEyeSubMenu> m_lstFishEyeSubMemu = new List<FishEyeSubMenu>();

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("FisheyeViewModeIndex")]
        public uint m_nFisheyeViewModeIndex;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Name")]
        public string m_strName;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Bitrate")]
        public uint m_nBitrate;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Gov")]
        public uint m_nGov;

        /// <summary>
        /// This field has no JsonProperty or MessageDistributor tag and WriteJsonData does not
        /// write it, but Copy carries it over.
        /// </summary>
        public string m_strOID;

        /// <summary>
        /// Backing store shared by Capability and CapabilityEx.
        /// </summary>
        protected UInt64 m_nCapability;

        public VideoProfileInfo() : base(ObjectType.COMMAND)
        {
        }

        /// <summary>
        /// Deep copy. MemberwiseClone shares every reference field, so the resolution, VideoInfo and
        /// each fisheye submenu are copied again here.
        /// </summary>
        public VideoProfileInfo Copy()
        {
            // MemberwiseClone already brings over the value fields, the strings and m_nCapability;
            // only the three reference members below are replaced.
            VideoProfileInfo clone = (VideoProfileInfo)MemberwiseClone();
            // Rebuilt from Width and Height, the only state VideoResolution holds.
            clone.m_VideoResolution = new VideoResolution(m_VideoResolution.Width, m_VideoResolution.Height);
            clone.m_VideoGetInfo = m_VideoGetInfo.Copy();
            // The new list keeps the source order, and each entry is that submenu's own Copy.
            List<FishEyeSubMenu> lstClone = new List<FishEyeSubMenu>();
            foreach (FishEyeSubMenu t in m_lstFishEyeSubMemu)
            {
                lstClone.Add(t.Copy());
            }
            clone.m_lstFishEyeSubMemu = lstClone;
            return clone;
        }

        /// <summary>
        /// Appends property pairs only, in a fixed order that ends with Gov before Bitrate, the
        /// reverse of their field order. The enclosing object belongs to the caller, as ToJson
        /// shows. Each key written for a field matches that field's JsonProperty name, so
        /// hand-written and attribute-driven JSON use the same keys.
        /// </summary>
        public override void WriteJsonData(ref JsonWriter writer)
        {
            // Base properties come first, so they lead every object this method fills.
            base.WriteJsonData(ref writer);

            // TypeName
            writer.WritePropertyName("TypeName");
            writer.WriteValue(this.TypeName);

            // Capability
            writer.WritePropertyName("Capability");
            // Written through the enum-typed Capability property, not the raw ulong.
            writer.WriteValue(this.Capability);

            // CamUuid
            writer.WritePropertyName("CamUuid");
            writer.WriteValue(this.m_nCamUuid);

            // Profile
            writer.WritePropertyName("Profile");
            writer.WriteValue(this.m_nProfile);

            // VideoResolution
            writer.WritePropertyName("VideoResolution");
            // This method opens and closes the nested object itself; VideoResolution.WriteJsonData
            // fills only its inside.
            writer.WriteStartObject();
            this.m_VideoResolution.WriteJsonData(ref writer);
            writer.WriteEndObject();

            // ResolutionCap
            writer.WritePropertyName("ResolutionCap");
            writer.WriteValue(this.m_nResolutionCap);

            // FrameRateCap
            writer.WritePropertyName("FrameRateCap");
            writer.WriteValue(this.m_nFrameRateCap);

            // QualityCap
            writer.WritePropertyName("QualityCap");
            writer.WriteValue(this.m_nQualityCap);

            // VideoCodec
            writer.WritePropertyName("VideoCodec");
            writer.WriteValue(this.m_nVideoCodec);

            // AudioCodec
            writer.WritePropertyName("AudioCodec");
            writer.WriteValue(this.m_nAudioCodec);

            // VideoInfo
            writer.WritePropertyName("VideoInfo");
            writer.WriteStartObject();
            this.m_VideoGetInfo.WriteJsonData(ref writer);
            writer.WriteEndObject();

            // FishEyeLensType
            writer.WritePropertyName("FishEyeLensType");
            writer.WriteValue(this.m_nFisheyeLensType);

            // PtzInstallType
            writer.WritePropertyName("PtzInstallType");
            writer.WriteValue(this.m_nInstType);

            // CamearViewMode
            writer.WritePropertyName("CamearViewMode");
            writer.WriteValue(this.m_nCameraViewMode);

            // FisEyeSubMenuList
            writer.WritePropertyName("FisEyeSubMenuList");
            // An empty list still writes FisEyeSubMenuList as an empty array, and each submenu
            // becomes its own object inside it.
            writer.WriteStartArray();
            foreach (FishEyeSubMenu submenu in m_lstFishEyeSubMemu)
            {
                writer.WriteStartObject();
                submenu.WriteJsonData(ref writer);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();

            // FisheyeViewModeIndex
            writer.WritePropertyName("FisheyeViewModeIndex");
            writer.WriteValue(this.m_nFisheyeViewModeIndex);

            // Name
            writer.WritePropertyName("Name");
            // A null m_strName is written as JSON null.
            writer.WriteValue(this.m_strName);

            // Gov
            writer.WritePropertyName("Gov");
            writer.WriteValue(this.m_nGov);

            // Bitrate
            writer.WritePropertyName("Bitrate");
            writer.WriteValue(this.m_nBitrate);
        }

        /// <summary>
        /// Returns one profile as JSON text. A StringWriter over a StringBuilder receives the
        /// output, the outer braces are written here around WriteJsonData's properties, and Close
        /// ends the writer before the builder is read. A null data throws NullReferenceException at
        /// the WriteJsonData call.
        /// </summary>
        public static string ToJson(VideoProfileInfo data)
        {
            StringBuilder sb = new StringBuilder();
            JsonWriter writer = new JsonTextWriter(new StringWriter(sb));

            writer.WriteStartObject();
            data.WriteJsonData(ref writer);
            writer.WriteEndObject();
            writer.Close();

            return sb.ToString();
        }
    }
}
