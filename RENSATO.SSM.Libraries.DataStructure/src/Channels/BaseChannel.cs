/*
 * Defines the channel objects of the data structure library: BaseChannel marks every channel as
 * DATA_TYPE.CHANNEL and holds a sub-type, and Camera, PanoramaCamera, Sensor, Relay and Epos add
 * per-kind fields. Most fields carry JsonProperty keys for Newtonsoft.Json and MessageDistributor
 * flags combined from MessageType values. Camera keeps a dictionary of video profile numbers that
 * its constructors seed or copy and that SetVideoProfile and GetVideoProfile write and read. The
 * copy constructors chain down through BaseChannel and copy each level's own fields. SiteTable
 * stands apart: it keeps a Guid-keyed dictionary of ChannelNode objects that are also linked to
 * each other through parent and child lists, and its methods take a lock on that dictionary while
 * reading or changing it.
 */
using System;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    /// <summary>
    /// Transaction channel class
    /// </summary>
    public class BaseChannel : BaseUnit
    {
        /// <summary>Channel kinds beyond CHANNEL_TYPE that 014 SystemMan compares as ints.</summary>
        public enum OTHER_CHANNEL_TYPE
        {
            /// <summary>
            /// Because the value is taken from CHANNEL_TYPE.CAMERA, casting RECORDER_CAM and
            /// CHANNEL_TYPE.CAMERA to int gives the same number, so an int comparison cannot tell
            /// them apart.
            /// </summary>
            RECORDER_CAM = CHANNEL_TYPE.CAMERA, // camera channel of a recorder
        }

        //------------------------------------------------------------------------
        #region Constructor

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="uuid">unique id</param>
        /// <param name="parent_uuid">parent unique id</param>
        /// <param name="type">channel type</param>
        //------------------------------------------------------------------------
        public BaseChannel(Guid uuid, Guid parent_uuid, CHANNEL_TYPE type) : base(uuid, parent_uuid, type)
        {
            // Each BaseChannel constructor sets m_nDataType after the base constructor has run, so
            // whatever value the base set there is replaced by DATA_TYPE.CHANNEL for every channel
            // object.
            m_nDataType = DATA_TYPE.CHANNEL;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor (copy)
        /// </summary>
        /// <param name="channel">copy target ( BaseChannel )</param>
        //------------------------------------------------------------------------
        public BaseChannel(BaseChannel channel) : base(channel)
        {
            m_nDataType         = DATA_TYPE.CHANNEL;
            // The sub-type is read from the source and written to the copy through the virtual
            // ChannelSubType property, so a subclass that overrides the property controls both
            // sides of this copy.
            ChannelSubType      = channel.ChannelSubType;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="type">channel type</param>
        //------------------------------------------------------------------------
        public BaseChannel(CHANNEL_TYPE type) : base(type)
        {
            m_nDataType = DATA_TYPE.CHANNEL;
        }

        #endregion


        //------------------------------------------------------------------------
        #region member variables

        protected CHANNEL_SUB_TYPE    m_nChannelSubType;                         //!< channel sub type

        #endregion


        //------------------------------------------------------------------------
        #region Member Functions

        //------------------------------------------------------------------------
        /// <summary>
        /// Device ID related to this channel
        /// </summary>
        //------------------------------------------------------------------------
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public string                       deviceID            = "";

        /// <summary>
        /// Channel sub-type
        /// </summary>
        [MessageDistributor(MessageType.Attribute | MessageType.Database | MessageType.Status)]
        public virtual CHANNEL_SUB_TYPE ChannelSubType
        {
            // GetFisheyeLensType reads m_nChannelSubType directly, so an override of this getter
            // does not change the lens type it reports.
            get { return m_nChannelSubType; }
            set { m_nChannelSubType = value; }
        }

        #endregion
    }

    /// <summary>
    /// Camera class
    /// </summary>
    public class Camera : BaseChannel
    {
        /// <summary>Status bits of a camera by the names 025 reads (system.Monitoring).</summary>
        public static class STATUS
        {
            /// <summary>
            /// These constants are aliases of ENTITY_STATUS members, so comparing a status with
            /// Camera.STATUS.CONNECTED is the same test as comparing it with ENTITY_STATUS.CONNECT.
            /// </summary>
            public const ENTITY_STATUS VIDEOLOSS = ENTITY_STATUS.VIDEOLOSS;
            public const ENTITY_STATUS CONNECTED = ENTITY_STATUS.CONNECT;
        }

        //------------------------------------------------------------------------
        #region Constructor

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="uuid">unique id</param>
        /// <param name="parent_uuid">parent unique id</param>
        //------------------------------------------------------------------------
        public Camera(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.CAMERA)
        {
            // Field initializers run before the base constructor call, so m_lstProfile already
            // holds a new empty dictionary here unless it was set to null in between; the check
            // creates one in that case.
            if (m_lstProfile == null)
            {
                m_lstProfile = new System.Collections.Generic.Dictionary<PROFILE_TYPE, ushort>();
            }

            // Dictionary.Add throws ArgumentException on a key that is already present, so these
            // five calls rely on the dictionary being empty here; each profile starts at number 0,
            // and GetVideoProfile returns that 0 until SetVideoProfile changes it.
            m_lstProfile.Add(PROFILE_TYPE.HIGH, 0);
            m_lstProfile.Add(PROFILE_TYPE.MEDIUM, 0);
            m_lstProfile.Add(PROFILE_TYPE.LOW, 0);
            m_lstProfile.Add(PROFILE_TYPE.RECORD, 0);
            m_lstProfile.Add(PROFILE_TYPE.RECORD_EVENT, 0);
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor (copy)
        /// </summary>
        /// <param name="camera">copy target ( Camera )</param>
        //------------------------------------------------------------------------
        public Camera(Camera camera) : base(camera)
        {
            // MediaServer-line fields; the LED colours get their own dictionary.
            m_nAIStatus = camera.m_nAIStatus;
            LedIndex = camera.LedIndex;
            // LedColor is copied into a new dictionary, so adding or removing entries on the copy
            // leaves the source unchanged; a null source LedColor makes the Dictionary constructor
            // throw ArgumentNullException.
            LedColor = new System.Collections.Generic.Dictionary<int, LED_INDICATOR_COLOR>(camera.LedColor);
            MetaShareMode = camera.MetaShareMode;
            ParkedVehicleCount = camera.ParkedVehicleCount;
            ParkedVehicleMax = camera.ParkedVehicleMax;
            ChannelIndex = camera.ChannelIndex;
            // The copy does not run Camera(Guid, Guid), so its profile dictionary starts empty and
            // these calls add the five standard profiles. Any other key in the source dictionary
            // is not copied. A standard key missing from the source is stored as whatever
            // GetVideoProfile returns for it: 0, or the profile type's own number when the
            // source's Extension is true.
            SetVideoProfile(PROFILE_TYPE.HIGH, camera.GetVideoProfile(PROFILE_TYPE.HIGH));
            SetVideoProfile(PROFILE_TYPE.MEDIUM, camera.GetVideoProfile(PROFILE_TYPE.MEDIUM));
            SetVideoProfile(PROFILE_TYPE.LOW, camera.GetVideoProfile(PROFILE_TYPE.LOW));
            SetVideoProfile(PROFILE_TYPE.RECORD, camera.GetVideoProfile(PROFILE_TYPE.RECORD));
            SetVideoProfile(PROFILE_TYPE.RECORD_EVENT, camera.GetVideoProfile(PROFILE_TYPE.RECORD_EVENT));

            // Only these fields, the profiles and the sub-type are copied here. The mask list,
            // playback and SSL fields and the ANPR fields keep their initial values.
            m_nPtclType         = camera.m_nPtclType;
            m_bVideoOn          = camera.m_bVideoOn;
            m_bAudioOn          = camera.m_bAudioOn;
            m_bCovert           = camera.m_bCovert;
            m_fAngle            = camera.m_fAngle;
            m_nInstType         = camera.m_nInstType;
            m_strShortCut       = camera.m_strShortCut;
            m_nLensType         = camera.m_nLensType;
            m_strRPLNumber      = camera.m_strRPLNumber;
            m_nVideoCodecCap    = camera.m_nVideoCodecCap;
            m_nAudioCodecCap    = camera.m_nAudioCodecCap;
            // AudioOutInfo is a class, so this assignment makes the copy and the source share one
            // AudioOutInfo instance; a change to its codec or sample rate through either camera
            // shows in both.
            m_AudioOutInfo      = camera.m_AudioOutInfo;
            PtzCap              = camera.PtzCap;
            // Copy() is called on the source's NetInfo, so a source camera whose NetInfo is null
            // makes this constructor throw NullReferenceException.
            NetInfo             = camera.NetInfo.Copy();
        }

        #endregion


        //------------------------------------------------------------------------
        #region member variables

        [JsonProperty("ProfileList")]
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public System.Collections.Generic.Dictionary<PROFILE_TYPE, ushort> m_lstProfile            = new System.Collections.Generic.Dictionary<PROFILE_TYPE, ushort>();        //!< video profile

        /// <summary>
        /// A new camera streams with MULTICAST until m_nPtclType is changed; the copy constructor
        /// carries the source's protocol over.
        /// </summary>
        [JsonProperty("MediaProtocol")]
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public MEDIA_PROTOCOL_TYPE      m_nPtclType                = MEDIA_PROTOCOL_TYPE.MULTICAST;                 //!< streaming protocol
        /// <summary>
        /// m_nPtzCap is the single store behind both PtzCap and PtzCapEx; being protected and
        /// without JsonProperty, it reaches JSON only through the PtzCap property.
        /// </summary>
        protected   ulong               m_nPtzCap;                                                                  //!< Ptz type

        /// <summary>
        /// Video and audio output default to on for a new camera, while m_bCovert and m_fAngle
        /// start at false and 0.
        /// </summary>
        [JsonProperty("VideoOn")]
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public bool                     m_bVideoOn                 = true;                                          //!< status of video output
        [JsonProperty("AudioOn")]
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public bool                     m_bAudioOn                 = true;                                          //!< status of audio output
        [JsonProperty("Covert")]
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public bool                     m_bCovert;                                                                  //!< covert camera
        [JsonProperty("Angle")]
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public float                    m_fAngle;                                                                   //!< camera angle
        /// <summary>
        /// The codec capability fields carry Configuration and Status flags, unlike the Attribute
        /// and Database flags on most setup fields above them.
        /// </summary>
        [JsonProperty("VideoCodecCap")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public CODEC_TYPE               m_nVideoCodecCap;                                                           //!< codec capability
        [JsonProperty("AudioCodecCap")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public CODEC_TYPE               m_nAudioCodecCap;
        /// <summary>
        /// A new camera counts as wall-mounted until m_nInstType is set.
        /// </summary>
        [JsonProperty("InstallType")]
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public PTZ_INSTALL_TYPE         m_nInstType                = PTZ_INSTALL_TYPE.WALL;                         //!< installation type of ptz camera
        [JsonProperty("ShortCut")]
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public string                   m_strShortCut              = "";                                            //!< macro key
        /// <summary>
        /// The mask list is created empty for each new camera, so callers can add rectangles
        /// without a null check.
        /// </summary>
        [JsonProperty("MaskList")]
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.Control.MaskRect> m_ltMask  = new System.Collections.Generic.List<RENSATO.SSM.Libraries.DataStructure.Control.MaskRect>();     //!< privacy masking area information

        [JsonProperty("PlayCap")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public  RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PLAYBACK_CAP             m_nPlayCap;             //!< playback capability
        [JsonProperty("SpeedCap")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public  RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PLAYBACK_SPEED_CAP       m_nSpeedCap;            //!< playback speed capability
        [JsonProperty("SlowSpeedCap")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public  RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PLAYBACK_SPEED_CAP       m_nSlowSpeedCap;        //!< playback slow speed capability
        [JsonProperty("SSLStatus")]
        [MessageDistributor(MessageType.Configuration | MessageType.Database)]
        public  SSL_STATUS              m_nSSLStatus;                                                               //!< SSL status
        /// <summary>
        /// The ANPR fields carry neither JsonProperty nor MessageDistributor, unlike the fields
        /// around them, and their strings start as null rather than empty.
        /// </summary>
        public  int                     anprDirection;                                                              //!< ANPR direction
        public  string                  anprGateGuid;                                                               //!< ANPR gate id
        public  string                  anprSignBoardIp;                                                            //!< ANPR sign board ip
        public  string                  anprSignBoardPort;                                                          //!< ANPR sign board port
        public  bool                    anprUseSignBoard;                                                           //!< whether anpr sign board is used
        public  int                     anprGatePolicy;                                                             //!< anpr policy

        /// <summary>
        /// The RPL number starts as an empty string; GetFisheyeLensType compares it with three
        /// DEF_VALUE constants when the sub-type is CAMERA_IMMERVISION.
        /// </summary>
        [JsonProperty("RPLNumber")]
        [MessageDistributor(MessageType.Configuration | MessageType.Database)]
        public  string                  m_strRPLNumber                                  = "";                       //!< RPL number
        [JsonProperty("LensType ")]
        [MessageDistributor(MessageType.Attribute | MessageType.Database)]
        public  uint                    m_nLensType;                                                                //!< lens type
        /// <summary>
        /// Each new camera gets its own AudioOutInfo from this initializer; only Camera(Camera)
        /// makes two cameras share one.
        /// </summary>
        [JsonProperty("AudioOutInfo")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public  AudioOutInfo            m_AudioOutInfo              = new AudioOutInfo();                           //!< audio output information

        // MediaServer-line fields (AI status, LED, parking and metadata sharing of the device).
        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("AIStatus")]
        public AI_STATUS m_nAIStatus = AI_STATUS.NONE;

        /// <summary>
        /// LedIndex, ParkedVehicleCount, ParkedVehicleMax and ChannelIndex carry only the
        /// Configuration flag and no JsonProperty, so any JSON written for them uses the field
        /// names as keys.
        /// </summary>
        [MessageDistributor(MessageType.Configuration)]
        public int LedIndex = 0;

        [MessageDistributor(MessageType.Configuration)]
        public int ParkedVehicleCount = 0;

        [MessageDistributor(MessageType.Configuration)]
        public int ParkedVehicleMax = 0;

        [MessageDistributor(MessageType.Configuration)]
        public int ChannelIndex = 0;

        [MessageDistributor(MessageType.Configuration)]
        public METADATA_SHARE_MODE MetaShareMode = METADATA_SHARE_MODE.NONE;

        /// <summary>
        /// LedColor is keyed by int and starts empty; the copy constructor duplicates it entry by
        /// entry.
        /// </summary>
        [MessageDistributor(MessageType.Configuration)]
        public System.Collections.Generic.Dictionary<int, LED_INDICATOR_COLOR> LedColor = new System.Collections.Generic.Dictionary<int, LED_INDICATOR_COLOR>();

        #endregion


        //------------------------------------------------------------------------
        #region Member Functions


        //------------------------------------------------------------------------
        /// <summary>
        /// getting ptz capability ( Tilt, Pan, Zoom ) 
        /// </summary>
        //------------------------------------------------------------------------
        [JsonProperty("PtzCap")]
        [MessageDistributor(MessageType.Attribute)]
        public RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PTZ_CAP_TYPE PtzCap
        {
            // PtzCap and PtzCapEx read and write the same m_nPtzCap: PtzCap casts to and from
            // PTZ_CAP_TYPE, PtzCapEx exposes the raw ulong, so a value set through one is read
            // back through the other.
            get { return (RENSATO.SSM.Libraries.DataStructure.Channels.Entities.PTZ_CAP_TYPE)m_nPtzCap; }
            set { m_nPtzCap = (ulong)value; }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// getting ptz capability
        /// </summary>
        //------------------------------------------------------------------------
        public ulong PtzCapEx
        {
            get { return m_nPtzCap; }
            set { m_nPtzCap = value; }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// Setup URI of Camera
        /// </summary>
        //------------------------------------------------------------------------
        [JsonProperty("SetupURI")]
        [MessageDistributor(MessageType.Configuration | MessageType.Database)]
        public string SetupURI
        {
            get { return m_strSetupURI; }
            set { m_strSetupURI = value; }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// getting network information 
        /// </summary>
        //------------------------------------------------------------------------
        [JsonProperty("NetworkInfo")]
        [MessageDistributor(MessageType.Configuration)]
        public NetworkInfo NetInfo
        {
            get { return m_NetworkInfo; }
            set { m_NetworkInfo = value; }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// setting video profile
        /// </summary>
        /// <param name="type">profile type</param>
        /// <param name="nProfile">profile number</param>
        //------------------------------------------------------------------------
        public void SetVideoProfile(PROFILE_TYPE type, ushort nProfile)
        {
            // SetVideoProfile overwrites an existing key and adds a missing one, so unlike
            // Dictionary.Add it never throws on a duplicate. For example,
            // SetVideoProfile(PROFILE_TYPE.LOW, 2) on a new camera changes LOW from 0 to 2.
            if (m_lstProfile.ContainsKey(type))
            {
                m_lstProfile[type] = nProfile;
            }
            else
            {
                m_lstProfile.Add(type, nProfile);
            }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// getting video profile
        /// </summary>
        /// <param name="type">profile type</param>
        //------------------------------------------------------------------------
        public ushort GetVideoProfile(PROFILE_TYPE type)
        {
            // The lookup has three outcomes: a stored entry wins, even when its value is 0; an
            // absent entry falls back to the profile type's numeric value when Extension is true;
            // otherwise the result is 0.
            ushort nRetProfile = 0;
            if (m_lstProfile.TryGetValue(type, out nRetProfile))
            {
                return nRetProfile;
            }

            if (Extension == true)
            {
                // The cast turns the enum value itself into the profile number. A camera built by
                // either constructor always holds the five standard profiles, so this fallback
                // applies only to other PROFILE_TYPE values or to entries removed through the
                // public m_lstProfile field.
                return (ushort)type;
            }

            return 0;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// checking fisheye camera
        /// </summary>
        //------------------------------------------------------------------------
        public FISHEYE_LENS_TYPE GetFisheyeLensType()
        {
            // The sub-type alone decides the lens family, and only the Immervision sub-type also
            // looks at the RPL number.
            switch (this.m_nChannelSubType)
            {
                case CHANNEL_SUB_TYPE.CAMERA_IMMERVISION:
                    {
                        // The RPL number is matched with ordinal, case-sensitive string equality
                        // against three constants; any other value falls through to
                        // IMMERVISION_XNF_9010 rather than UNKNOWN.
                        if (m_strRPLNumber == DEF_VALUE.RPL_HCF8010) return FISHEYE_LENS_TYPE.IMMERVISION_HCF_8010;
                        if (m_strRPLNumber == DEF_VALUE.RPL_QNF8010) return FISHEYE_LENS_TYPE.IMMERVISION_QNF_8010;
                        if (m_strRPLNumber == DEF_VALUE.RPL_QNF9010) return FISHEYE_LENS_TYPE.IMMERVISION_QNF_9010;
                        return FISHEYE_LENS_TYPE.IMMERVISION_XNF_9010;
                    }
                case CHANNEL_SUB_TYPE.CAMERA_FISHEYE_7010:
                    return FISHEYE_LENS_TYPE.CBC;
                case CHANNEL_SUB_TYPE.CAMERA_FISHEYE_8010:
                    return FISHEYE_LENS_TYPE.AMBARELLA;
                case CHANNEL_SUB_TYPE.CAMERA_FISHEYE_9010:
                    return FISHEYE_LENS_TYPE.BOOWONOPTICALS;
            }

            // Every sub-type not listed above, including CAMERA_PANORAMA, yields UNKNOWN.
            return FISHEYE_LENS_TYPE.UNKNOWN;
        }
        #endregion
    }

    /// <summary>
    /// Holds a camera's audio output format in m_nCodec, m_nSampleRate, m_nBitsPerSample,
    /// m_nChannel and m_nFrameSize, all starting at zero, plus a capability word exposed in two
    /// ways like the camera's PTZ capability.
    /// </summary>
    public class AudioOutInfo : BaseObj
    {
        //------------------------------------------------------------------------
        #region Constructor
        public AudioOutInfo() { }
        #endregion


        //------------------------------------------------------------------------
        #region member variables

        protected ulong m_nCapability;                      //!< entity capability		    

        [JsonProperty("Codec")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public CODEC_TYPE m_nCodec;                         //!< codec		            
        [JsonProperty("SampleRate")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public int m_nSampleRate;                           //!< sample rate	            
        [JsonProperty("BitsPerSample")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public short m_nBitsPerSample;                      //!< bits per sample        
        [JsonProperty("Channel")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public short m_nChannel;                            //!< audio channel	        
        [JsonProperty("FrameSize")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public int m_nFrameSize;                            //!< frame size	            

        #endregion


        //------------------------------------------------------------------------
        #region Member Functions

        [JsonProperty("EntityCapability")]
        [MessageDistributor(MessageType.Configuration | MessageType.Status)]
        public virtual ENTITY_CAPABILITY Capability
        {
            // Capability and CapabilityEx share m_nCapability: the first casts to and from
            // ENTITY_CAPABILITY and is serialized as EntityCapability, and the second exposes the
            // raw ulong. Capability is virtual, so a subclass can change the typed view without
            // affecting CapabilityEx.
            get { return (ENTITY_CAPABILITY)m_nCapability; }
            set { m_nCapability = (ulong)value; }
        }

        public ulong CapabilityEx
        {
            get { return m_nCapability; }
            set { m_nCapability = value; }
        }

        #endregion
    }


    /// <summary>
    /// PanoramaCamera class
    /// </summary>
    public class PanoramaCamera : Camera
    {
        //------------------------------------------------------------------------
        #region Constructor

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="uuid">unique id</param>
        /// <param name="parentUuid">parent unique id</param>
        //------------------------------------------------------------------------
        public PanoramaCamera(Guid uuid, Guid parentUuid) : base(uuid, parentUuid)
        {
            // The base Camera constructor has already set the channel type to CAMERA and seeded
            // the five profiles; only the sub-type is changed here, and it is set through the
            // virtual property.
            ChannelSubType = CHANNEL_SUB_TYPE.CAMERA_PANORAMA;
        }
        #endregion
        

        //------------------------------------------------------------------------
        #region member variables

        [JsonProperty("FrameRate")]            public uint                     m_nFrameRate          = 10;   //!< frame rate of panoramic video
        /// <summary>
        /// A new panorama camera uses a frame rate of 10 and PROFILE_TYPE.MEDIUM until these fields
        /// are changed; neither carries a MessageDistributor flag.
        /// </summary>
        [JsonProperty("ProfileType")]          public PROFILE_TYPE             m_nProfileType       = PROFILE_TYPE.MEDIUM;       //!< panoramic video profile type

        #endregion
    }

    /// <summary>
    /// Sensor class
    /// </summary>
    public class Sensor : BaseChannel
    {
        //------------------------------------------------------------------------
        #region Constructor

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="uuid">unique id</param>
        /// <param name="parent_uuid">parent unique id</param>
        //------------------------------------------------------------------------
        public Sensor(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.SENSOR) { }

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor (copy)
        /// </summary>
        /// <param name="sensor">copy target ( Sensor )</param>
        //------------------------------------------------------------------------
        public Sensor(Sensor sensor) : base(sensor)
        {
            // The Guid list is copied into a new list, so linking or unlinking cameras on the copy
            // leaves the source sensor's list unchanged; a null source list makes the List
            // constructor throw.
            m_lstCameraGuid = new System.Collections.Generic.List<System.Guid>(sensor.m_lstCameraGuid);
        }

        #endregion


        //------------------------------------------------------------------------
        #region member variables

        [JsonProperty("LinkedCameraGuidList")]
        [MessageDistributor(MessageType.Attribute)]
        public System.Collections.Generic.List<Guid> m_lstCameraGuid = new System.Collections.Generic.List<Guid>();                        //!< uuid list of linked camera

        #endregion
    }

    /// <summary>
    /// Relay class
    /// </summary>
    public class Relay : BaseChannel
    {
        //------------------------------------------------------------------------
        #region Constructor

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="uuid">unique id</param>
        /// <param name="parent_uuid">parent unique id</param>
        //------------------------------------------------------------------------
        public Relay(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.RELAY) { }

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor (copy)
        /// </summary>
        /// <param name="relay">copy target ( Relay )</param>
        //------------------------------------------------------------------------
        public Relay(Relay relay) : base(relay)
        {
            // The relay kind is kept in m_nRelayType, not in the inherited ChannelSubType, so
            // IsBeep and IsAux depend only on this field.
            m_nRelayType    = relay.m_nRelayType;
        }
        #endregion
        #region member variables

        /// <summary>
        /// A new relay counts as a beep until m_nRelayType is changed.
        /// </summary>
        [JsonProperty("RelayType")]
        [MessageDistributor(MessageType.Attribute)]
        public CHANNEL_SUB_TYPE         m_nRelayType            = CHANNEL_SUB_TYPE.RELAY_BEEP;  //!< relay type
        /// <summary>
        /// m_nAutoOffTime starts at 0 and carries neither serialization nor message attributes.
        /// </summary>
        public ushort                   m_nAutoOffTime;                                         //!< automatic off time

        #endregion

        #region member functions

        //------------------------------------------------------------------------
        /// <summary>
        /// check whether the current relay is a beep
        /// </summary>
        //------------------------------------------------------------------------
        public bool IsBeep
        {
            // IsBeep and IsAux test one field against two values, so at most one is true, and any
            // other CHANNEL_SUB_TYPE value makes both false.
            get { return (m_nRelayType == CHANNEL_SUB_TYPE.RELAY_BEEP); }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// check whether the current relay is an auxiliary
        /// </summary>
        //------------------------------------------------------------------------
        public bool IsAux
        {
            get { return (m_nRelayType == CHANNEL_SUB_TYPE.RELAY_AUX); }
        }

        #endregion
    }

    /// <summary>
    /// Epos class
    /// </summary>
    public class Epos : BaseChannel
    {
        //------------------------------------------------------------------------
        #region Constructor
        //------------------------------------------------------------------------
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="uuid">unique id</param>
        /// <param name="parent_uuid">parent unique id</param>
        //------------------------------------------------------------------------
        public Epos(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.POS) { }

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor (copy)
        /// </summary>
        /// <param name="epos">copy target ( Epos )</param>
        //------------------------------------------------------------------------
        public Epos(Epos epos) : base(epos)
        {
            // Both linked-camera lists are copied into new lists; Epos tags its Guid list with the
            // Status flag, where Sensor uses Attribute.
            m_lstCameraGuid = new System.Collections.Generic.List<Guid>(epos.m_lstCameraGuid);
            m_lstLinkedCameraOID = new System.Collections.Generic.List<string>(epos.m_lstLinkedCameraOID);
        }
        #endregion
        #region member variables

        [JsonProperty("LinkedCameraGuidList")]
        [MessageDistributor(MessageType.Status)]
        public System.Collections.Generic.List<Guid> m_lstCameraGuid                 = new System.Collections.Generic.List<Guid>();                        //!< uuid list of linked camera
        /// <summary>
        /// The OID list carries no JsonProperty and is held apart from m_lstCameraGuid; nothing in
        /// this class keeps the two lists in step.
        /// </summary>
        public System.Collections.Generic.List<string> m_lstLinkedCameraOID          = new System.Collections.Generic.List<string>();                        //!< relation list of linked camera and OID

        #endregion
    }

    /// <summary>
    /// HAServer class
    /// </summary>
    public class HAServer : BaseComponent
    {
        //------------------------------------------------------------------------
        #region Constructor

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="uuid">unique id</param>
        /// <param name="parent_uuid">parent unique id</param>
        //------------------------------------------------------------------------
        public HAServer(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.HA_SERVER) { }

        #endregion
    }

    /// <summary>
    /// SiteTable class
    /// </summary>
    public class SiteTable : BaseObj
    {
        //------------------------------------------------------------------------
        #region Constructor

        //------------------------------------------------------------------------
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="uuid">unique id</param>
        /// <param name="parentUuid">parent unique id</param>
        //------------------------------------------------------------------------
        public SiteTable(Guid uuid, Guid parentUuid)
        {
            //------------------------------------------------------------------------
            // setting unique id, parent unique id
            m_Uuid = uuid;
            m_ParentUuid = parentUuid;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// destructor
        /// </summary>
        //------------------------------------------------------------------------
        ~SiteTable()
        {

        }

        //------------------------------------------------------------------------
        /// <summary>
        /// memory release
        /// </summary>
        //------------------------------------------------------------------------
        public void Dispose()
        {
        }
        #endregion


        //------------------------------------------------------------------------
        #region member structure
        public class ChannelNode
        {
            /// <summary>
            /// The parameterless constructor leaves both ids as Guid.Empty, the order at 0 and the
            /// channel type at its default; AddNode fills every field after calling it.
            /// </summary>
            public ChannelNode()
            {

            }

            /// <summary>
            /// This constructor sets only the two ids, so m_nOrder and m_nChannelType keep their
            /// defaults.
            /// </summary>
            public ChannelNode(Guid guid, Guid parentGuid)
            {
                m_Uuid          = guid;
                m_LParentUuid    = parentGuid;
            }

            public  Guid                         m_LParentUuid;                             //!< parent unique id
            public  Guid                         m_Uuid;                                    //!< unique id
            /// <summary>
            /// The order is stored as given; no method here sorts by it, and List returns nodes in
            /// dictionary order.
            /// </summary>
            public  ulong                        m_nOrder;                                  //!< order(the smaller is the higher)
            public  CHANNEL_TYPE                 m_nChannelType;                            //!< channel type
            /// <summary>
            /// m_lstChild holds the same ChannelNode objects that the table stores, so the tree and
            /// the table share nodes, and DeleteNode walks this list to remove a whole subtree.
            /// </summary>
            public  System.Collections.Generic.List<ChannelNode>    m_lstChild      = new System.Collections.Generic.List<ChannelNode>(); 	    //!< child channel list
        }
        #endregion


        //------------------------------------------------------------------------
        #region member variables

        [JsonProperty("ChannelTable")]
        [MessageDistributor(MessageType.Configuration)]
        private   System.Collections.Generic.Dictionary<System.Guid, ChannelNode>    m_lstChannelTable		    = new System.Collections.Generic.Dictionary<System.Guid, ChannelNode>();         //!< whole channel list
        #endregion

        //------------------------------------------------------------------------
        #region member functions
        //------------------------------------------------------------------------
        /// <summary>
        /// inserting channel
        /// </summary>
        /// <param name="channel">channel class</param>
        //------------------------------------------------------------------------
        public void AddNode(BaseUnit channel)
        {
            // AddNode replaces, links, adopts and registers, in that order. Example: with site S
            // present, adding camera C whose parent is S appends C to S.m_lstChild and then stores
            // C under its Uuid. If C's parent is not yet in the table, C is stored but linked to
            // nothing, and only a later SITE add of that parent adopts it.
            try
            {
                // lock uses Monitor, which lets the thread that holds it enter again, so the
                // nested GetNode, DeleteNode and List calls take the same lock without blocking.
                lock (m_lstChannelTable)
                {
                    //------------------------------------------------------------------------
                    // if you have registered it then delete existing channel and then you comply
                    if (GetNode(channel.Uuid) != null)  DeleteNode(channel.Uuid);

                    //------------------------------------------------------------------------
                    // create a node
                    ChannelNode newNode         = new ChannelNode();
                    newNode.m_LParentUuid        = channel.ParentUuid;
                    newNode.m_Uuid              = channel.Uuid;
                    newNode.m_nOrder            = channel.Order;
                    newNode.m_nChannelType      = channel.ChannelType;

                    //------------------------------------------------------------------------
                    // register child channel from the parent channel - site
                    ChannelNode parentNode = GetNode(newNode.m_LParentUuid);
                    // The parent is looked up in the table, so a parent that has not been added
                    // yet gets no link to this node.
                    if (parentNode != null)             parentNode.m_lstChild.Add(newNode);

                    //------------------------------------------------------------------------
                    if (channel.ChannelType == CHANNEL_TYPE.SITE)
                    {
                        // Only a SITE collects nodes that were added before it: GetChildNodes
                        // scans all registered nodes for a matching parent id. For other types
                        // such earlier children stay unlinked, and DeleteNode of that parent does
                        // not reach them.
                        System.Collections.Generic.List<ChannelNode> lstChild = GetChildNodes(newNode.m_Uuid);
                        newNode.m_lstChild.AddRange(lstChild);
                    }

                    //------------------------------------------------------------------------
                    // register channel
                    m_lstChannelTable.Add(channel.Uuid, newNode);
                }
            }
            catch (System.Exception e)
            {
                // Any exception is written to the trace output and swallowed, so callers get no
                // signal that the add failed.
                System.Diagnostics.Trace.WriteLine(string.Format("[EXCEPTION] AssignedChannelTable.AddNode(uuid({0})) : {1}", channel.Uuid.ToString(), e.Message));
            }
        }

        /// <summary>
        /// This overload performs the same steps from explicit values instead of a BaseUnit, so a
        /// node can be registered without building a channel object.
        /// </summary>
        public void AddNode(Guid guid, Guid parentGuid, ulong order, CHANNEL_TYPE type)
        {
            try
            {
                lock (m_lstChannelTable)
                {
                    //------------------------------------------------------------------------
                    // if you have registered it then delete existing channel and then you comply
                    if (GetNode(guid) != null) DeleteNode(guid);

                    //------------------------------------------------------------------------
                    // create a node
                    ChannelNode newNode = new ChannelNode();
                    newNode.m_LParentUuid = parentGuid;
                    newNode.m_Uuid        = guid;
                    newNode.m_nOrder      = order;
                    newNode.m_nChannelType = type;

                    //------------------------------------------------------------------------
                    // register child channel from the parent channel - site
                    ChannelNode parentNode = GetNode(newNode.m_LParentUuid);
                    if (parentNode != null) parentNode.m_lstChild.Add(newNode);

                    //------------------------------------------------------------------------
                    if (type == CHANNEL_TYPE.SITE)
                    {
                        System.Collections.Generic.List<ChannelNode> lstChild = GetChildNodes(newNode.m_Uuid);
                        newNode.m_lstChild.AddRange(lstChild);
                    }

                    //------------------------------------------------------------------------
                    // register channel
                    m_lstChannelTable.Add(guid, newNode);
                }
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[EXCEPTION] AssignedChannelTable.AddNode(uuid({0})) : {1}", guid.ToString(), e.Message));
            }     
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// deleting channel
        /// </summary>
        /// <param name="uuid">unique id</param>
        //------------------------------------------------------------------------
        public void DeleteNode(Guid uuid)
        {
            // DeleteNode unlinks the node from its parent, deletes its linked descendants depth
            // first and removes itself last. Example: site S with child R, and R with child C;
            // DeleteNode(S) calls DeleteNode(R), which calls DeleteNode(C), so C, R and S leave
            // the table in that order.
            try
            {
                lock (m_lstChannelTable)
                {
                    //------------------------------------------------------------------------
                    // find if the channel exists
                    ChannelNode targetNode = GetNode(uuid);
                    if (targetNode == null)
                    {
                        // An unknown id is ignored without error, which also ends the recursion
                        // for children that are already gone.
                        return;
                    }

                    //------------------------------------------------------------------------
                    // delete channel in the channel list of the parent channel - site
                    ChannelNode parentNode = GetNode(targetNode.m_LParentUuid);
                    if (parentNode != null) parentNode.m_lstChild.Remove(targetNode);

                    //------------------------------------------------------------------------
                    // remove child channel of the deleted site channel
                    Guid[]  arrChildGuid = new System.Collections.Generic.List<ChannelNode>(targetNode.m_lstChild).ConvertAll<Guid>(delegate(ChannelNode node) { return node.m_Uuid; }).ToArray();
                    foreach (Guid childGuid in arrChildGuid)
                    {
                        DeleteNode(childGuid);
                    }

                    // delete in the channel list
                    m_lstChannelTable.Remove(uuid);
                }
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[EXCEPTION] AssignedChannelTable.DeleteNode(uuid({0})) : {1}", uuid.ToString(), e.Message));
            }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// getting channel
        /// </summary>
        /// <param name="uuid">unique id</param>
        //------------------------------------------------------------------------
        public ChannelNode GetNode(Guid uuid)
        {
            // On a miss TryGetValue leaves node null, so GetNode returns null for any id not in
            // the table, and AddNode and DeleteNode rely on that null instead of an exception.
            ChannelNode node = null;

            try
            {
                lock (m_lstChannelTable)
                {
                    //------------------------------------------------------------------------
                    // find and return the channel
                    m_lstChannelTable.TryGetValue(uuid, out node);
                }
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[EXCEPTION] AssignedChannelTable.GetNode(uuid({0})) : {1}", uuid.ToString(), e.Message));
                return null;
            }

            return node;
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// getting child channel
        /// </summary>
        /// <param name="uuid">unique id</param>
        //------------------------------------------------------------------------
        public System.Collections.Generic.List<ChannelNode> GetChildNodes(Guid uuid)
        {
            // GetChildNodes does not read m_lstChild: it filters a fresh snapshot of all nodes by
            // parent id, so it also returns nodes never linked into their parent, and its cost
            // grows with the size of the whole table.
            return (List.FindAll(delegate(ChannelNode c) { return c.m_LParentUuid == uuid; }));
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// getting the all channel' list
        /// </summary>
        //------------------------------------------------------------------------
        public System.Collections.Generic.List<ChannelNode> List
        {
            get
            { 
                // Each call builds a new List from the dictionary values under the lock, so later
                // adds and deletes do not change the returned list; the nodes in it are the stored
                // objects, not copies.
                lock (m_lstChannelTable)
                {
                    // return the channel list
                    return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(m_lstChannelTable, kv => kv.Value));
                }
            }
        }

        /// <summary>
        /// Returns the ids of registered nodes whose m_nChannelType equals the given type, in
        /// dictionary order, or an empty list when none match.
        /// </summary>
        public System.Collections.Generic.List<Guid> GetChannelUuidList(CHANNEL_TYPE type)
        {
            lock (m_lstChannelTable)
            {
                // return the list of matched channel type
                return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(m_lstChannelTable, kv => kv.Value.m_nChannelType == type), kv => kv.Value.m_Uuid));
            }
        }
        #endregion
    }
}
