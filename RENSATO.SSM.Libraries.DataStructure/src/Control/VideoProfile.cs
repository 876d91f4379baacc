/*
 * Defines the video profile messages. VideoProfileCtrl picks one profile by name, codec and
 * number, and VideoProfile pairs a uuid list with a list of VideoProfileInfo entries.
 * VideoProfileInfo describes one stream profile's capabilities, codecs, lens and view settings,
 * resolution, bitrate and GOV. It deep-copies its reference-typed members through Copy and writes
 * itself into an already open JSON object through WriteJsonData. Its capability bits live in one
 * protected field that is reached through two properties.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class VideoProfileCtrl : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ProfileName")]
        public string m_strProfileName;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CodecType")]
        public CODEC_TYPE m_nCodecType;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ProfileNum")]
        public Int16 m_nProfileNum;
    }

    [Serializable]
    public class VideoProfile : BaseCommand
    {
        /// <summary>
        /// Both lists start empty, and the class does not tie their lengths or order together.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("UuidList")]
        public List<Guid> m_lstUuid = new List<Guid>();

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ProfileInfoList")]
        public List<VideoProfileInfo> m_lstProfile = new List<VideoProfileInfo>();
    }

    public class VideoProfileInfo : BaseObj
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Profile")]
        public uint m_nProfile;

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
        [JsonProperty("FishEyeLensType")]
        public FISHEYE_LENS_TYPE m_nFisheyeLensType;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("PtzInstallType")]
        public PTZ_INSTALL_TYPE m_nInstType;

        /// <summary>
        /// The key is emitted exactly as spelled here, so changing its spelling changes the JSON
        /// name that receivers see.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CamearViewMode")]
        public CAMERA_VIEW_MODE m_nCameraViewMode;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("FisheyeViewModeIndex")]
        public uint m_nFisheyeViewModeIndex;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Name")]
        public string m_strName;

        /// <summary>
        /// m_strOID has no tags. m_nCapability is protected and, in this class, is read and written
        /// only through Capability and CapabilityEx.
        /// </summary>
        public string m_strOID;
        protected ulong m_nCapability;
        /// <summary>
        /// MemberwiseClone copies every field shallowly. m_VideoResolution is then made anew and
        /// m_VideoGetInfo and each FishEyeSubMenu copied through their own Copy, so the clone gets
        /// new instances of those.
        /// Throws if m_VideoResolution, m_VideoGetInfo, the list or any item in it is null.
        /// </summary>
        public VideoProfileInfo Copy()
        {
            // MemberwiseClone already gives the copy its own value fields. Strings are shared but
            // immutable, so only the reference-typed members below need new instances.
            VideoProfileInfo sCopy = (VideoProfileInfo)this.MemberwiseClone();
            sCopy.m_VideoResolution = new VideoResolution(m_VideoResolution.Width, m_VideoResolution.Height);

            sCopy.m_VideoGetInfo = m_VideoGetInfo.Copy();

            // Building a fresh list means that adding or removing sub-menus on the copy leaves the
            // source list unchanged. An empty source gives an empty list.
            List<FishEyeSubMenu> lstFishEyeSubMemu = new List<FishEyeSubMenu>();

            foreach (FishEyeSubMenu item in m_lstFishEyeSubMemu)
            {
                lstFishEyeSubMemu.Add(item.Copy());
            }

            sCopy.m_lstFishEyeSubMemu = lstFishEyeSubMemu;

            return sCopy;
        }

        /// <summary>
        /// Both properties view the same 64-bit field, so setting Capability to a flag value and
        /// then reading CapabilityEx returns that number as UInt64. Capability is tagged Command,
        /// while CapabilityEx is tagged Attribute.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public ENTITY_CAPABILITY Capability
        {
            get { return (ENTITY_CAPABILITY)m_nCapability; }
            set { m_nCapability = (ulong)value; }
        }
        [MessageDistributor(MessageType.Attribute)]
        public UInt64 CapabilityEx
        {
            get { return m_nCapability; }
            set { m_nCapability = value; }
        }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("CamUuid")]
        public Guid m_nCamUuid = Guid.Empty;

        /// <summary>
        /// The resolution, info and sub-menu list are all created with the instance, with the
        /// resolution at 0 by 0. This lets Copy run on a freshly built object.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("VideoResolution")]
        public VideoResolution m_VideoResolution = new VideoResolution();

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("VideoInfo")]
        public VideoInfo m_VideoGetInfo = new VideoInfo();

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("FisEyeSubMenuList")]
        public List<FishEyeSubMenu> m_lstFishEyeSubMemu = new List<FishEyeSubMenu>();

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Bitrate")]
        public uint m_nBitrate;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Gov")]
        public uint m_nGov;

        /// <summary>
        /// Writes the ids, TypeName and the Command members as property pairs into an object the
        /// caller has opened (the MediaServer line's media-open response).
        /// </summary>
        public override void WriteJsonData(ref JsonWriter writer)
        {
            // The base pairs are written first, so the ids and TypeName come before the profile's
            // own members in the object.
            base.WriteJsonData(ref writer);
            WriteDistributedMembers(ref writer, MessageType.Command);
        }

        /// <summary>
        /// Width and height are kept in private UInt16 fields, which limits each to 0 to 65535. The
        /// JSON tags sit on the properties, not the fields.
        /// </summary>
        public class VideoResolution
        {
            public VideoResolution()
            {
                m_nWidth = 0;
                m_nHeight = 0;
            }

            /// <summary>
            /// Example: new VideoResolution(1920, 1080) gives Width 1920 and Height 1080. Copy uses
            /// this constructor to rebuild the resolution.
            /// </summary>
            public VideoResolution(UInt16 nWidth, UInt16 nHeight)
            {
                m_nWidth = nWidth;
                m_nHeight = nHeight;

            }

            UInt16   m_nWidth  ;

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Width")]
            public UInt16 Width
            {
                get { return m_nWidth; }
                set { m_nWidth = value; }
            }
            UInt16 m_nHeight;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Height")]
            public UInt16 Height
            {
                get { return m_nHeight; }
                set { m_nHeight = value; }
            }
        }
    }
}
