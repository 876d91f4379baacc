using System;
using System.Collections.Generic;
using System.Drawing;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	#region 썸네일 정보
	/// <summary>
	/// m_btImage has no JsonProperty, unlike m_strLogID and m_nUTC. Copy shares the same array with
	/// the original.
	/// </summary>
	[Serializable]
	public class Thumbnail : BaseCommand
	{
		// 캐시 폴더에 사용되는 이름과 같음
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("LogID")]
		public string m_strLogID = "";

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("UTC")] public uint m_nUTC;

		// 통상적으로 JPEG
		public byte[] m_btImage;

		public Thumbnail Copy()
		{
			return (Thumbnail)MemberwiseClone();
		}
	}
	#endregion

	#region 인증서(SSL) 정보
	/// <summary>
	/// m_nOption is a bit set. For example, 7 (bits 0 to 2) means installed, trusted and expiry
	/// date valid, and 15 also sets bit 3.
	/// </summary>
	[Serializable]
	public class SSLInformation : BaseCommand
	{
		//대상 인증서 명
		public string m_strCertificationName = "";

		//만료일자
		public string m_strExpireDate = "";

		//bit/0 = 설치됨, bit/1 = 신뢰성여부, bit/2 = 만료일자정상여부, bit/3 = 모니터링가능여부(상위두개조건충족시)
		public uint m_nOption;

		public SSLInformation Copy()
		{
			return (SSLInformation)MemberwiseClone();
		}
	}
	#endregion

	#region 헬스체크 정보
	/// <summary>
	/// Point is a struct, so Copy gives m_Loction its own value; moving the copy leaves the
	/// original's location unchanged.
	/// </summary>
	[Serializable]
	public class HealthcheckInfo : BaseCommand
	{
		// 헬스 체크 대상명
		public string m_strHealthInfo = "";

		// 헬스 체크 대상 -버튼 생성 시 필요
		public string m_type = "";

		// XY축 상대값이며, XY값은 대상의 중앙을 의미함. Range(-12~12), (원본 이미지는 850 x 500, 아이콘의 중심이 아닌 왼쪽 상단에서의 픽셀 위치)
		public Point m_Loction;

		public HealthcheckInfo Copy()
		{
			return (HealthcheckInfo)MemberwiseClone();
		}
	}
	#endregion

	#region 파노라마 카메라 할당 정보
	[Serializable]
	public class PanoramaAssignInfo : BaseCommand
	{
		[Serializable]
		public class PanoramaAssignCamInfo
		{
			// 하위 카메라의 UUID
			public Guid m_BoxCamUuid;

			// 현재 UUID가 최상위 부모일 시 Empty, 하위 부모일 시 부모 UUID (북미, 일본)
			public Guid m_BoxCamParentUuid;
		}

		public List<PanoramaAssignCamInfo> m_lstPanoramaAssignCamInfo = new List<PanoramaAssignCamInfo>();

		/// <summary>
		/// Shallow: the copy holds the same m_lstPanoramaAssignCamInfo list and the same entries.
		/// </summary>
		public PanoramaAssignInfo Copy()
		{
			return (PanoramaAssignInfo)MemberwiseClone();
		}
	}
	#endregion

	#region 파노라마 투시도 정보
	[Serializable]
	public class PanoramaMapInfo : BaseCommand
	{
		// 투시도 파일에 대한 경로, 만약 서버에 투시도 파일이 없을 시 다운로드 요구
		public string m_strMapFilePath = string.Empty;

		// 투시도가 알려준 맵정보와 서버의 맵정보와 틀릴 시 클라이언트의 동기화
		public bool m_bIsValid;

		public PanoramaMapInfo Copy()
		{
			return (PanoramaMapInfo)MemberwiseClone();
		}
	}
	#endregion

	#region OTSB Request
	[Serializable]
	public class OTSBRequest : BaseCommand
	{
		public int m_nResType;
		public uint m_nSessionID;
		public List<SBStatusList> m_SBStatusList = new List<SBStatusList>();
		public string m_strDataXml = "";

		public OTSBRequest()
		{
		}

		~OTSBRequest()
		{
		}
	}
	#endregion

	#region ModuleMonitoring ModuleInfo List
	[Serializable]
	public class MonitoringInfoList : BaseCommand
	{
		// 모듈모니터링 모듈리스트 정보
		public List<MonitoringInfo> m_lstMonitoringInfo = new List<MonitoringInfo>();

		/// <summary>
		/// Shallow: the copy holds the same m_lstMonitoringInfo list and the same MonitoringInfo
		/// objects.
		/// </summary>
		public MonitoringInfoList Copy()
		{
			return (MonitoringInfoList)MemberwiseClone();
		}
	}
	#endregion

	#region ModuleMonitoring ModuleInfo
	[Serializable]
	public class MonitoringInfo : BaseCommand
	{
		public List<MonitoringAppInfo> m_lstMonitoringAppInfo = new List<MonitoringAppInfo>();

		// 모듈모니터링 모니터링디스크 정보
		public List<MonitoringDiskInfo> m_lstMonitoringDiskInfo = new List<MonitoringDiskInfo>();

		// 모듈모니터링 카메라모니터링 정보
		public List<MonitoringCameraInfo> m_lstMonitoringCameraInfo = new List<MonitoringCameraInfo>();

		public ulong m_nStatus;
		public int m_nCpu; // 모듈모니터링 리소스 프로세서정보
		public ulong m_nOccurenceTime; // 모듈모니터링 작동시작 시간

		/// <summary>
		/// Held as uint, so the value is at most 4,294,967,295 in whatever unit the sender uses.
		/// </summary>
		public uint m_nTotalMenory; // 모듈모니터링 리소스 총메모리정보
		public uint m_nMenory; // 모듈모니터링 리소스 메모리정보
		public double m_nNetworkBytesSent; // 모듈모니터링 리소스 송신
		public double m_nNetworkBytesReceived; // 모듈모니터링 리소스 수신
		public double m_nNetworkUsage; // 모듈모니터링 리소스 전체사용량
		public ulong m_nChannelType; // 모듈모니터링 모듈정보 시스템타입
		public string m_strName; // 모듈모니터링 모듈정보 모듈이름

		/// <summary>
		/// Shallow: the app, disk and camera lists are shared with the original. Copy each item
		/// with its own Copy to make them independent.
		/// </summary>
		public MonitoringInfo Copy()
		{
			return (MonitoringInfo)MemberwiseClone();
		}
	}
	#endregion

	#region ModuleMonitoring AppInfo
	[Serializable]
	public class MonitoringAppInfo : BaseCommand
	{
		public int m_nCpu; // 모듈모니터링 앱모니터링 프로세서정보
		public double m_nVirtualBytes; // 모듈모니터링 앱모니터링 할당 Byte 수
		public double m_nWorkingSetPrivate; // 모듈모니터링 앱모니터링 사용 메모리

		public string m_strName = ""; // 모듈모니터링 앱모니터링 앱명

		public MonitoringAppInfo Copy()
		{
			return (MonitoringAppInfo)MemberwiseClone();
		}
	}
	#endregion

	#region ModuleMonitoring DiskInfo
	[Serializable]
	public class MonitoringDiskInfo : BaseCommand
	{
		/// <summary>
		/// These byte counts must fit in a uint, at most 4,294,967,295 bytes (about 4 GiB). Larger
		/// sizes cannot be represented in these fields.
		/// </summary>
		public uint m_nTotalSpace; // 모니터링디스크 전체공간 (Byte 단위)
		public uint m_nFreeSpace; // 모니터링디스크 가용공간 (Byte 단위)
		public uint m_nRsUseSpace; // 모니터링디스크 리소스 사용공간 (Byte 단위)
		public uint m_nOtherUseSpace; // 모니터링디스크 타리소스 사용공간 (Byte 단위)
		public double m_nAvgDiskBytesRead; // 모니터링디스크 디스크 읽기 데이터 평균(Byte 단위)
		public double m_nAvgDiskBytesWrite; // 모니터링디스크 디스크 쓰기 데이터 평균(Byte 단위)
		public double m_nAvgDiskReadQueueLength; // 모니터링디스크 디스크 읽기 대기열 평균
		public double m_nAvgDiskWriteQueueLength; // 모니터링디스크 디스크 쓰기 대기열 평균
		public double m_nAvgDiskSecRead; // 모니터링디스크 읽기 평균시간(sec로 계산됨)
		public double m_nAvgDiskSecWrite; // 모니터링디스크 쓰기 평균시간(sec로 계산됨)

		public string m_strName = ""; // 모니터링디스크 디스크명칭(ex:C:)

		public MonitoringDiskInfo Copy()
		{
			return (MonitoringDiskInfo)MemberwiseClone();
		}
	}
	#endregion

	#region ModuleMonitoring CameraInfo
	[Serializable]
	public class MonitoringCameraInfo : BaseCommand
	{
		public ulong m_nStatus;
		public MONITORING_DISK_STATUS m_nDiskStatus; // 모듈모니터링 카메라모니터링 디스크상태
		public int m_nRecordHeight; // 모듈모니터링 카메라모니터링 녹화비디오높이
		public int m_nRecordWidth; // 모듈모니터링 카메라모니터링 녹화비디오넓이
		public int m_nRecordFramerate; // 모듈모니터링 카메라모니터링 녹화초당프레임
		public int m_nRecordBitrate; // 모듈모니터링 카메라모니터링 녹화비트레이트
		public int m_nRecAutodelDuration; // 모듈모니터링 카메라모니터링 녹화자동삭제기간
		public ulong m_nChannelType; // 모듈모니터링 카메라모니터링 녹화서브타입
		public string m_strName; // 모듈모니터링 카메라모니터링 카메라이름
		public string m_strAddress; // 모듈모니터링 카메라모니터링 IP

		public MonitoringCameraInfo Copy()
		{
			return (MonitoringCameraInfo)MemberwiseClone();
		}
	}
	#endregion

	#region 서드파티 앱에 대한 정보
	[Serializable]
	public class OpenAppList : BaseCommand
	{
		public class OpenApp
		{
			/// <summary>
			/// Status, Permission, AppID and Version are the JSON keys; renaming the C# fields does
			/// not change them.
			/// </summary>
			[MessageDistributor(MessageType.Command)]
			[JsonProperty("Status")] public OPEN_SDK_STATUS m_AppStatus;

			[MessageDistributor(MessageType.Command)]
			[JsonProperty("Permission")] public OPEN_SDK_PERMISSION m_AppPermission;

			// 서드파티 앱에 대한 유니크한 식별자
			[MessageDistributor(MessageType.Command)]
			[JsonProperty("AppID")] public string m_strAppID = "";

			// 앱에 대한 현재 버전
			[MessageDistributor(MessageType.Command)]
			[JsonProperty("Version")] public string m_strVersion = "";
		}

		// 서드파티 앱 리스트
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("AppList")] public List<OpenApp> m_lstOpenAppList = new List<OpenApp>();
	}
	#endregion

	#region NVR 장비에 대한 SNMP 정보
	/// <summary>
	/// Not a BaseCommand, unlike the message types above. The constructor creates both lists, and
	/// Copy shares them with the original.
	/// </summary>
	[Serializable]
	public class NVRSnmpData
	{
		// NVR의 uuid
		public Guid m_Uuid;

		// customer가 보낸 SNMP 정보
		public string m_strAddress = "";

		//장비의 상위 장비의 UUID
		public Guid m_ParentUuid;

		// 객체의 타입을 알고자 할 경우 해당 정보 활용, 자식의 명칭을 파악하기 어렵기 때문
		public ulong m_nChannelType;

		// NVR 하위 카메라에 대한 정보
		public List<CameraInfo> m_lstCameraInfo;

		// NVR 디스크에 대한 정보
		public List<DiskInfo> m_lstDiskInfo;

		// NVR Box Name
		public string m_sName;

		// Device 추가정보
		public string m_sNameExt;

		// 장비의 상태 -> NVR_DEVICE_STATUS 사용
		public int m_nDeviceStatus;

		// 장비의 카테고리
		public uint m_nSubType;

		//60초 과 카운트된 SNMP 메시지의 RESP 구분, ex) 1는 정상
		public uint m_nResCode;

		public NVRSnmpData()
		{
			m_lstCameraInfo = new List<CameraInfo>();
			m_lstDiskInfo = new List<DiskInfo>();
		}

		public NVRSnmpData Copy()
		{
			return (NVRSnmpData)MemberwiseClone();
		}

		/// <summary>
		/// Returns the camera count, or 0 when the list is null, so callers need no null check.
		/// </summary>
		public int GetMaxChannel()
		{
			if (m_lstCameraInfo == null)
			{
				return 0;
			}

			return m_lstCameraInfo.Count;
		}

		/// <summary>
		/// Same rule for disks: 0 for a null list, otherwise the entry count.
		/// </summary>
		public int GetMaxDisk()
		{
			if (m_lstDiskInfo == null)
			{
				return 0;
			}

			return m_lstDiskInfo.Count;
		}

		// NVR 하위 카메라에 대한 정보
		public class CameraInfo
		{
			// 하위 카메라의 UUID
			public Guid m_Uuid;

			// 하위 카메라의 PARENT UUID
			public Guid m_ParentUuid;

			public ulong m_nStatus;
			public ulong m_nType;
			public string m_strName; // 카메라 이름 or 카메라 IP
		}

		// NVR 디스크에 대한 정보
		public class DiskInfo
		{
			// 장비의 메모리 가용량 체크
			public List<string> m_lstStrHDDCheck = new List<string>();

			// 장비의 총 메모리 용량
			public List<string> m_lstStrHDDTotalSize = new List<string>();

			// 장비의 HDD 포화 상태
			public List<string> m_lstStrHDDFullStatus = new List<string>();

			// 장비의 HDD Fail 상태
			public List<string> m_lstStrHDDFailStatus = new List<string>();
		}
	}
	#endregion

	#region DVR 장비에 대한 SNMP 정보
	/// <summary>
	/// Same fields and helpers as NVRSnmpData, but a separate type. Its nested CameraInfo and
	/// DiskInfo classes are distinct from NVRSnmpData's and cannot be assigned to them.
	/// </summary>
	[Serializable]
	public class DVRSnmpData
	{
		// DVR의 uuid
		public Guid m_Uuid = Guid.Empty;

		// customer가 보낸 SNMP 정보
		public string m_strAddress = "";

		//장비의 상위 장비의 UUID
		public Guid m_ParentUuid;

		// 객체의 타입을 알고자 할 경우 해당 정보 활용, 자식의 명칭을 파악하기 어렵기 때문
		public ulong m_nChannelType;

		// DVR 하위 카메라에 대한 정보
		public List<CameraInfo> m_lstCameraInfo;

		// DVR 디스크에 대한 정보
		public List<DiskInfo> m_lstDiskInfo;

		// NVR Box Name
		public string m_sName;

		// Device 추가정보
		public string m_sNameExt;

		// 장비의 상태 -> NVR_DEVICE_STATUS 사용
		public int m_nDeviceStatus;

		// 장비의 카테고리
		public uint m_nSubType;

		//60초 과 카운트된 SNMP 메시지의 RESP 구분, ex) 1는 정상
		public uint m_nResCode;

		public DVRSnmpData()
		{
			m_lstCameraInfo = new List<CameraInfo>();
			m_lstDiskInfo = new List<DiskInfo>();
		}

		public DVRSnmpData Copy()
		{
			return (DVRSnmpData)MemberwiseClone();
		}

		/// <summary>
		/// A null list counts as 0 channels, as in NVRSnmpData.GetMaxChannel.
		/// </summary>
		public int GetMaxChannel2()
		{
			if (m_lstCameraInfo == null)
			{
				return 0;
			}

			return m_lstCameraInfo.Count;
		}

		public int GetMaxDisk2()
		{
			if (m_lstDiskInfo == null)
			{
				return 0;
			}

			return m_lstDiskInfo.Count;
		}

		// DVR 하위 카메라에 대한 정보
		public class CameraInfo
		{
			// 하위 카메라의 UUID
			public Guid m_Uuid;

			// 하위 카메라의 PARENT UUID
			public Guid m_ParentUuid;

			public ulong m_nStatus;
			public ulong m_nType;
			public string m_strName; // 카메라 이름 or 카메라 IP
		}

		// DVR 디스크에 대한 정보
		public class DiskInfo
		{
			// 장비의 메모리 가용량 체크
			public List<string> m_lstStrHDDCheck = new List<string>();

			// 장비의 총 메모리 용량
			public List<string> m_lstStrHDDTotalSize = new List<string>();

			// 장비의 HDD 포화 상태
			public List<string> m_lstStrHDDFullStatus = new List<string>();

			// 장비의 HDD Fail 상태
			public List<string> m_lstStrHDDFailStatus = new List<string>();
		}
	}
	#endregion
}
