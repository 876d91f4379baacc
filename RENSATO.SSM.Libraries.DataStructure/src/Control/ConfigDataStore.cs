using System;
using System.Collections.Generic;
using System.Linq;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Json;

using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    //protocol update 세부기능별 기능명령 정의 (HttpJsonReplayToServer.cs, VideoOSService.cs과 짝)
    #region 로그인정보 저장
    /// <summary>
    /// 로그인정보 저장 클래스/Blackpearl 2.0
    /// [RENSATO.SSM.Libraries.DataStructure.Control.LogInInfo.cs] 정의의 Copy
    /// </summary>
    [Serializable]
    public class LogInInfo : BaseObj
    {
        public LogInInfo()
        {
        }
        /// <summary>
        /// Every field declared here is a value type or a string, so the copy's own fields can
        /// change independently of the original.
        /// </summary>
        public LogInInfo Copy()
        {
            LogInInfo obj = (LogInInfo)this.MemberwiseClone();
            return obj;
        }
        #region attribute
        public UInt32 m_nPort = 0;
        public string m_strID = "";
        public string m_strPassword = "";
        public string m_strAddress = "";
        public UInt32 m_IsLocalAccess = 0;
        public UInt32 m_IsSaveID = 0;
        public UInt32 m_IsAutoLogIn = 0;
        public bool m_bMulticast = false;
        public int m_nSMSelectedType;
        public bool m_bForceLogIn = false;
        public UInt32 m_nLockTime = 0;
        public UInt32 m_nLogInFailCnt = 0;
        public UInt32 m_nLicenseFeatureID = 0;
        /// <summary>
        /// A separate counter from m_nLogInFailCnt. Nothing here keeps the two equal.
        /// </summary>
        public UInt32 LoginFailCount = 0;
        public string LoginToken = "";
        /// <summary>
        /// Defaults to true, so a new instance auto-starts unless it is set to false.
        /// </summary>
        public bool IsAutoStart = true; //기본값
        public UInt32 m_nNotifyPasswordChangePeriod = 0;
        public int UserStatus = 0;
        /// <summary>
        /// No initializer, unlike the other strings, so it stays null until assigned.
        /// </summary>
        public string RedirectURL;
        #endregion
    }
    #endregion

    #region SiteTableInfo, original DVIEWMessageExchange.h GCP_REQ_APPLY_SITE_TABLE_xxx
    /// <summary>
    /// DB Site NScreen Manager에서 Site 정보 갱신 요청시 Site에 할당되는 채널리스트를 정의한 메시지 구조체
    /// global_network/DVIEWInterface.h SITE_TABLE_INFO로 부터 이전됨
    /// </summary>
    [Serializable]
    public class SiteTableInfo : BaseCommand
    {
        public SiteTableInfo()
        {
            // Starts as an empty list so callers can add without a null check. The public setter
            // can still replace it with null.
            ChannelNodeList = new List<ChannelAssignInfo>();
        }

        public Guid ParentNodeGuid
        {
            get;
            set;
        }
        public List<ChannelAssignInfo> ChannelNodeList
        {
            get;
            set;
        }
        public OPERATION Operation
        {
            get;
            set;
        }

        public class ChannelAssignInfo
        {
            public ChannelAssignInfo()
            {
            }

            public Guid ChannelNodeGuid
            {
                get;
                set;
            }
            public CHANNEL_TYPE ChannelType
            {
                get;
                set;
            }
            public Guid SiteGuid
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Explicit int values. If the message is sent with numeric enums, renumbering changes what
        /// a receiver reads.
        /// </summary>
        public enum OPERATION : int
        {
            ADD = 0,
            REMOVE = 1,
            UPDATE_ASSIGN = 2,
            // Names 007 SystemService uses (appended).
            ADD_CHANNEL = ADD,
            DELETE_CHANNEL = REMOVE,
            MOVE_CHANNEL = 3,
            // Names 023 DataService uses (appended).
            REMOVE_CHANNEL = REMOVE,
            REMOVE_CHANNEL_CHILD = 4,
        }
    }
    #endregion

    #region LayoutTableInfo, original LAYOUT_TABLE_INFO (RENSATO.SSM.Libraries.DataStructure.Channels.APPLY_LAYOUT_TABLE)
    /// <summary>
    /// GCP -> DBAgent 요청 메시지, DBAgent 에서 S.NScreen 화면구성(Layout)에 대한 정보 요청시 사용
    /// </summary>
    [Serializable]
    public class LayoutTableInfo : BaseCommand
    {
        /// <summary>
        /// Starts with an empty list, as SiteTableInfo does. The setter can replace it.
        /// </summary>
        public LayoutTableInfo()
        {
            LayoutAssignList = new List<LayoutAssignInfo>();
        }

        /// <summary>
        /// DB Agent 인 경우에는 Layout GUID (UUID)가 포함되고
        /// GCP 인 경우에는 Layout ID 가 포함된다.
        /// </summary>
        public List<LayoutAssignInfo> LayoutAssignList
        {
            get;
            set;
        }
        /// <summary>
        /// ADD_PARENT_LAYOUT			[GCP -> DBAgent] S.NScreen Layout 추가 요청
        /// REMOVE_PARENT_LAYOUT		[GCP -> DBAgent] S.NScreen Layout 제거 요청
        /// </summary>
        public OPERATION Operation
        {
            get;
            set;
        }

        public class LayoutAssignInfo
        {
            public LayoutAssignInfo()
            {

            }
            /// <summary>
            /// 추가 Layout : DBAgent 에서 생성한 LayoutGUID (UUID)
            /// 삭제 Layout : 삭제할 LayoutGUID (UUID)
            /// </summary>
            public Guid NodeGuid
            {
                get;
                set;
            }
            /// <summary>
            /// 추가 Layout : 부모 노드 GUID (UUID)
            /// 삭제 Layout : NULL (zero)
            /// </summary>
            public Guid ParentNodeGuid
            {
                get;
                set;
            }
        }

        //IW-50186 제품분석 개선포팅 희망 (DB, Server) 
        public enum OPERATION
        {
            /// <summary>
            /// REMOVE gets the implicit value 1.
            /// </summary>
            ADD = 0,//!< [GCP -> DBAgent] S.NScreen Layout 추가 요청
            REMOVE,//!< [GCP -> DBAgent] S.NScreen Layout 제거 요청
            DELETE = REMOVE, // name 007 SystemService uses
        }
    }
    #endregion

    #region EposEvent
    /// <summary>
    /// EPOS 이벤트 (검색뷰)
    /// </summary>
    [Serializable]
    public class EposEvent : BaseObj
    {
        public long m_tPlayTime;
        public string m_strExtInfo = "";
    }
    #endregion

    #region TalkFileInfo
    /// <summary>
    /// Talk(빠른 음성) 파일 정보 (Multicast Talk 사용)
    /// </summary>
    [Serializable]
    public class TalkFileInfo : BaseObj
    {
        public TalkFileInfo()
        {
        }
        /// <summary>
        /// Shallow copy. The two string fields have no initializer and may be null in both objects.
        /// </summary>
        public TalkFileInfo Copy()
        {
            TalkFileInfo obj = (TalkFileInfo)this.MemberwiseClone();
            return obj;
        }
        public int m_nIndex;
        public int m_nRev;
        public int m_nFileType;
        public int m_nFileSize;
        public string m_strFileName;
        public string m_strUniqueName;
    }
    #endregion

    /// <summary>
    /// Clustering Infomation
    /// </summary>
    [Serializable]
    public class ClusteringInfo : BaseCommand
    {
        public int serverPort;
        public string clusterPassword = "";
        public string domainGuid = "";
        public string serverIP = "";
        public string serverID = "";
        public string serverPassword = "";
        public string mainServerGuid = "";
        public string serverName = "";
        public string serverLicense = "";
        public string serverVersion = "";
        public string masterGuid = "";
    }


    //  클러스터링 상태 정보
    public class ClusteringStatus : BaseCommand
    {
        public uint progress;
        public RES_CODE resCode;
    }

    //  NTP 마지막 동기화 시각
    public class NtpLastSyncTime : BaseCommand
    {
        public string lastSyncTime = "";
    }

    //  서버 시각 정보
    public class ServerTimeInfo : BaseCommand
    {
        public SYSTEM_TIME serverTime;
        public long utcTime;
    }

    //  채널 FailOver 우선순위
    public class ChannelFailOverPriority : BaseCommand
    {
        /// <summary>
        /// Nullable, so "no priority" (null) is a distinct state from priority 0.
        /// </summary>
        public int? failOverPriority;
        public string guid = "";
        public string deviceId = "";
    }
    #region Snapshot
    public class Snapshot : BaseCommand
    {
        /// <summary>
        /// The JsonProperty names fix the JSON keys, so renaming these fields does not change the
        /// wire format.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ImageSize")]
        public UInt32 m_nImageSize;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Image")]
        public byte[] m_btImage;
    }
    #endregion
    #region AutoDiscoveryIgnoreList
    public class AutoDiscoveryIgnoreList : BaseCommand
    {
        public class DeviceInfo
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("ModelName")]
            public string m_strModelName = "";
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("MACAddress")]
            public string m_strMACAddress = "";
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("IPAddress")]
            public string m_strIPAddress = "";
        }

        /// <summary>
        /// Starts empty rather than null, so an empty ignore list serializes as an empty array.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("DeviceInfoList")]
        public List<DeviceInfo> m_lstDeviceInfo = new List<DeviceInfo>();
    }
    #endregion

    /// <summary>
    /// 윈도우 마지막 상태정보 저장 클래스
    /// </summary>
    [Serializable]
    public class LastSetting : BaseObj
    {
        public int TabWindowIndex
        {
            get;
            set;
        }
        public uint ManagerID
        {
            get;
            set;
        }
        public string ScreenDeviceName
        {
            get;
            set;
        }

        // Normal -> WindowState initial으로 설정
        // Maximized -> WindowState maximized로 설정
        // Minimized -> WindowState minimized로 설정
        // FullScreen -> Set Screen To FullScreen
        public string WindowState
        {
            get;
            set;
        }

        // 창위치 (x,y) width, height
        public System.Drawing.Rectangle LastFormLocation = new System.Drawing.Rectangle();

        //프로그램 종료시 상태 저장 여부
        public bool IsSaveLayout
        {
            get;
            set;
        }
        //프로그램 종료 시 시퀀스 재생 여부
        public string LastSequence
        {
            get;
            set;
        }
        public bool IsShowTimeLine
        {
            get;
            set;
        }
        public bool IsCollapsedRightPanel
        {
            get;
            set;
        }
        public bool IsCollaspedSmartPanel
        {
            get;
            set;
        }
        public bool IsCollaspedLeftPanel
        {
            get;
            set;
        }

        /// <summary>
        /// Starts with a new Layout, so a LastSetting never carries a null layout unless one is
        /// assigned.
        /// </summary>
        public Layout LastLayout = new Layout();

    }

    #region Sequence
    /// <summary>
    /// 시퀀스 레이아웃의 부모구조
    /// </summary>
    [Serializable]
    public class Sequence : BaseObj
    {
        public List<Layout> LayoutList = new List<Layout>();

        #region attribute
        public string ID  //시퀀스별 Unique ID
        {
            get;
            set;
        }
        public bool IsRunning
        {
            get;
            set;
        }
        public uint Index
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public int Duration
        {
            get;
            set;
        }
        public uint PrepareTime
        {
            get;
            set;
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// Settings - General: Open configuration: 시작옵션
    /// </summary>
    [Serializable]
    public class OpenConfiguration : BaseObj
    {
        public OpenConfiguration()
        {

        }
    }

    /// <summary>
    /// 채널이름/OSD변경 메시지
    /// </summary>
    [Serializable]
    public class NameConfig : BaseObj
    {
        public NameConfig()
        {
        }

        /// <summary>
        /// IsChangedName and IsChangedOSD mark which half of this message changed. The name fields
        /// and the OSD fields are set independently.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public CHANNEL_TYPE ChannelType
        {
            get;
            set;
        }

        /// <summary>
        /// 채널 이름 변경 여부
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public bool IsChangedName
        {
            get;
            set;
        }

        /// <summary>
        /// 채널 이름
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// OSD 변경  여부
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public bool IsChangedOSD
        {
            get;
            set;
        }

        /// <summary>
        /// OSD 변경 Camera uuid
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public Guid OSDCameraUuid
        {
            get;
            set;
        }

        /// <summary>
        /// OSD 적용 여부(체크박스)
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public bool OSDDisplay
        {
            get;
            set;
        }

        /// <summary>
        /// OSD 이름
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public string OSDName
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 비밀번호 설정 메시지
    /// </summary>
    [Serializable]
    public class PasswordConfig : BaseObj
    {
        public PasswordConfig()
        {
        }

        [MessageDistributor(MessageType.Command)]
        public CHANNEL_TYPE ChannelType
        {
            get;
            set;
        }

        [MessageDistributor(MessageType.Command)]
        public string Password
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 1.2.4132 [3P-SENSORs9000 RoIs 지원] Enable Control from External Aux
    /// </summary>
    [Serializable]
    public class ExtAux2Ctrl : BaseObj
    {
        public ExtAux2Ctrl()
        {
            // Starts empty so Command and CommandList can be filled separately.
            CommandList = new List<string>();
        }

        [MessageDistributor(MessageType.Command)]
        public string Command { get; set; }

        [MessageDistributor(MessageType.Command)]
        public List<string> CommandList { get; set; }
    }

    [Serializable]
    public class LicenseRequest : BaseObj
    {
        /// <summary>
        /// Defaults to online. The C2V/V2C paths are separate fields from the server address and
        /// ports.
        /// </summary>
        public bool isOnline = true;
        /// <summary>/// 라이센스서버 Ip 주소 /// </summary>
        public string serverIpAddress;
        /// <summary>/// 라이센스서버 Port 번호 /// </summary>
        public int serverPort;
        /// <summary>/// 라이센스서버 Ssl Port 번호 /// </summary>
        public int serverSslPort;
        /// <summary>/// 라이선스 인증 요청 Product Key /// </summary>
        public string productKey;
        /// <summary>/// 라이에스 발급을 위해 필요한 C2V 파일이 위치한 디렉토리 경로 /// </summary>
        public string c2vDirectoryPath;
        /// <summary>/// 라이에스 발급을 위해 필요한 V2C파일에 대한 경로 /// </summary>
        public string v2cFilePath;

    }

    /// <summary>
    /// 사용자 계정 정보
    /// </summary>
    [Serializable]
    public class UserAccountInfo : BaseObj
    {
        public class UserAccount
        {
            public Guid Uuid;
            public string Id;
            public string Password;

            /// <summary>The MediaServer line's name of Id.</summary>
            public string UserID
            {
                get { return Id; }
                set { Id = value; }
            }
            public Guid UserGroupUuid;
            public USER_TYPE UserType;
        }

        /// <summary>
        /// The accounts keyed by user id, as the MediaServer line carries them.
        /// </summary>
        public Dictionary<string, UserAccount> UserAccounts = new Dictionary<string, UserAccount>();

        /// <summary>
        /// Starts empty, so a request with no accounts carries an empty list rather than null.
        /// </summary>
        public List<UserAccount> lstUserAccount = new List<UserAccount>();
    }

    [Serializable]
    public class RtspUrlRequest : BaseObj
    {
        /// <summary>
        /// Defaults request the high profile of a live stream over TCP, with an empty URL until one
        /// is filled in.
        /// </summary>
        public PROFILE_TYPE profileType = PROFILE_TYPE.HIGH;
        public STREAM_TYPE streamType = STREAM_TYPE.LIVE;
        public SDK_MEDIA_PROTOCOL_TYPE protocolType = SDK_MEDIA_PROTOCOL_TYPE.TCP;
        public String rtspUrl = string.Empty;
    }
}
