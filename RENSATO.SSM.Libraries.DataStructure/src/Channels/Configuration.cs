/*
 * Defines the configuration records: users, user groups, system-wide client settings and client
 * login options. They all derive from BaseConfig, which passes DATA_TYPE.CONFIGURATION to BaseObj
 * and holds a name, a description and a CONFIGURATION_TYPE. The subclasses mostly expose public
 * fields that callers read and write directly, and each one fixes its own CONFIGURATION_TYPE in
 * its constructor. User carries a list of nested ServerInfo entries that keep per-server
 * credentials and login state. The Copy methods use MemberwiseClone, so reference-typed members
 * stay shared between a copy and its original.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    /// <summary>
    /// Shared base for configuration records, holding the name, description and configuration kind.
    /// </summary>
    public class BaseConfig : BaseObj
    {
        /// <summary>
        /// Name, Description and ConfigType are tagged for the Configuration message type. They
        /// read and write the protected fields declared below, so subclasses such as SystemInfo can
        /// also set those fields directly.
        /// </summary>
        [MessageDistributor(Json.MessageType.Configuration)]
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        [MessageDistributor(Json.MessageType.Configuration)]
        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }

        [MessageDistributor(Json.MessageType.Configuration)]
        public CONFIGURATION_TYPE ConfigType
        {
            get { return m_nConfigType; }
            set { m_nConfigType = value; }
        }

        /// <summary>
        /// The config type keeps the CONFIGURATION_TYPE member whose value is 0 until it is
        /// assigned. Name and description start as empty strings rather than null.
        /// </summary>
        public BaseConfig() : base(DATA_TYPE.CONFIGURATION)
        {
        }

        public BaseConfig(CONFIGURATION_TYPE type) : base(DATA_TYPE.CONFIGURATION)
        {
            m_nConfigType = type;
        }

        /// <summary>
        /// m_Uuid and m_ParentUuid are inherited from BaseObj. User, UserGroup, ClientConfig and
        /// EventActionTable all chain to this constructor to set both ids and their fixed type.
        /// </summary>
        public BaseConfig(Guid uuid, Guid parent_uuid, CONFIGURATION_TYPE type) : base(DATA_TYPE.CONFIGURATION)
        {
            m_Uuid = uuid;
            m_ParentUuid = parent_uuid;
            m_nConfigType = type;
        }

        protected CONFIGURATION_TYPE m_nConfigType;
        protected string m_strName = "";
        protected string m_strDescription = "";
    }
    public class User : BaseConfig
    {
        /// <summary>
        /// Connection credentials and login result for one server, kept in User.m_lstServerInfo.
        /// </summary>
        public class ServerInfo
        {
            public string m_strServerIp;
            public int m_nServerPort;
            public string m_strId;
            public string m_strPassword;
            public Guid m_nSMKey;
            public bool m_bLogInOk;
            //로그인된 서버의 사용자 그룹
            public UserGroup m_LogInUserGroup;
            //로그인된 서버의 사용자
            public User m_LogInUser;
            public bool m_bEncryption = false;

            /// <summary>
            /// Strings start empty, the port starts at 0 and login is marked not done. The
            /// logged-in user and group stay null until assigned.
            /// </summary>
            public ServerInfo()
            {
                m_strServerIp = "";                    
                m_nServerPort = 0;
                m_strId = "";
                m_strPassword = "";
                m_nSMKey = new Guid();
                m_bLogInOk = false;
            }

            /// <summary>
            /// Shallow clone: the copy refers to the same m_LogInUserGroup and m_LogInUser objects
            /// as the original.
            /// </summary>
            public ServerInfo Copy()
            {
                return (ServerInfo)MemberwiseClone();
            }
        };

        public string m_strPassword = "";
        public USER_CAP m_nPermission;
        public string m_strUserName = "";
        public string m_strPhone = "";
        public string m_strEmail = "";
        public string m_strAddress = "";
        public bool m_bEncryption = false;
        public Guid m_nLogInSMKey = new Guid();
        public USER_TYPE m_userType = USER_TYPE.SSM;
        /// <summary>
        /// Starts empty; entries are added by callers.
        /// </summary>
        public List<ServerInfo> m_lstServerInfo = new List<ServerInfo>();

        /// <summary>
        /// The only constructor, so both ids must be supplied; the type is always USER.
        /// </summary>
        public User(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.USER)
        {

        }

        /// <summary>
        /// Shallow clone: strings and value fields are independent, but m_lstServerInfo is the same
        /// list object, so adding to the copy's list also changes the original's.
        /// </summary>
        public User Copy()
        {
            return (User)MemberwiseClone();
        }
    };

    public class UserGroup : BaseConfig
    {
        public USER_CAP m_nPermission;
        public USER_GROUP_TYPE m_userGroupType = USER_GROUP_TYPE.SSM;

        /// <summary>
        /// The type is always USER_GROUP; m_nPermission starts at the enum's zero value.
        /// </summary>
        public UserGroup(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.USER_GROUP)
        {

        }

        /// <summary>
        /// The fields declared here and in BaseConfig are enums and strings, so none of them are
        /// shared mutably between the copy and the original.
        /// </summary>
        public UserGroup Copy()
        {
            return (UserGroup)MemberwiseClone();
        }
    };

    public class SystemInfo : BaseConfig
    {
        /// <summary>
        /// Settings for one monitor slot; m_nIndex is 1-based and m_lstSequence holds ids in
        /// sequence order.
        /// </summary>
        public class Monitor
        {
            public int m_nIndex = 1;
            //사용여부
            public bool m_bEnable = true;
            //사용하는 모니터 컨트롤
            public int m_nMonitorIndex = 1;
            //최대 타일 수
            public int m_nMaxTile = 25;
            //순차뷰 간격
            public int m_nSequenceDuration = 10;
            public List<Guid> m_lstSequence = new List<Guid>();
        };

        public int m_nEmergencyLayoutTime;
        public int m_nEmergencyLayoutLocalOnly;
        public bool m_bEventMapLink;
        public bool m_bEventMoveMapIcon;
        public int m_nInstantDiscardDuration;
        public int m_nNewEventDiscardTime;
        public bool m_bEventGISMapLink;
        public bool IsUseIframeHighPriority;
        public int m_nInstantAutoRecord;
        public int m_nInstantSize;
        public int m_nOSDDisplayLocation;
        public bool m_bMulticast = false;
        public int m_nEventSingleMode;
        public bool m_bEventSingleScreenAllCamera;
        public bool m_bDisplayIVResult = false;
        public bool m_bUseDDNS = false;
        public bool m_bUseDocking;
        public int m_nEventSpotDuration;
        public bool m_bViewCamName2 = false;
        public bool m_bAutoStart = false;
        public bool m_bFullScreen = false;
        public bool m_bAtuoSequence = false;
        public int m_nAutoLock;
        public int m_nAutoLockType = 0;
        public string m_strVersion = "";
        public LANGUAGE_TYPE m_nLanguage = LANGUAGE_TYPE.ENGLISH;
        public bool m_bViewIPAddress = true;
        public DATE_FORMAT_TYPE m_nDateFormat = DATE_FORMAT_TYPE.YYYYMMDD;
        public TIME_FORMAT_TYPE m_nTimeFormat = TIME_FORMAT_TYPE.HHMMSS;
        public bool m_bKeepLastEnvironment = true;
        public bool m_bShowCapturePath;
        public bool m_bCaptureUseDigitSignature = false;
        public bool m_bShowRecordPath;
        public string m_strCapturePath = "";
        public string m_strRecordPath = "";
        public int m_nRecordDuration = 10;
        public int m_nRecordMinFreeSpace = 2;
        public RECORD_FILE_TYPE m_nRecFileType = RECORD_FILE_TYPE.SEC;
        public string m_strVideoSummaryPath = "";
        public bool m_bSecBackupPassword = false;
        public bool m_bUseDigitSignature = false;
        public CONTROLLER_MODEL m_nControllerModel;
        public bool m_bControllerEnable = false;
        public bool LiveViewerInstantLivePriority = false;
        public bool AnprViewerInstantLivePriority = false;
        public DISPLAY_OSD_TYPE m_nDisplayOSD = DISPLAY_OSD_TYPE.SEQUENCE_NAME;
        public DISPLAY_MASK_TYPE m_nDisplayMASK;
        public DISPLAY_MASK_TARGET m_nDisplayMaskTarget;
        public float m_fDisplayMaskScaleW = 1f;
        public float m_fDisplayMaskScaleH = 1f;
        public int m_nOSDFontSize = 9;
        public int m_nOSDFontSizeType = 1;
        public bool m_bDisplayIVRule = false;
        public bool m_bEnableMiniMapMode;
        public MINIMAP_POSITION m_nMiniMapPos;
        public int m_nOSDEventDiscardDuration = 10;
        public float m_fMiniMapSizeRatio = 0.5f;
        public bool m_bMediaCloseInSingle = false;
        public bool m_bKeepAspectRatio = true;
        public bool m_bUseCUDADecoder = false;
        public bool m_bUseQuickSyncDecoder;
        public int m_nFullDecChannel = DEF_VALUE.MAX_SCREEN_TILE_NUM;
        public int m_nHighProfileTileWidth = 640;
        public int m_nHighProfileTileHeight = 360;
        public int m_nDeblockingChannel = 16;
        public int m_nCudaDecChannelCnt = 16;
        //cuda 사용하기 위한 사이즈
        public System.Drawing.Size MinimumResolutionForCudaDec = new System.Drawing.Size(1920, 1080);
        public int m_nIQSDecChannelCnt = 16;
        //IQS 사용하기 위한 사이즈
        public System.Drawing.Size MinimumResolutionForIQSDec = new System.Drawing.Size(1920, 1080);
        public int m_nBufferingSec = 100;
        public bool PreferPerformanceForVideo;
        public bool KeepVideoUniformity = true;
        public int m_nSeqPlayPreTime = 30;
        public int m_nSeqPlayPostTime = 30;
        public string m_strSoundFileName = "";
        public SOUND_LOOP_TYPE m_nSoundLoopType = SOUND_LOOP_TYPE.ONCE;
        public bool m_bUseInstantViewer = true;
        public int m_nInstantViewerCount = 1;
        /// <summary>
        /// The array always has eight slots, and the constructor fills every one of them.
        /// </summary>
        public Monitor[] m_Monitor = new Monitor[8];  //monitor 설정
        public bool IsUseBackupHighProfile = true;
        public int m_nInstantPlayDuration = 60;
        public int m_nInstantLocation = 1;
        public PRINT_FORMAT_TYPE m_nPrintFormat = PRINT_FORMAT_TYPE.ORIGIN;
        public int m_nUseLowVideoUID = 16;
        public int m_nInstantPlayPreTime = 30;
        public int EventPriority = 14;
        public bool m_bViewDisconnectedCamera = true;
        public Dictionary<uint, string> m_dicConfirmTypeItem = new Dictionary<uint, string>();
        public string dashboardDownloadPath = "";
        public string m_strEventSpotSupportEventType = "ALL";
        public bool m_bAnprUseNotePopup = true;
        public string AnprGridColumnOrdering = String.Empty;
        public bool m_bAnprShowOpenButton = true;
        public bool m_bAutoVideoOptimization = true;

        /// <summary>
        /// Uses the parameterless BaseConfig constructor, then sets the type to SYSTEM_INFO and a
        /// fixed default name. No uuid or parent is taken as a parameter.
        /// </summary>
        public SystemInfo()
        {
            m_Uuid = Guid.Empty;
            m_nConfigType = CONFIGURATION_TYPE.SYSTEM_INFO;
            m_strName = "SSM ConsoleStudio";
            // On a new array every slot is null, so each slot gets a Monitor whose m_nIndex is its
            // position plus one: slot 0 gets 1 and slot 7 gets 8.
            for (int i = 0; i < m_Monitor.Length; i++)
            {
                if (m_Monitor[i] == null)
                {
                    m_Monitor[i] = new Monitor();
                    m_Monitor[i].m_nIndex = i + 1;
                }
            }
            // Overrides the defaults of the first five slots. Slots 0 and 1 use monitor controls 1
            // and 2 with 64 and 36 tiles. Slots 2 and 3 are disabled with 0 tiles. Slots 5 to 7
            // keep 25 tiles and monitor control 1.
            m_Monitor[0].m_nMonitorIndex = 1;//모니터 1
            m_Monitor[1].m_nMonitorIndex = 2;//모니터 2
            m_Monitor[2].m_bEnable = false;
            m_Monitor[3].m_bEnable = false;
            m_Monitor[0].m_nMaxTile = 64;
            m_Monitor[1].m_nMaxTile = 36;
            m_Monitor[2].m_nMaxTile = 0;
            m_Monitor[3].m_nMaxTile = 0;
            // Caps slot 4 at 16 tiles: if MAX_SCREEN_TILE_NUM is 9 it gets 9, and if it is 64 it
            // gets 16.
            m_Monitor[4].m_nMaxTile = (DEF_VALUE.MAX_SCREEN_TILE_NUM < 16) ? DEF_VALUE.MAX_SCREEN_TILE_NUM : 16;
            // DDNS is switched on only when CommUtil.GetRegIntValueEx returns 2 for
            // COMMON/SMSelectedType; otherwise it keeps its false default.
            if (CommUtil.GetRegIntValueEx("COMMON", "SMSelectedType") == 2)
                m_bUseDDNS = true;
        }

        /// <summary>
        /// Shallow clone: the m_Monitor array with its Monitor objects, and m_dicConfirmTypeItem,
        /// are shared with the original, so changing a monitor through the copy changes both.
        /// </summary>
        public SystemInfo Copy()
        {
            return (SystemInfo)MemberwiseClone();
        }
    };

    public class ClientConfig : BaseConfig
    {
        public uint m_nLogInLockTime = 30;
        public bool m_bLoginLock = true;
        public bool m_bKeepDeviceEvent = true;

        /// <summary>
        /// The type is always CLIENT; the lock time starts at 30 and login lock is on.
        /// </summary>
        public ClientConfig(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.CLIENT)
        {
        }
    };
};
