using mediaserver.weldelor.objects;
using System;
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.MediaServer.Library;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    // Types that 016 also defines: the 016 copy is built (README).
#if TWIN_OF_016
    #region 로그

    [Serializable]
    public class LogMenuItem : BaseObject
    {
        public List<string> m_lstDevUID = new List<string>();   // 장치를 연결하기 위한 unit_uuid 리스트

        public LogMenuItem()
        {
        }

        /// <summary>
        /// A shallow copy: m_lstDevUID is the same list object in both instances, so adding or
        /// removing a unit_uuid through either affects both.
        /// </summary>
        public LogMenuItem Copy()
        {
            return (LogMenuItem)MemberwiseClone();
        }
    }
    #endregion

    #region Rtsp
    [Serializable]
    public class RtspAuthority : BaseObject
    {
        public String command;
        public String nonce;
        public String uri;
        public String realm;
        public String username;
        public String response;
        public uint remainLockTime;
        public uint failCount;
        public RtspAuthority()
        {
        }

        public RtspAuthority Copy()
        {
            return (RtspAuthority)MemberwiseClone();
        }

    }

    [Serializable]
    public class RtspInfo : BaseObject
    {
        public uint videoUID;
        public Guid cameraUuid;
        public RtspInfo()
        {
        }

        public RtspInfo Copy()
        {
            return (RtspInfo)MemberwiseClone();
        }

    }

    [Serializable]
    public class RtspSendSessionInfo: BaseObject
    {
        public string m_strXSessionCookie;
        public Object m_SendSession;

        public RtspSendSessionInfo( )
        {
        }

    }

    #endregion Rtsp

    #region Tile

    [Serializable]
    public class TileStatus
    {
        // ·Function for TileStatus
        public void ResetMediaStatus(bool bFake)
        {
            // A fake close keeps the tile's camera identity, name, profiles, capabilities and
            // stream type, so the same camera can be reopened in place; only playback, zoom, alarm
            // and error flags return to their idle values.
            if (bFake)
            {
                // Set before the other fields so a reader of m_bFakeMediaClosed sees the tile as
                // closed while the remaining flags are being cleared.
                m_bFakeMediaClosed = true;
                m_bRecord = false;
                m_bDeviceRecord = false;
                m_bVideoLoss = false;
                m_bPanoramaErr = false;
                m_bNoRight = false;
                m_bUserFull = false;
                m_nEventStatus = LOG_TYPE.NONE;
                m_bATCEnable = false;
                m_bRecordStopNotify = false;
                m_nPbSpeed = 0;
                m_bRealSize = false;
                // A fake close resets the zoom ratio to 1 (no zoom) together with m_bDigitalZoom,
                // so a reopened stream does not start zoomed.
                m_fDzRatio = 1;
                m_bDigitalZoom = false;
                m_nPbCtrl = MEDIA_CONTROL.STOP;
                m_nMediaID = 0;
                m_bFishEyeDewarpOn = false;
                m_bCrop = false;
                m_bTimeSyncMode = false;
            }
            else
            {
                // A full reset clears m_bFakeMediaClosed, which leaves the tile empty rather than
                // waiting to be reopened.
                m_bFakeMediaClosed = false;
                m_strCamName = "";
                m_strCamName2 = "";
                m_strCamNameExt = "";
                m_strFileName = "";
                m_CamUuid = Guid.Empty;
                m_nProfileHigh = 0;
                m_nProfileLow = 0;
                m_nCurProfile = 0;
                m_DeviceUuid = Guid.Empty;

                m_nMediaID = 0;
                m_nStreamType = STREAM_TYPE.NONE;
                m_nImgWidth = 0;
                m_nImgHeight = 0;
                m_nOutWidth = 0;
                m_nOutHeight = 0;
                m_nUnitCapV2 = ENTITY_CAPABILITY.NONE;
                m_nPlayCapV2 = PLAYBACK_CAP.NONE;
                m_nPlaySpeedCapV2 = PLAYBACK_SPEED_CAP.NONE;
                m_nPtzCapV2 = PTZ_CAP_TYPE.NONE;
                m_nResolutionCap = 0;
                m_nFrameRateCap = 0;
                m_nQualityCap = 0;
                // -1 means no track is selected and matches the field initializer; 0 is a valid
                // track ID.
                m_nTrackID = -1;
                m_bMediaOpen = false;
                m_bConnect = false;
                m_bDisable = false;
                m_bCameraOff = false;
                m_bCovert = false;
                m_bRecord = false;
                m_bDeviceRecord = false;
                m_bVideoLoss = false;
                m_bPanoramaErr = false;
                m_bNoData = false;
                m_bNoRight = false;
                m_bUserFull = false;
                m_bPTZautho = false;
                m_nEventStatus = LOG_TYPE.NONE;
                m_bATCEnable = false;
                m_bRecordStopNotify = false;
                m_bSpeaker = false;
                m_bAudioReq = false;
                m_bMic = false;
                m_bDigitalZoom = false;
                m_bAreaZoom = false;
                m_bRealSize = false;
                m_bIVRuleInfo = false;
                m_bMotionGrid = false;
                m_bDeinterlacing = false;
                m_bFlip = false;
                m_bKeepAspectRatio = false;
                m_bFishEyeDewarpOn = false;
                m_bCrop = false;
                m_nPbSpeed = 0;
                m_nPbCtrl = MEDIA_CONTROL.STOP;
                // Volume returns to 100, the same as the field initializer, rather than to 0;
                // brightness, contrast, OSD and m_fDzRatio are not touched by a full reset.
                m_nVolume = 100;
                m_nCameraType = CAMERA_SUBTYPE.NONE;
                m_nInstType = CAMERA_INSTALL_TYPE.NONE;
                m_nLensType = 0;
                m_bEventLineBlink = false;
                m_strPassword = "";
                m_bPanoramaLayoutTile = false;
                m_bDigitalSign = false;
                m_bSaveProfile = false;
                m_nTranscoderProfile = TRANSCODER_PROFILE_TYPE.NONE;
                m_nProfileCap = ENTITY_CAPABILITY.NONE;
                m_nCameraViewMode = CAMERA_VIEW_MODE.UNKNOWN;
                m_nUserCap = USER_CAP.NONE;
                m_nDewarpViewMode = 0;
                m_bTimeSyncMode = false;
                posName = string.Empty;

                // The array is cleared in place instead of being replaced, so any copy made by
                // Copy() still shares it and sees all six entries set to false.
                for (int i = 0; i < m_lstAuxOnOff.Length; i++)
                    m_lstAuxOnOff[i] = false;
            }
        }

        public bool m_bOSD = true;
        public int m_nVolume = 100;
        public int m_nBrightness = 50;
        public int m_nContrast = 50;
        public float m_fDzRatio = 1.0f;

        public string m_strCamName = "";
        public string m_strCamName2 = "";
        public string m_strCamNameExt = "";
        public string m_strFileName = "";

        public int m_nTrackID = -1;
        public Color m_color_EventColor = Color.White;

        public PTZ_INSTALL_TYPE m_nPtzInstType = PTZ_INSTALL_TYPE.WALL; // PTZ 설치 타입

        public string m_strPassword = "";
        public bool[] m_lstAuxOnOff = new bool[6];

        private string posName = string.Empty;

        /// <summary>
        /// A shallow copy: m_lstAuxOnOff is shared with the source, so changing an aux entry on the
        /// copy also changes the original.
        /// </summary>
        public TileStatus Copy()
        {
            return (TileStatus)MemberwiseClone();
        }
        public string PosName
        {
            get
            {
                return posName;
            }
            set
            {
                posName = value;
            }
        }
        public uint m_nScreenID;        // 화면ID
        public uint m_nTileID;          // 타일ID

        /// <summary>
        /// Display level values: 1 for live 1, 2 for live 2, 0 for recorded video.
        /// </summary>
        public Int32 m_nDispLevel;      // 디스플레이셀 레벨. 1: 라이브1, 2: 라이브2, 0: 녹화
        public bool m_bLocated;         // 위치 유무(단말기에서만 활용됨)
        public bool m_bVisible;         // 보이는 타일(전체화면에서 숨겨진 타일)인지 체크한다. (PIP를 위해 추가함.)
        public bool m_bFullScreen;      // 전체화면 유무
        public bool m_bSelect;          // 선택됨 유무
        public bool m_bPtzMenu;         // PTZ Menu표시 유무
        public bool m_bFlip;            // 화면 반전 유무
        public bool m_bKeepAspectRatio; // 화면 확대/축소 비율 유지 유무
        public bool m_bDeinterlacing;   // 디인터레이싱 유무
        public bool m_bPTZautho;        //PTZ Aux off Menu
        public bool m_bFishEyeDewarpOn;

        public bool m_bCrop;            // 크롭 유무
        public bool m_bTimeSyncMode;    // Time Sync 모드 유무 (Player 타입에서만 사용)

        public Guid m_CamUuid;              // 현재 선택된 프로파일의 카메라 고유번호
        public uint m_nProfileHigh;        // High 프로파일 번호(Live Only)
        public uint m_nProfileLow;         // Low 프로파일 번호(Live Only)
        public uint m_nCurProfile;         // 현재 재생되고 있는 프로파일 번호(Live Only)
        public Guid m_DeviceUuid;           // 장치 고유번호

        public uint m_nMediaID;            // 미디어핸들러 ID
        public STREAM_TYPE m_nStreamType;   // 스트림 타입(Live/Playback/Export)

        public int m_nImgWidth;         // 원본영상 가로
        public int m_nImgHeight;        // 원본영상 세로

        // For Digital Zoom after resize screen or change display mode
        public int m_nOutWidth;         // 출력영상 가로
        public int m_nOutHeight;        // 출력영상 세로

        #region capability
        public ENTITY_CAPABILITY m_nUnitCapV2;                  // Previous Version에서 Mask된 오브젝트리스트 지원유무 
        public PLAYBACK_CAP m_nPlayCapV2;                       // 플레이백기능 구분
        public PLAYBACK_SPEED_CAP m_nPlaySpeedCapV2;            // Move의 배속 구분
        public PLAYBACK_SPEED_CAP m_nPlaySpeedSlowCapV2;        // Slow의 배속구분
        public PTZ_CAP_TYPE m_nPtzCapV2;                        // PTZ기능 구분
        public uint m_nResolutionCap;                           // 지원하는 해상도 크기
        public uint m_nFrameRateCap;                            // 지원하는 프레임레이트 크기
        public uint m_nQualityCap;                              // 지원하는 품질레벨 크기(CBR)
        #endregion

        #region Audio

        public CODEC_TYPE m_nVideoCodec;     // 비디오 코덱 정보
        public CODEC_TYPE m_nAudioCodec;     // 오디오 코덱 정보
        public CODEC_TYPE m_nTalkCodec;     // 오디오 Talk코덱 정보
        public int m_nTalkSampleRate;       // 오디오 Talk샘플링 주파수
        public short m_nTalkBitsPerSample;  // 오디오 Talk샘플 비트
        public short m_nTalkChannel;        // 오디오 Talk채널
        public int m_nTalkFrameSize;        // 오디오 Talk프레임사이즈
        #endregion

        public bool m_bMediaOpen;       // 미디어 연결 유무
        public bool m_bFakeMediaClosed; // 유사미디어 연결 유무
        public uint m_tMediaOpenTick;   // 미디어 연결 시각

        public bool m_bMediaRecved;     // 미디어 수신 유무 - ATC용
        public bool m_bConnect;         // 서버와 연결 유무
        public bool m_bDisable;         // 비활성화 유무
        public bool m_bCameraOff;       // 카메라 정진 유무
        public bool m_bCovert;          // 카메라 OffCovert 유무
        public bool m_bVideoLoss;       // 비디오 로스 유무
        public bool m_bPanoramaErr;     // 파노라마 표시 에러 시
        public bool m_bPanoramaLayoutTile;  // 파노라마 Layout Tile
        public bool m_bDigitalSign;     // 디지털 사인 상태
        public bool m_bNoData;          // 비디오 없는 유무(출력 전: 출력이 없거나 화면 에러)
        public bool m_bNoRight;         // 권한 없음을 표시 유무
        public bool m_bUserFull;        // Full화면 아님을 표시 유무

        public LOG_TYPE m_nEventStatus; // 출력상의 발생된 이벤트 유무
        public bool m_bRecord;          // 녹화스케줄에 의한 녹화타입 유무
        public bool m_bRecordStopNotify;// 녹화스케줄에 의한 녹화타입인데 녹화 프레임이 없음을 알림
        public bool m_bDeviceRecord;    // 장치 녹화 유무
        public bool m_bATCEnable;       // 사운드 경보 유무
        public bool m_bSpeaker;         // Speaker 설치 판단 유무
        public bool m_bAudioReq;        // Audio 사용 요구 유무
        public bool m_bMic;             // Mic 유무
        public bool m_bDigitalZoom;     // 디지탈줌 유무
        public bool m_bAreaZoom;        // 영역줌 유무
        public bool m_bRealSize;        // 실제사이즈찾기 유무
        public bool m_bIVRuleInfo;      // 서버로부터 영상분석 협력객체 오브젝트 정보 수신 유무
        public bool m_bMotionGrid;      // 서버로부터 모션검지 오브젝트 정보 수신 유무
        public int m_nPbSpeed;          // 재생 속도
        public MEDIA_CONTROL m_nPbCtrl; // 재생 Control (Play, Stop, Frame Back, Frame Next, Backward)
        public CAMERA_SUBTYPE m_nCameraType;    // Camera type
        public CAMERA_INSTALL_TYPE m_nInstType; // 카메라 설치 타입
        public CHANNEL_SUB_TYPE m_nChannelSubType; // 채널 서브 타입
        /// <summary>
        /// Lens type values: 0 for normal, 1 for fisheye.
        /// </summary>
        public uint m_nLensType;                // Lens가 변경되었는지 구분 - 0:Normal 1:Fisheye

        public bool m_bEventLineBlink;          // 이벤트 라인에 대한 깜빡임 유무
        public bool m_bSaveProfile;             // 마지막 프로파일에 대한 저장 유무

        #region DWV

        public USER_CAP m_nUserCap;
        public UInt32 m_nDewarpViewMode;        // 어팬드제스모드가 지정될 경우 버튼의 갯수 등이 달라진다.
        public CAMERA_VIEW_MODE m_nCameraViewMode;
        public TRANSCODER_PROFILE_TYPE m_nTranscoderProfile;
        public ENTITY_CAPABILITY m_nProfileCap;

        #endregion DWV

        public bool IsSwPtz
        {
            // A software PTZ requires IsPtz to be true and, in addition, an ImmerVision channel or
            // a fisheye image being dewarped in software.
            get { return this.IsPtz && (this.m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_IMMERVISION || this.m_bFishEyeDewarpOn == true); }
        }
        public bool IsPtz
        {
            get
            {
                // The first branch covers an optical PTZ: a live stream, the user's PTZ right, a
                // channel that is neither ImmerVision nor fisheye 7010/8010/9010, unit PTZ
                // control, and at least one of pan, tilt or zoom.
                return m_nStreamType == STREAM_TYPE.LIVE
                        && ((m_nUserCap & USER_CAP.PTZ) == USER_CAP.PTZ)
                        && (this.m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_IMMERVISION)
                        && (this.m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_7010)
                        && (this.m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_8010)
                        && (this.m_nChannelSubType != CHANNEL_SUB_TYPE.CAMERA_FISHEYE_9010)
                        && ((this.m_nUnitCapV2 & ENTITY_CAPABILITY.PTZ_CONTROL) == ENTITY_CAPABILITY.PTZ_CONTROL)
                        && (((m_nPtzCapV2 & PTZ_CAP_TYPE.PAN) == PTZ_CAP_TYPE.PAN)
                            || ((m_nPtzCapV2 & PTZ_CAP_TYPE.TILT) == PTZ_CAP_TYPE.TILT)
                            || ((m_nPtzCapV2 & PTZ_CAP_TYPE.ZOOM) == PTZ_CAP_TYPE.ZOOM))
                       || (this.m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_IMMERVISION
                            || (this.m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_7010 || this.m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_8010 || this.m_nChannelSubType == CHANNEL_SUB_TYPE.CAMERA_FISHEYE_9010)
                            && ((this.m_bFishEyeDewarpOn == true && this.m_nDewarpViewMode != 2) || ((this.m_nProfileCap & ENTITY_CAPABILITY.DIGITAL_PTZ_PROFILE) == ENTITY_CAPABILITY.DIGITAL_PTZ_PROFILE)));
            }
        }
    }
    #endregion Tile

    #region 로그인

    [Serializable]
    public class LogInInfo : BaseObject
    {
        public System.String m_strID = "";
        public System.String m_strPassword = "";
        public System.String m_strAddress = "";
        public System.UInt32 m_nPort;
        public System.UInt32 m_IsLocalAccess;
        public System.UInt32 m_IsSaveID;
        public System.UInt32 m_IsAutoLogIn;
        public bool m_bMulticast;

        public int m_nSMSelectedType;
        public bool m_bForceLogIn;
        public uint m_nLockTime;
        public uint m_nLogInFailCnt;
        public string LoginToken = "";
        public uint m_nLicenseFeatureID;
        public uint LoginFailCount;
        public LogInInfo()
        {
        }

        public LogInInfo Copy()
        {
            return (LogInInfo)MemberwiseClone();
        }
    }

    #endregion 로그인

    #region CliendToService

    #region SiteTableInfo

    [Serializable]
    public class SiteTableInfo : BaseObject
    {
        public SiteTableInfo()
            : base(BaseObject.ObjectType.COMMAND)
        {
            ChannelNodeList = new List<ChannelAssignInfo>();
        }

        public Guid ParentNodeGuid { get; set; }
        public List<ChannelAssignInfo> ChannelNodeList { get; set; }
        public OPERATION Operation { get; set; }

        public enum OPERATION
        {
            ADD,
            REMOVE,
            UPDATE_ASSIGN
        }

        public class ChannelAssignInfo
        {
            public Guid ChannelNodeGuid { get; set; }
            public CHANNEL_TYPE ChannelType { get; set; }
        }
    }

    #endregion SiteTableInfo

    #region LaoutPlaceInfo

    [Serializable]
    public class LayoutTableInfo : BaseObject
    {
        public LayoutTableInfo()
            : base(BaseObject.ObjectType.COMMAND)
        {
            LayoutAssignList = new List<LayoutAssignInfo>();
        }

        public List<LayoutAssignInfo> LayoutAssignList { get; set; }
        public OPERATION Operation { get; set; }

        public enum OPERATION
        {
            ADD,
            REMOVE
        }

        public class LayoutAssignInfo
        {
            public Guid NodeGuid { get; set; }
            public Guid ParentNodeGuid { get; set; }
        }
    }

    #endregion LaoutPlaceInfo

    #endregion CliendToService

    #region EPOS

    [Serializable]
    public class EposEvent : BaseObject
    {
        public long m_tPlayTime;
        public string m_strExtInfo = "";		// EPOS Event Info
        public EposEvent()
        {
        }
    }

    #endregion EPOS

    #region TALK

    [Serializable]
    public class TalkFileInfo : BaseObject
    {
        public long m_nIndex;				// Talk File DB Index
        public long m_nRev;		// Talk File DB Revision
        public int m_nFileType;			// File Type ( WAV, OGG, MP3, ALERT SOUND)
        public long m_nFileSize;		// Talk File Size
        public String m_strFileName;		// Original File Name
        public String m_strUniqueName;	// Server Storage File Name
        public TalkFileInfo()
            : base()
        {
        }

        public TalkFileInfo Copy()
        {
            return (TalkFileInfo)MemberwiseClone();
        }
    }

    #endregion TALK

    #region Clustering

    [Serializable]
    public class ClusteringInfo : BaseObject
    {
        public Int32 serverPort = 0;
        public String clusterPassword = "";
        public String domainGuid = "";
        public String serverIP = "";
        public String serverID = "";
        public String serverPassword = "";
        public String mainServerGuid = "";
        public String serverName = "";
        public String serverLicense = "";
        public String serverVersion = "";


        public ClusteringInfo()
            : base(BaseObject.ObjectType.COMMAND)
        {

        }
    }
    #endregion

    #region ClusterStatus
    public class ClusteringStatus : BaseObject
    {
        public uint progress = 0;

        public ClusteringStatus()
            : base(BaseObject.ObjectType.COMMAND)
        {
        }
    }
    #endregion

    #region LastSyncTime
    public class NtpLastSyncTime : BaseObject
    {
        public string lastSyncTime = "";

        public NtpLastSyncTime()
            : base(BaseObject.ObjectType.COMMAND)
        {

        }

    }
    #endregion

    #region Snapshot

    public class Snapshot : BaseObject
    {
        /// <summary>
        /// The JsonProperty names ImageSize and Image set the wire format; the C# field names can
        /// change without affecting it.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ImageSize")]
        public System.UInt32 m_nImageSize;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Image")]
        public System.Byte[] m_btImage;

        public Snapshot()
            : base(ObjectType.COMMAND)
        {
        }
    }

    #endregion Snapshot

    #region AutoDiscoveryIgnoreList

    public class AutoDiscoveryIgnoreList : BaseObject
    {
        public class DeviceInfo
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("ModelName")]
            public System.String m_strModelName = "";    // 모델명

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("MACAddress")]
            public System.String m_strMACAddress = "";   // MAC Address

            /// <summary>
            /// The JSON names on the DeviceInfo fields are part of the message format; renaming one
            /// breaks compatibility with the other side.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("IPAddress")]
            public System.String m_strIPAddress = "";    // IP Address
        }
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("DeviceInfoList")]
        public List<DeviceInfo> m_lstDeviceInfo = new List<DeviceInfo>();

        public AutoDiscoveryIgnoreList()
            : base(ObjectType.COMMAND)
        {
        }
    }

    #endregion AutoDiscoveryIgnoreList

    #region NameConfig
    [Serializable]
    public class NameConfig : BaseObject
    {
        public NameConfig()
            : base(ObjectType.COMMAND)
        {
        }

        [MessageDistributor(MessageType.Command)]
        public CHANNEL_TYPE ChannelType { get; set; }

        [MessageDistributor(MessageType.Command)]
        public Boolean IsChangedName { get; set; }

        [MessageDistributor(MessageType.Command)]
        public String Name { get; set; }

        // OSD Name
        [MessageDistributor(MessageType.Command)]
        public Boolean IsChangedOSD { get; set; }

        [MessageDistributor(MessageType.Command)]
        public Guid OSDCameraUuid { get; set; }

        [MessageDistributor(MessageType.Command)]
        public Boolean OSDDisplay { get; set; }

        [MessageDistributor(MessageType.Command)]
        public string OSDName { get; set; }
    }
    #endregion

    #region PasswordConfig
    [Serializable]
    public class PasswordConfig : BaseObject
    {
        public PasswordConfig()
            : base(ObjectType.COMMAND)
        {
        }

        [MessageDistributor(MessageType.Command)]
        public CHANNEL_TYPE ChannelType { get; set; }

        [MessageDistributor(MessageType.Command)]
        public String Password { get; set; }
    }
    #endregion

    #region ExtAux2Ctrl
    [Serializable]
    public class ExtAux2Ctrl : BaseObject
    {
        public ExtAux2Ctrl()
            : base(ObjectType.COMMAND)
        {
            CommandList = new List<string>();
        }

        [MessageDistributor(MessageType.Command)]
        public string Command { get; set; }

        [MessageDistributor(MessageType.Command)]
        public List<String> CommandList { get; set; }
    }
    #endregion ExtAux2Ctrl

    #region LicenseRequest
    [Serializable]
    public class LicenseRequest : BaseObject
    {
        public string serverIpAddress;
        public int serverPort;

        public string productKey;
        public string c2vDirectoryPath;
        public string v2cFilePath;
        /// <summary>
        /// The license request is online unless isOnline is cleared.
        /// </summary>
        public bool isOnline = true;

        public LicenseRequest()
            : base(ObjectType.COMMAND)
        {
        }
    }
    #endregion

    #region UserAccountInfo
    [Serializable]
    public class UserAccountInfo : BaseObject
    {
        /// <summary>
        /// User accounts are keyed by string, so a key can appear only once; Add throws on a
        /// duplicate, and the indexer overwrites the existing entry.
        /// </summary>
        public Dictionary<string, UserAccount> UserAccounts = new Dictionary<string, UserAccount>();

        public UserAccountInfo()
            : base(ObjectType.COMMAND)
        {
        }

        public class UserAccount
        {
            public string UserID;
            public string Password;
            public Guid UserGroupUuid;
            public USER_TYPE UserType;
        }
    }
    #endregion UserAccountInfo



    [Serializable]
    public class RtspUrlRequest : BaseObject
    {
        /// <summary>
        /// By default a request asks for the high profile of a live stream over TCP.
        /// </summary>
        public PROFILE_TYPE profileType = PROFILE_TYPE.HIGH;
        public STREAM_TYPE streamType = STREAM_TYPE.LIVE;
        public MEDIA_PROTOCOL_TYPE protocolType = MEDIA_PROTOCOL_TYPE.TCP;
        public string rtspUrl = String.Empty;

        public RtspUrlRequest()
            : base(ObjectType.COMMAND)
        {
        }
    }


    #region OptionalChannelList
    [Serializable]
    public class OptionalChannelList : BaseObject
    {
        public enum ACTION
        {
            NONE,
            ADD,
            REMOVE
        }

        List<ChannelInfo> _channelList = new List<ChannelInfo>();

        public OptionalChannelList()
            : base(ObjectType.COMMAND)
        {
        }

        /// <summary>
        /// Returns null when ChannelList is null or when the parent unit for Uuid cannot be found;
        /// returns an empty list when no entry has the requested action.
        /// </summary>
        public List<BaseChannel> GetChannels(ACTION action)
        {
            List<BaseChannel> lstChannel = null;

            if (ChannelList != null)
            {
                // List.FindAll never returns null, so the null check that follows is always true.
                List<ChannelInfo> lstChannelInfo = ChannelList.FindAll(obj => obj.Action == action);

                if (lstChannelInfo != null)
                {
                    // The parent unit is looked up by this object's Uuid, and its device ID is
                    // copied into every returned channel.
                    mediaserver.weldelor.objects.Unit parentUnit = mediaserver.weldelor.units.Units.inst().GetChannel(Uuid);

                    if (parentUnit != null)
                    {
                        lstChannel = new List<BaseChannel>();
                        foreach (ChannelInfo channel in lstChannelInfo)
                        {
                            // The OID is set or overwritten, so calling this more than once does
                            // not throw on a duplicate key.
                            if (!channel.Channel.m_lstTempParam.ContainsKey(DataCenter.TEMP_PARAM_KEY.OID))
                            {
                                channel.Channel.m_lstTempParam.Add(DataCenter.TEMP_PARAM_KEY.OID, channel.Oid);
                            }
                            else
                            {
                                channel.Channel.m_lstTempParam[DataCenter.TEMP_PARAM_KEY.OID] = channel.Oid;
                            }
                            // These writes change the BaseChannel objects held in ChannelList;
                            // they are not copies.
                            channel.Channel.m_strDeviceID = parentUnit.m_strDeviceID;
                            lstChannel.Add(channel.Channel);
                        }
                    }
                }
            }

            return lstChannel;
        }

        [MessageDistributor(MessageType.Command)]
        public List<ChannelInfo> ChannelList
        {
            get { return _channelList; }
            set { _channelList = value; }
        }

        public class ChannelInfo
        {
            ACTION _action;
            string _oid;
            BaseChannel _channel;
            bool _registered;

            [MessageDistributor(MessageType.Command)]
            public ACTION Action
            {
                get { return _action; }
                set { _action = value; }
            }
			
			[MessageDistributor(MessageType.Command)]
            public string Oid
            {
                get { return _oid; }
                set { _oid = value; }
            }

            [MessageDistributor(MessageType.Command)]
            public BaseChannel Channel
            {
                get { return _channel; }
                set { _channel = value; }
            }

            [MessageDistributor(MessageType.Command)]
            public bool Registered
            {
                get { return _registered; }
                set { _registered = value; }
            }
        }
    }
    #endregion OptionalChannelList

    #region LicenseActivateChannelList

    [Serializable]
    public class LicenseActivateChannelList : BaseObject
    {
        public enum ACTION
        {
            NONE,
            ACTIVATE,
            DEACTIVATE
        }

        [MessageDistributor(MessageType.Command)]
        public List<UnitInfo> UnitInfoList = new List<UnitInfo>();

        public LicenseActivateChannelList()
            : base(ObjectType.COMMAND)
        {
        }

        public class UnitInfo
        {
            [MessageDistributor(MessageType.Command)]
            public ACTION Action;

            [MessageDistributor(MessageType.Command)]
            public Guid Uuid;

            [MessageDistributor(MessageType.Command)]
            public CHANNEL_TYPE ChannelType;

            [MessageDistributor(MessageType.Command)]
            public bool IsDeleteRecData;

            [MessageDistributor(MessageType.Command)]
            public RES_CODE ResCode;
        }
    }
    #endregion LicenseActivateChannelList

    #region SpotTemperature

    [Serializable]
    public class SpotTemperature : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        public int ScreenWidth;
        [MessageDistributor(MessageType.Command)]
        public int ScreenHeight;
        [MessageDistributor(MessageType.Command)]
        public int ScreenX;
        [MessageDistributor(MessageType.Command)]
        public int ScreenY;
        [MessageDistributor(MessageType.Command)]
        public double Temperature;

        public SpotTemperature()
            : base(ObjectType.COMMAND)
        {
        }
    }


    #endregion SpotTemperature
#endif

    #region JsonData
    [Serializable]
    public class JsonData : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        public String Json;

        public JsonData()
            : base(ObjectType.COMMAND)
        {
        }
    }
    #endregion JsonData

#if TWIN_OF_016
    #region ThermalColorPalette

    [Serializable]
    public class ThermalColorPalette : BaseObject
    {
        /// <summary>
        /// Mode and ModeRange start as null rather than empty, so a message where they were never
        /// set serializes them as null.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public string Mode = null;

        [MessageDistributor(MessageType.Command)]
        public List<string> ModeRange = null;

        public ThermalColorPalette()
            : base(ObjectType.COMMAND)
        {

        }
    }

    #endregion ThermalColorPalette
#endif
}
