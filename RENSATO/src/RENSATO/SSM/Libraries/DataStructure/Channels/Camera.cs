/*
 * Models a camera channel as a table of video profile numbers keyed by profile type, plus
 * capability, media and configuration fields carrying JSON names and distribution categories. The
 * uuid constructor seeds five profile slots at 0. The copy constructor rebuilds the table through
 * SetVideoProfile with the callback suppressed, then copies the other fields. After construction,
 * SetVideoProfile fires the object-changed callback only when a value actually changes or a new
 * slot appears. ReplaceProfileList swaps the table without any callback.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    
	public class Camera : BaseChannel
	{
		public Camera(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.CAMERA)
		{
            if (m_lstProfile == null) {
                m_lstProfile = new Dictionary<PROFILE_TYPE, UInt16>();
			}
			// Seeds the five standard slots with 0 so later reads find them; Dictionary.Add throws
			// on a duplicate key, so this relies on the table starting empty.
			m_lstProfile.Add(PROFILE_TYPE.HIGH, 0);
			m_lstProfile.Add(PROFILE_TYPE.MEDIUM, 0);
			m_lstProfile.Add(PROFILE_TYPE.LOW, 0);
			m_lstProfile.Add(PROFILE_TYPE.RECORD, 0);
            m_lstProfile.Add(PROFILE_TYPE.RECORD_LOW, 0);
        }

		public Camera(Camera camera) : base(camera)
		{
			// Passing true keeps the change callback quiet while the copy is built. This
			// constructor does not seed slots, so each call takes the add branch; a slot the
			// source lacks reads as 0 and is stored as 0.
			SetVideoProfile(PROFILE_TYPE.HIGH, camera.GetVideoProfile(PROFILE_TYPE.HIGH), true);
			SetVideoProfile(PROFILE_TYPE.MEDIUM, camera.GetVideoProfile(PROFILE_TYPE.MEDIUM), true);
			SetVideoProfile(PROFILE_TYPE.LOW, camera.GetVideoProfile(PROFILE_TYPE.LOW), true);
			SetVideoProfile(PROFILE_TYPE.RECORD, camera.GetVideoProfile(PROFILE_TYPE.RECORD), true);
            SetVideoProfile(PROFILE_TYPE.RECORD_LOW, camera.GetVideoProfile(PROFILE_TYPE.RECORD_LOW), true);

            m_nPtclType = camera.m_nPtclType;
			m_bVideoOn = camera.m_bVideoOn;
			m_bAudioOn = camera.m_bAudioOn;
			m_nInstType = camera.m_nInstType;
			m_strShortCut = camera.m_strShortCut;
            m_nLensType = camera.m_nLensType;
            PtzCap = camera.PtzCap;
            m_nPlayCap = camera.m_nPlayCap;
            m_nSpeedCap = camera.m_nSpeedCap;
            m_nSlowSpeedCap = camera.m_nSlowSpeedCap;
            m_nSSLStatus = camera.m_nSSLStatus;
            m_nAIStatus = camera.m_nAIStatus;
            LedIndex = camera.LedIndex;
            // LedColor is rebuilt as a new dictionary with the same entries, so adding or removing
            // keys on one camera does not affect the other.
            LedColor = new Dictionary<int, LED_INDICATOR_COLOR>(camera.LedColor);
            NetInfo = camera.NetInfo.Copy();
			ParkedVehicleCount = camera.ParkedVehicleCount;
			ParkedVehicleMax = camera.ParkedVehicleMax;
            ChannelIndex = camera.ChannelIndex;
            m_nVideoCodecCap = camera.m_nVideoCodecCap;
            m_nAudioCodecCap = camera.m_nAudioCodecCap;
            m_AudioOutInfo = camera.m_AudioOutInfo;
            MetaShareMode = camera.MetaShareMode;
            m_strRPLNumber = camera.m_strRPLNumber;
		}

		public UInt16 GetVideoProfile(PROFILE_TYPE type)
		{
			UInt16 nProfile = 0;
			// Returns 0 both for a missing slot and for one stored as 0, so callers cannot tell
			// the two apart.
			if (m_lstProfile.TryGetValue(type, out nProfile))
			{
				return nProfile;
			}
			return 0;
		}

		public void SetVideoProfile(PROFILE_TYPE type, UInt16 nProfile)
		{
			// The two-argument form never suppresses the callback, so a changed value is always
			// reported.
			SetVideoProfile(type, nProfile, false);
		}

		public void SetVideoProfile(PROFILE_TYPE type, UInt16 nProfile, bool isSkipChangeCallback)
		{
            bool isChanged = false;
            // Example: HIGH holds 0; setting 0 leaves isChanged false and fires nothing, while
            // setting 3 stores it and fires once. A type not yet present is added and counts as a
            // change.
            if (m_lstProfile.ContainsKey(type))
            {
                if (m_lstProfile[type] != nProfile)
                {
                    isChanged = true;
                    m_lstProfile[type] = nProfile;
                }
            }
            else
            {
                m_lstProfile.Add(type, nProfile);
                isChanged = true;
            }

            if (isChanged && isSkipChangeCallback == false)
            {
                // The callback receives the live profile dictionary rather than a snapshot, so
                // later edits show through it.
                _objectChangedCallback(Uuid, DataCenter.CHANGED_OBJECT_TYPE.PROFILE, m_lstProfile);
            }
		}

		public void ReplaceProfileList(Dictionary<PROFILE_TYPE, UInt16> profileList)
		{
			// Copies the entries into a fresh dictionary, so later edits to the argument do not
			// leak in. No callback fires, and slots absent from the argument then read as 0. A
			// null argument makes the Dictionary constructor throw.
			_lstProfile = new Dictionary<PROFILE_TYPE, UInt16>(profileList);
		}


        /// <summary>
        /// Single store behind PtzCap and PtzCapEx, so writing either changes what both return.
        /// </summary>
        protected UInt64 m_nPtzCap = 0;
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty("LensType ")]
        public ulong m_nLensType;
        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("AudioOutInfo")]
        public AudioOutInfo m_AudioOutInfo = new AudioOutInfo();

        private Dictionary<PROFILE_TYPE, UInt16> _lstProfile = new Dictionary<PROFILE_TYPE, UInt16>();

        #region Json Elements
        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("VideoCodecCap")]
        public CODEC_TYPE m_nVideoCodecCap = CODEC_TYPE.NONE;

        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("AudioCodecCap")]
        public CODEC_TYPE m_nAudioCodecCap = CODEC_TYPE.NONE;


        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("PlayCap")]
        public PLAYBACK_CAP m_nPlayCap = PLAYBACK_CAP.NONE;

        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("SpeedCap")]
        public PLAYBACK_SPEED_CAP m_nSpeedCap = PLAYBACK_SPEED_CAP.NONE;

        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("SlowSpeedCap")]
        public PLAYBACK_SPEED_CAP m_nSlowSpeedCap = PLAYBACK_SPEED_CAP.NONE;

        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("SSLStatus")]
        public SSL_STATUS m_nSSLStatus = SSL_STATUS.OFF;

        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("AIStatus")]
        public AI_STATUS m_nAIStatus = AI_STATUS.NONE;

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


        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("RPLNumber")]
        public string m_strRPLNumber = "";

        [MessageDistributor(MessageType.Configuration)]
        public Dictionary<int, LED_INDICATOR_COLOR> LedColor = new Dictionary<int, LED_INDICATOR_COLOR>();

        [MessageDistributor(MessageType.Configuration)]
		[JsonProperty("MediaProtocol")]
        public MEDIA_PROTOCOL_TYPE m_nPtclType = MEDIA_PROTOCOL_TYPE.MULTICAST;
        
        [MessageDistributor(MessageType.Configuration)]
		[JsonProperty("VideoOn")]
        public Boolean m_bVideoOn = true;

        [MessageDistributor(MessageType.Configuration)]
		[JsonProperty("AudioOn")]
        public Boolean m_bAudioOn = true;

        [MessageDistributor(MessageType.Configuration)]
		[JsonProperty("InstallType")]
        public PTZ_INSTALL_TYPE m_nInstType = PTZ_INSTALL_TYPE.WALL;

        [MessageDistributor(MessageType.Configuration)]
		[JsonProperty("ShortCut")]
        public string m_strShortCut = "";

        /// <summary>
        /// Serialized and distributed through this enum-typed view; PtzCapEx exposes the same value
        /// uncast and has no JSON or distribution attribute.
        /// </summary>
        [MessageDistributor(MessageType.Attribute)]
		[JsonProperty("PtzCap")]
		public PTZ_CAP_TYPE PtzCap
		{
			get { return (PTZ_CAP_TYPE)m_nPtzCap; }
			set { m_nPtzCap = (UInt64)value; }
		}

		public UInt64 PtzCapEx
		{
			get { return m_nPtzCap; }
			set { m_nPtzCap = value; }
		}

        /// <summary>
        /// The private setter leaves ReplaceProfileList as the way to swap the whole table; editing
        /// the returned dictionary directly bypasses the change callback.
        /// </summary>
        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("ProfileList")]
		public Dictionary<PROFILE_TYPE, UInt16> m_lstProfile
		{
			get { return _lstProfile; }
			private set { _lstProfile = value; }
		}

        /// <summary>
        /// NetInfo and SetupURI pass straight through to their backing fields; SetupURI is the only
        /// member here in the Media category.
        /// </summary>
        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("NetworkInfo")]
        public NetworkInfo NetInfo
        {
            get { return m_NetworkInfo; }
            set { m_NetworkInfo = value; }
        }

        [MessageDistributor(MessageType.Media)]
        [JsonProperty("SetupURI")]
        public String SetupURI
        {
            get { return m_strSetupURI; }
            set { m_strSetupURI = value; }
        }
	    #endregion Json Elements
	}
}
