using System;
using System.Collections.Generic;

namespace DllSmClientMan
{
    #region webModel
    /// <summary>
    /// 파일 정보 리스트
    /// </summary>
    class SmFileInfoList
    {
        /// <summary>
        /// Created by the constructor so a fresh instance serializes an empty list rather than
        /// null, and callers can Add without a null check.
        /// </summary>
        public List<SmFileInfo> FileInfo;       // 파일 정보 리스트

        //생성자
        public SmFileInfoList()
        {
            FileInfo = new List<SmFileInfo>();
        }
    }

    /// <summary>
    /// 파일 정보
    /// </summary>
    class SmFileInfo
    {
        /// <summary>
        /// Field names are the wire names; renaming any public field here changes the serialized
        /// key and breaks the exchange with the other side.
        /// </summary>
        public string FileName;                 // 파일 이름
        /// <summary>
        /// Unsigned, so a negative size from the peer cannot be represented and fails
        /// deserialization.
        /// </summary>
        public ulong FileSize;                  // 파일 용량
        public string FileUniqueName;           // 파일 고유 이름
        public long Index;                      // 인덱스
        /// <summary>
        /// Lower-case unlike its siblings; the casing is part of the serialized name and must stay
        /// as written.
        /// </summary>
        public long fileRevision;               // 파일 리비젼
    }

    /// <summary>
    /// RAID Info
    /// </summary>
    class SmRaidInfo
    {
        public string Address;                      // IP 주소, 포트
        public string ModelName;                    // 모델명
        public string Name;                         // Raid 이름
        public string ParentUID;                    // 부모 장비 UID
        /// <summary>
        /// Each level of the RAID tree is pre-built by its constructor, so a new SmRaidInfo already
        /// holds an empty controller list down the chain.
        /// </summary>
        public SmRaidControllerList RaidControllerList;    // Raid 컨트롤러 리스트
        public ulong Status;                        // 상태
        public string UID;                          // 객체 UID

        // 생성자
        public SmRaidInfo()
        {
            // Without this, reading RaidControllerList.RaidController on a new instance would
            // throw NullReferenceException.
            RaidControllerList = new SmRaidControllerList();
        }
    }

    /// <summary>
    /// RAID 컨트롤러 리스트
    /// </summary>
    class SmRaidControllerList
    {

        // 생성자
        public SmRaidControllerList()
        {
            // Empty by default; a payload that omits the array leaves this empty list in place
            // rather than null.
            RaidController = new List<SmRaidController>();
        }

        public List<SmRaidController> RaidController;        // Raid 컨트롤러

    }

    /// <summary>
    /// RAID 컨트롤러
    /// </summary>
    class SmRaidController
    {
        public SmDriveGroupInfoList DriveGroupInfoList;       // 드라이브 그룹 정보 리스트

        // 생성자
        public SmRaidController()
        {
            // Keeps the controller-to-drive-group chain non-null for a freshly built object.
            DriveGroupInfoList = new SmDriveGroupInfoList();
        }
    }

    /// <summary>
    /// 드라이브 그룹 정보 리스트
    /// </summary>
    class SmDriveGroupInfoList
    {
        public SmDriveGroupInfoList()
        {
            DriveGroupInfo = new List<SmDriveGroupInfo>();
        }
        public List<SmDriveGroupInfo> DriveGroupInfo;      // 드라이브 그룹 정보
    }

    /// <summary>
    /// 드라이브 그룹 정보
    /// </summary>
    class SmDriveGroupInfo
    {
        public SmPhysicalDiskList PhysicalDiskList;        // 물리 디스크 리스트
        public SmVirtualDiskList VirtualDiskList;          // 버추얼 디스크 리스트

        // 생성자
        public SmDriveGroupInfo()
        {
            // Both disk lists are initialised so that a drive group with only physical or only
            // virtual disks still exposes an empty list for the other.
            PhysicalDiskList = new SmPhysicalDiskList();
            VirtualDiskList = new SmVirtualDiskList();
        }
    }

    /// <summary>
    /// 물리 디스크 리스트
    /// </summary>
    class SmPhysicalDiskList
    {
        public SmPhysicalDiskList()
        {
            PhysicalDiskInfo = new List<SmPhysicalDiskInfo>();
        }
        public List<SmPhysicalDiskInfo> PhysicalDiskInfo;      // 물리 디스크
    }

    /// <summary>
    /// 버추얼 디스크 리스트
    /// </summary>
    class SmVirtualDiskList
    {
        public SmVirtualDiskList()
        {
            VirtualDiskInfo = new List<SmVirtualDiskInfo>();
        }
        public List<SmVirtualDiskInfo> VirtualDiskInfo;        // 가상 디스크
    }

    /// <summary>
    /// 물리 디스크
    /// </summary>
    class SmPhysicalDiskInfo
    {
        public long SlotNumber;             // 슬롯 번호
        public long Status;                 // 상태
    }


    /// <summary>
    /// 버추얼 디스크
    /// </summary>
    class SmVirtualDiskInfo
    {
        public ulong FreeSpace;                // 남은 용량
        public string Name;                    // 이름
        public ulong Status;                   // 상태
        public ulong TotalSpace;               // 전체 용량
        /// <summary>
        /// Stored as a whole number, so any fractional ratio sent by the peer cannot be kept here.
        /// </summary>
        public ulong UsedRatio;                // 사용 비율
        public ulong UsedSpace;                // 사용 용량
    }


    /// <summary>
    /// 프리셋 그룹 리스트
    /// </summary>
    class SmPresetGroupList
    {
        public SmPresetGroupList()
        {
            PresetGroup = new List<SmPresetGroupWebModel>();
        }
        public List<SmPresetGroupWebModel> PresetGroup;       // 프리셋 그룹
    }

    /// <summary>
    /// 프리셋 그룹
    /// </summary>
    class SmPresetGroupWebModel
    {
        public string CamID;                        // 카메라 아이디

        public string ID;                            // ID
        public ulong PatrolInterval;                // 패트롤 인터벌
        public SmPresetGroupSequence Sequence;        // 프리셋 그룹 시퀀스
        public ulong Using;                    // 사용유무

        // 생성자
        public SmPresetGroupWebModel()
        {
            // Sequence starts with an empty Index list, so a group with no presets serializes as
            // an empty sequence rather than null.
            Sequence = new SmPresetGroupSequence();
        }
    }

    /// <summary>
    /// 프리셋 그룹 시퀀스
    /// </summary>
    class SmPresetGroupSequence
    {
        public SmPresetGroupSequence()
        {
            Index = new List<uint>();
        }
        /// <summary>
        /// Order of entries is the preset order; the list is not sorted or de-duplicated here.
        /// </summary>
        public List<uint> Index;              // 인덱스
    }

    /// <summary>
    /// 발송할 데이터 정보 MTM 포함
    /// </summary>
    class SmMonitoringData
    {
        /// <summary>
        /// Keys are free strings; a duplicate key added with Add throws ArgumentException, while
        /// assignment through the indexer overwrites.
        /// </summary>
        public Dictionary<string, string> data;         // 데이터
        public string monitorType;               // 모니터링 타입

        // 생성자
        public SmMonitoringData()
        {
            data = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// 로그인 시도
    /// </summary>
    class SmLoginRequest
    {
        public string clientVersion;             // 클라이언트 버전
        public string id;                        // 아이디
        public string ip;                        // IP
        /// <summary>
        /// Plain string field, serialized exactly as set.
        /// </summary>
        public string password;                  // 패스워드
        public long service;                    // 서비스

    }

    /// <summary>
    /// 로그인 응답
    /// </summary>
    class SmLoginResponse
    {
        public long HeartbeatInterval;          // 하트비트 간격
        public string LicenseCap;                // 사용 기능
        public long LicenseFeatureID;           // Featrue ID
        /// <summary>
        /// Zero is a special value meaning no forced change period, not an immediate expiry.
        /// </summary>
        public long PasswordChangePeriod;       // 패스워드 갱신 기간(day), 0 = 갱신주기 없이 계속 사용
        public long ServerType;                 // 서버 타입
        public string SessionId;                 // 세션 ID
        public string UID;                       // UID
        public string UserGroupUID;              // UserGoup UID
    }

    /// <summary>
    /// 이벤트 스케쥴 리스트
    /// </summary>
    class SmRecordingScheduleList
    {
        public SmRecordingScheduleList()
        {
            // Pre-created so an empty schedule set serializes as an empty array.
            RecordingSchedule = new List<SmRecordingSchedule>();
        }
        public List<SmRecordingSchedule> RecordingSchedule;   // 이벤트 스케쥴
    }

    /// <summary>
    /// 이벤트 스케쥴
    /// </summary>
    class SmRecordingSchedule
    {
        public string Description;       // 설명
        public string Name;              // 이름
        public string NameExt;           // 리플레이션 번호
        public string ParentUID;         // 부모 UID
        public List<SmRecordingScheduleMapping> RecordingScheduleMapping;      // 이벤트 조건 목록
        public ulong Revision;          // 리비전
        public ulong Type;              // 타입
        public string UID;               // UID

        // 생성자
        public SmRecordingSchedule()
        {
            // A schedule with no mappings keeps an empty list instead of null.
            RecordingScheduleMapping = new List<SmRecordingScheduleMapping>();
        }
    }

    /// <summary>
    /// 이벤트 구간
    /// </summary>
    class SmRecordingScheduleMapping
    {
        public ulong EventType;     // 이벤트 타입
        public string ScheduleUID;   // 이벤트 스케쥴 UID
    }



    /// <summary>
    /// 스케쥴 리스트
    /// </summary>
    class SmScheduleList
    {
        public SmScheduleList()
        {
            Schedule = new List<SmSchedule>();
        }
        /// <summary>
        /// Not created by the constructor, unlike Schedule, so it stays null until assigned and
        /// callers must check it.
        /// </summary>
        public SmHolidaySchedule HolidaySchedule;           // 이벤트 스케쥴
        public List<SmSchedule> Schedule;                   // 수동 스케쥴
    }

    /// <summary>
    /// 이벤트 스케쥴
    /// </summary>
    class SmHolidaySchedule
    {
        /// <summary>
        /// SmHolidaySchedule carries the same fields as SmSchedule but is a separate type, so a
        /// change to one is not picked up by the other.
        /// </summary>
        public SmHolidaySchedule()
        {
            ScheduleObject = new List<SmScheduleObject>();
        }
        public string Description;      // 설명
        public string Name;             // 이름
        public string NameExt;          // 리플레이션 번호
        public string ParentUID;        // 부모 UID
        public List<SmScheduleObject> ScheduleObject;   // 시간 구간
        public ulong ScheduleType;      // 스케쥴 타입 연간, 주간
        public ulong Type;              // 스케쥴 타입
        public string UID;              // UID
        public bool UseHoliday;         // 휴일 시간 계산 사용유무
    }

    /// <summary>
    /// 스케쥴
    /// </summary>
    class SmSchedule
    {
        public SmSchedule()
        {
            ScheduleObject = new List<SmScheduleObject>();
        }
        public string Description;      // 설명
        public string Name;             // 이름
        public string NameExt;          // 리플레이션 번호
        public string ParentUID;        // 부모 UID
        public List<SmScheduleObject> ScheduleObject;   // 시간 구간
        public ulong ScheduleType;      // 스케쥴 타입 연간, 주간
        public ulong Type;              // 스케쥴 타입
        public string UID;              // UID
        public bool UseHoliday;         // 휴일 시간 계산 사용유무
    }
    /// <summary>
    /// 스케쥴 구간
    /// </summary>
    class SmScheduleObject
    {
        /// <summary>
        /// Times are kept as strings; their format is not checked here, and an unparsable value
        /// passes through unchanged.
        /// </summary>
        public string EndTime;      // 종료시간
        public string StartTime;    // 시작시간
        /// <summary>
        /// The subtype is a plain number with no range check on this side.
        /// </summary>
        public ulong SubType;             // 타입 (하루 스케쥴 이벤트 유무 설정)
    }


    /// <summary>
    /// Media Server 컴포넌트 요청
    /// </summary>
    class SmComponentRegisterQuery
    {
        public long type;       // 컴포넌트 타입
        public string oid;      // OID
    }


    /// <summary>
    /// 컴포넌트 등록 결과
    /// </summary>
    class SmComponentRegisterResult
    {
        public string UID;      // 컴포넌트 UID
    }

    /// <summary>
    /// 돌출 이벤트
    /// </summary>
    class SmInterestingEvent
    {
        /// <summary>
        /// The name holds a monitoring type number in text form.
        /// </summary>
        public string name;         // 이름 (MonitoringType Num);
        public uint type;           // 타입
        public uint filterType;     // 필터 타입
        /// <summary>
        /// Zero is a valid value and is not treated specially here.
        /// </summary>
        public uint discardTimeSec; // 폐기 시간
        public uint priority;       // 우선순위
        public uint category;       // 카테고리
    }

    /// <summary>
    /// 장비 Health Monitoring 리스트
    /// </summary>
    class HealthMonitoringList
    {
        public HealthMonitoringList()
        {
            HealthMonitoring = new List<HealthMonitoringData>();
        }
        public List<HealthMonitoringData> HealthMonitoring;// 장비 Health Monitoring
    }

    /// <summary>
    /// 장비 Health Monitoring
    /// </summary>
    class HealthMonitoringData
    {
        public string Address;           // IP 주소, 포트
        public long CreateTime;         // 생성 일자
        public long CurrentTime;        // 현재 일자
        /// <summary>
        /// Example: DiskTotalSize 1000000 KB and DiskFreeSize 250000 KB give a free percentage of
        /// 25.
        /// </summary>
        public ulong DiskFreePercentage; // 드라이브 총 용량 사용 중 남아있는 비율(%)
        /// <summary>
        /// Measured in KByte, so multiply by 1024 for a byte count.
        /// </summary>
        public ulong DiskFreeSize;       // 드라이브 총 남아있는 용량 (단위 : KByte)
        public ulong DiskTotalSize;      // 드라이브 총 용량(단위 : KByte)
        public ulong MemoryUsage;        // 메모리 Usage
        public string Name;              // 이름
        public string NameExt;           // 리플레이션 번호
        public ulong NetworkBytesPerSec; // 네트워크 사용 (Byte/1초)
        public string ParentUid;         // 부모 UID
        public ulong ProcessorUsage;     // 프로세스 사용율
        public ulong Status;             // 상태
        public ulong SubType;            // 프로덕트 타입
        public ulong Type;               // 타입
        public string Uid;               // UUID16

    }


    /// <summary>
    /// 라이선스 확인 주기
    /// </summary>
    class SmLicenseInfo
    {
        public string guid;                     // 라이선스 guid
        public string featureId;                // 라이선스 featureID
        public bool expired;                    // 만료여부
        /// <summary>
        /// Channel counts are sent as strings and must be parsed before any arithmetic.
        /// </summary>
        public string licenseChannel;           // 라이선스 등록 채널 수
        public string licenseType;              // 라이선스 타입
        public string recordLicenseChannel;     // 라이선스 등록 녹화 채널 수
        public int status;                      // 라이센스 상태
    }

    /// <summary>
    /// 이중화 MgmtServer 정보
    /// </summary>
    class SmMgmtServer
    {
        public ulong autoTransfer;              // 미디어 서버 구동 시 이전에 연동되어 있던 단말과 자동 재연결 여부
        public ulong eventDiscardDuration;      // 동일 이벤트로 판단하는 시간값 
        public ulong eventFilter;               // MgmtServer에 보고 이벤트 레벨 
        public ulong keepDeviceEvent;           // 단말에서 전달된 AlarmIn 이벤트 처리 방식: 필터링된 이벤트도 포함하여 저장할지 여부
        public ulong lockMaintainTime;          // 계정 락 상태 유지 시간 
        public ulong logExpireDay;              // 로그 파일 보관일
        public string name;                     // MgmtServer 명칭
        /// <summary>
        /// A string rather than a number; "0" marks the primary of a redundant pair and n marks
        /// replica order n.
        /// </summary>
        public string nameExt;                  // 이중화 여부 판단 : 0 = 이중화 설정 session1, 숫자 n = 이중화 설정, 복제본 order n
        public string parentGuid;               // MediaSerevr 일 경우 SYSTEM_UUID, MgmtServer 경우 MediaServer GUID
        public ulong passwordChangePeriod;      // 패스워드 갱신 주기 (0 = 갱신 주기 없이 계속 사용)
        public ulong passwordMissCount;         // 로그인 실패 허용 횟수
        /// <summary>
        /// Only the listed codes 2, 6 and 7 are described; other values are not interpreted here.
        /// </summary>
        public ulong type;                      // MgmtServer Type (2:Standalone, 6:Warm Spare, 7:Hot Spare)
        public string guid;                     // MgmtServer uuid16
        public string version;                  // MgmtServer version;
    }

    /// <summary>
    /// Event
    /// </summary>
    class SmEventMessage
    {
        public SmEventMessage()
        {
            Parameter = new List<SmParameter>();
            // The event type nests a list of itself, so a message can carry child events; @event
            // is needed because event is a C# keyword.
            @event = new List<SmEventMessage>();
        }
        public string Classification;         // 원인 근원지 분류 (SSM, Device)
        /// <summary>
        /// Milliseconds since the Unix epoch in UTC, for example 1000 is one second after
        /// 1970-01-01 00:00:00 UTC.
        /// </summary>
        public ulong ConfirmTime;             // 이벤트 확인 시간.(1970.1.1 00:00:00 UTC 기준 1/1,000 Sec)
        public string Context;                // 기본 문안
        public ulong DetectionTime;           // 장비에서 이벤트가 수신된 시간.(1970.1.1 00:00:00 UTC 기준 1/1,000 Sec)
        public string GroupID;                // 이벤트 발생 시 다중으로 이벤트 발생지와 관계 있는 경우 GroupID를 이용하여 구분한다.
        /// <summary>
        /// A Uuid16 in its 32-character text form.
        /// </summary>
        public string ID;                     // SSM에서 생성한 ID. Uuid16 (32 Byte) 변환
        public ulong OccurrenceTime;          // 이벤트 발생 시간.(1970.1.1 00:00:00 UTC 기준 1/1,000 Sec)
        public ulong Operation;               // 조작자 (Enum.SmCommon.OPERATION_TYPE)
        public List<SmParameter> Parameter;           // 조건
        public string ParentSystemUuid;       // 이벤트 발생지와 관계 있는 Uuid16
        public string ResultDescription;      // 결과 문구
        public string ResultKeyword;          // 결과 문구 키워드
        public string SessionID;              // 단말에서 이벤트가 발생된 경우 확인 가능한 Session ID 정보
        public string SourceID;               // 장비. (이벤트를 보고하는)
        public string SourceParentID;         // 장비 상위 장비. (채널을 등록한)
        public ulong SourceType;              // 등륵 단말기 Component Type
        public ulong Status;                  // 상태 (Enum.SmCommon.EVENT_STATUS)
        public ulong SubType;                 // Event SubType (Enum.SmCommon.EVENT_SUB_TYPE)
        public string SystemUuid;             // Event가 발생한 장소(System) Uuid16
        public ulong Type;                    // Event Type (SmCommon.SmDeviceMonitoringType)
        public string TypeID;                 // GroupID와 연동
        public string UserID;                 // 조작자
        public string UserUID;                // 사용자 UID (로컬계정(ssm계정), 외부계정, 외부도메인계정)
        public List<SmEventMessage> @event;           // 이벤트

    }
    /// <summary>
    /// Event Message Meta info
    /// </summary>
    class SmEventMetaInfo
    {
        public string ElementID;        // 이벤트 요소 유무에 따라 포함 여부 결정
        /// <summary>
        /// Example: with {1} as the index placeholder, the value of the matching parameter is
        /// inserted into the text.
        /// </summary>
        public string Message;          // 이벤트 파라미터에 변경 값 삽입, {1} = 인덱스. (장비에서 받은 AlarmIn, AlarmOut은 제외)
    }

    /// <summary>
    /// Parameter
    /// </summary>
    class SmParameter
    {
        public string Key;       // 구분값
        public string Value;     // 값
    }

    /// <summary>
    /// Client 계정 정보.
    /// </summary>
    class SmUserAccount
    {
        public string guid;                     // ssm uuid16
        public string parentGuid;               // 소속 user group uuid16
        public string userId;                   // login id
        public string password;                 // login password
        /// <summary>
        /// 0 means an OS account and 1 means a web account.
        /// </summary>
        public uint userType;                   // 사용자 타입 eUserType.os : 0, eUserType.web : 1
    }

    /// <summary>
    /// Client 계정 그룹 정보
    /// </summary>
    class SmUserGroup
    {
        public string guid;                     // ssm user group uuid16
        public ulong permission;                    // 인아웃도어, ptz, 시스템, 백업, 알람, 외부장비...
    }
    /// <summary>
    /// Client 계정별 권한 정보
    /// </summary>
    class SmUserGroupChannelInfo
    {
        public string channelGuid;                // 채널(카메라, 엔코더...) uuid16, (0 = 시스템)
        public ulong channelType;               //채널 타입 BaseObject.CHANNEL_TYPE = 옥내, 옥외, 엔코더...
        public string componentGuid;              // 서버 구성요소(미디어서버, 시스템매니저) uuid16
        public string siteGuid;                   // 계정그룹 소속 guid. 시스템 guid, site 구성일 경우 = site guid
    }

    /// <summary>
    /// MediaServer 이중화 서버 정보
    /// </summary>
    class SmFailoverHistory
    {
        /// <summary>
        /// Seconds in time_t form, unlike the millisecond event times elsewhere in this file.
        /// </summary>
        public long failBackTime;               // failback 시간 (time_t)
        public string failOverParentGuid;        // 장비에 Failover 정보로 설정되어 있는 MediaServer parentGuid
        public string failOverServerGuid;        // Failover 동작 중인 MediaServer guid
        public long failOverTime;               // failover 전환 시간 (time_t)
        public string unitGuid;                  // Failover 전환 장비 guid
    }



    /// <summary>
    /// Mobile 단말기 Push 이벤트
    /// </summary>
    class SmMobileEvent
    {
        public SmMobileEvent()
        {
            sub_events = new List<SmMobileSubEvent>();
        }
        public string rule_name;    // 이벤트 이름
        /// <summary>
        /// An int, so it is a signed 32-bit count; a later time past its range cannot be
        /// represented.
        /// </summary>
        public int time;            // 이벤트 발생 시간
        public List<SmMobileSubEvent> sub_events;       // 서브 이벤트
    }

    /// <summary>
    /// Mobile 단말기 Push 서브 이벤트
    /// </summary>
    class SmMobileSubEvent
    {
        public SmMobileSubEvent()
        {
            channel = new List<long>();
        }
        public string event_type;           // 서브 이벤트 타입 - video, audio, input, event
        public List<long> channel;  // 채널 번호
    }


    /// <summary>
    /// Mobile 단말기 Push 채널이벤트 메세지
    /// </summary>
    class SmMobilePushMessage
    {
        public SmMobilePushMessage()
        {
            // @event is used because event is a reserved word; the serialized key is "event".
            @event = new List<SmMobileEvent>();
        }
        public string push_type;    // push message 타입 - event, secure, mail
        public string model;        // 모델명
        public string deviceId;     // device Id
        /// <summary>
        /// The receiving terminal compares this with the time of the server it identifies, so both
        /// must use the same clock base.
        /// </summary>
        public int event_time;      // 이벤트 발생 후 전송 시점 시간 - 단말이 serverID 로 서버를 파악하여 해당 서버 시간과 event_time을 비교함
        public List<SmMobileEvent> @event;     // 이벤트 상세정보
    }
    #endregion webModel

    #region snmpModel
    /// <summary>
    /// SNMP 컴포넌트
    /// </summary>
    class SmComponent
    {
        public SmComponent()
        {
            networkInfo = new SmNetworkInformation();
            additionalPasswordList = new SmAdditionalPasswordList();
            // Zero marks "not yet set"; a real registration time in milliseconds is always larger.
            createTime = 0;

        }
        public string capability;                // 지원 기능. (푸쉬 이벤트, 녹화)
        public string capability2;               // 지원 기능2. (iPInstaller)
        /// <summary>
        /// Inverted flag: true means the component is disabled.
        /// </summary>
        public bool disable;                    // 활성화 true = 비활성화
        public bool extension;                  // 구간 확장 여부 (bypass에서 사용 여부)
        public string guid;                      // ssm uuid16
        public string name;                      // 장비 이름
        public string name2;                     // 장비 이름2
        public SmNetworkInformation networkInfo;          // 네트워크 모델 정보, IP, Port (163)
        public string oid;                       // 장비 SNMP OID
        public ulong ordering;                  // 장비 정렬
        public string peerAddress;               // VESSA 엔진에서 사용
        public ulong recorderType;              // 녹화 방식
        public string subType;                   // 장비 타입의 상세 타입 (단품, 복합(멀티 센서))
        public SmTimeZone timeZone;                   // 시간 gmt 연간, 주간 (152) VESSA 엔진에서 사용
        public bool transcoderLicense;           // 장비 트랜스코더 라이센스 설정 여부
        public bool transcoderEnable;            // 장비 트랜스코더 사용 여부
        public ulong transcoderMaxCpuUsage;     // 트랜스코더 CPU max 사용량
        public ulong transcoderMaxMemoryUsage;  // 트랜스코더 메모리 Max 사용량
        public ulong type;                      // 장비 타입. (SmEnumType.COMPONENT_TYPE)
        public string userAuthorityKey;          // 계정 별 구분 값 (상품 별 구분)
        public bool configurable;               // FM 연동시 true
        public ulong createTime;                // 장비 또는 채널 등록 시간(1970.1.1 00:00:00 UTC 기준 1/1,000 Sec)
        public bool useFailOver;                // Failover 사용유무
        public uint failOver;                   // Failover 설정 값 (SmEnumType.FAILOVER_TYPE)
        public string failOverParentGuid;        // WebViewer 에서 Failover 처리시 사용
        public string deviceId;                  // 장비 mac 장비일 경우 = mac address
        public string ddnsPassword;              // DDNS 접속 패스워드
        /// <summary>
        /// The meaning of this port depends on the component kind: RTSP for a device, HTTP for
        /// mobile.
        /// </summary>
        public int serverPort;                  // RTSP Port = 554, Mobile 554 = http
        public int serverSslPort;               // RTSP SSL Port = 322, Mobile 443 = https
        public bool useDdns;                    // DDNS 사용유무
        public bool useSSL;                     // HTTPS 사용유무
        public SmAdditionalPasswordList additionalPasswordList; // 단말 패스워드 3개
        public string extendedData;              // 확장데이터 (XOR Byte4 암호화 후 [,] 구분자로 반환)
    }

    /// <summary>
    /// Camera Channel 정보
    /// </summary>
    class SmChannel
    {
        public SmChannel()
        {
            profile = new SmProfile();
            createTime = 0;
            networkInfo = new SmNetworkInformation();
            // Initialised to empty strings rather than null so these keys always serialize with a
            // value.
            rplNumber = "";
            extendedData = "";
            // Starts empty so the channel always carries an event list even when none are
            // configured.
            dynamicEvents = new List<string>();
        }

        /// <summary>
        /// Expected range is 0 to 360 degrees; no range check is done here.
        /// </summary>
        public double angle;                    // 카메라의 흔들림의 영상처리로 보정하기 위한 각도 (0 ~ 360)
        public bool audioOn;                    // Audio on:true/off:false
        public string capability;                // capa
        public string capability2;               // 하이브리드 엔코더의 retry 관한 기능이 비어있으면 안된다.
        /// <summary>
        /// Inverted flag: true means the channel is disabled.
        /// </summary>
        public bool disable;                    // 활성화 true = 비활성화
        public SmProfile profile;                    // 프로파일
        public bool extension;                  // Extend : true or false
        public string guid;                      // 오브젝트 GUID
        public ulong installType;               // 설치형태 지붕, 벽, 기둥
        public string name;                      // 이름
        public string name2;                     // 추가 이름
        public string oid;                       // 채널 SNMP OID
        public ulong ordering;                  // 정렬 Index
        public string peerAddress;               // 상대 DNS명 (계산한 가상 IP)
        public ulong subType;                   // 카메라 종류
        public ulong type;                      // 채널 종류
        public bool videoOn;                    // video on/off
        public ulong ptzCap;                    // ptz 가 가능한 channel
        public string shortCut;                  // shortcut
        /// <summary>
        /// 0 is a standard lens, 1 is 180 degrees and 2 is 360 degrees.
        /// </summary>
        public ulong lensType;                  // 전방경(0) / 180(1) / 360(2)
        /// <summary>
        /// 0 selects RTP and 1 selects HTTP.
        /// </summary>
        public ulong mediaProtocol;             // RTP(0), HTTP(1)
        public ulong relayType;                 // displayMode

        /// <summary>
        /// Milliseconds since the Unix epoch in UTC; 0 from the constructor means not yet set.
        /// </summary>
        public ulong createTime;                // 등록 시간 (1970.1.1 00:00:00 UTC 기준 1/1,000 Sec)
        public SmNetworkInformation networkInfo;          // 네트워크 모델 정보, IP, Port (163)
        public string deviceId;                  // 채널을 구분할 수 있는 Device ID. AXCamID
        public uint failOver;                   // Failover 설정 값 (SmEnumType.FAILOVER_TYPE)
        public string failOverParentGuid;        // WebViewer Failover 처리
        public string rplNumber;                 // 화면분할예약
        public string extendedData;              // 확장데이터 (XOR Byte4 암호화 후 [,] 구분자로 반환)
        public List<string> dynamicEvents;          // 0x810 채널 설정된 event {0x800~0x848 7Byte}
        public int channelIndex;                // 채널의 Logical 제어 번호
    }

    /// <summary>
    /// Each field holds a profile number for one stream quality.
    /// </summary>
    class SmProfile
    {
        public ulong high;                     // 고화질 프로파일
        public ulong medium;                   // 중화질 프로파일
        public ulong low;                      // 저화질 프로파일
        public ulong record;                   // 녹화 프로파일
        public ulong recordLow;                // 낮은 화질 녹화 프로파일
    }

    /// <summary>
    /// / 네트워크 정보
    /// </summary>
    class SmNetworkInformation
    {
        public SmNetworkInformation()
        {
            // Both lists are created up front so address and port fields can be set without a null
            // check.
            addressList = new SmAddressList();
            portList = new SmPortList();
        }

        public SmAddressList addressList;        // 주소 리스트
        public ulong addressType;               // 주소 타입
        public string ddnsID;                    // DDNS ID
        public ulong devProtocolType;           // 제어 프로토콜
        public string id;                        // ID
        public string macAddress;                // 맥 주소
        public ulong medProtocolType;           // 미디어 스트림 프로토콜
        public string modelName;                 // 모델 명
        public string modelType;                 // 모델 타입
        public string password;                  // 비밀번호
        public SmPortList portList;              // 포트 리스트
        public string vendorName;                // 제조사 아이디. Slib ID service.id
        public string version;                   // 펌웨어 버전
    }

    /// <summary>
    /// 추가 웹서비스 계정 정보
    /// </summary>
    class SmAdditionalPasswordList
    {
        public string password1;                // 비밀번호 1
        public string password2;                // 비밀번호 2
        public string password3;                // 비밀번호 3
    }

    /// <summary>
    /// 네트워크 주소 리스트
    /// </summary>
    class SmAddressList
    {
        public string tcp;                       // TCP IP 주소
        public string wan;                       // WAN IP 주소
        public string https;
        public string http;
        public string rtsp;
    }

    /// <summary>
    /// 네트워크 포트 리스트
    /// </summary>
    class SmPortList
    {
        /// <summary>
        /// Port numbers are unsigned 64-bit here but int in the port-info classes, so copying
        /// between them needs an explicit cast.
        /// </summary>
        public ulong tcpPort;                  // TCP 포트
        public ulong wanPort;                  // WAN 포트
        public ulong httpsPort;                // http 보안모드
        public ulong httpPort;                 // http 모드
        public ulong rtspPort;                 // rtsp 모드
    }

    /// <summary>
    /// 시간 정보
    /// </summary>
    class SmTimeZone
    {
        /// <summary>
        /// Offset in minutes; for example a bias of -540 is 9 hours.
        /// </summary>
        public long bias;                       // 분 단위 바이어스
        public bool useDst;                     // 서머타임 사용유무
        /// <summary>
        /// Uses the format 1970-01-01 00:00:00.
        /// </summary>
        public string startDst;                  // 년 단위 시작 시간 (1970-01-01 00:00:00 형식 사용)
        public string endDst;                    // 년 단위 종료 시간
        public long gmt;                        // (GREENWICH MEAN TIME)
    }

    /// <summary>
    /// RTSP 인증 정보
    /// </summary>
    class SmRtspAuthentication
    {
        /// <summary>
        /// The RTSP method name that the digest response is computed for, such as DESCRIBE or PLAY.
        /// </summary>
        public string Command;                   // 예약어. DESCRIBE, PLAY, OPTIONS …
        public string Nonce;
        public string Realm;
        public string Response;
        public string Uri;
    }

    #endregion snmpModel

    /// <summary>
    /// 에러 메세지
    /// </summary>
    class SmExceptionInfo
    {
        /// <summary>
        /// Each field mirrors one element of the error body, named in its comment.
        /// </summary>
        public string code;                      // 에러 코드 (ID element)
        public string message;                   // 에러 메세지 (Message element)
        public string description;               // 에러 설명 (Description element)
        public string version;                   // 버전 (Version element)
    }

    /// <summary>
    /// 이벤트 노티 필터링 대상
    /// </summary>
    class SmEventSourceFilter
    {
        public string sourceGuid;
        public ulong filterPriority;
    }


    /// <summary>
    /// SM Light 장비 정보
    /// </summary>
    class SmComponentMinimum
    {
        public string name;                  // 0x1003 : 장비명
        /// <summary>
        /// The hex tag beside each field names the attribute it is filled from.
        /// </summary>
        public ulong type;                  // 0x1030 : 장비 타입
        public string guid;                  // 0x0400 : uuid 16
        public string oid;                   // 0x101B : OID
        public ulong createTime;            // 0x1054 : 장비 생성 시간
    }


    /// <summary>
    /// SM Light 채널 정보.
    /// </summary>
    class SmChannelMinimum
    {
        public string name;                  // 채널명
        /// <summary>
        /// A string here, while SmChannel stores the same kind of value as ulong.
        /// </summary>
        public string type;                  // 채널 타입
        public string guid;                  // 채널 uuid
        public string oid;                   // 채널 oid
        public ulong createTime;            // 생성 시간
    }
}
