using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	// Types that 016 also defines: the 016 copy is built (README).
#if TWIN_OF_016
	[Serializable]
	public class CfgImport : BaseObject
	{
		//--- Video Channel ---//
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ChannelType")]
		public CHANNEL_TYPE m_nChannelType = CHANNEL_TYPE.UNKNOWN;
		//--- Video Channel ---//

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ConfigType")]
		public CONFIG_TYPE m_nConfigType = CONFIG_TYPE.NONE;

		/// <summary>
		/// Has no MessageDistributor or JsonProperty attribute, unlike the neighbouring fields.
		/// </summary>
		public bool IsLocalServer = false;

		/// <summary>
		/// Backing value for the FileSize setter; the getter reads the file when it exists and
		/// returns this value otherwise.
		/// </summary>
		public uint m_nFileSize;

		//--- Video Channel ---//
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Progress")]
		public uint m_nProgress = 0;
		//--- Video Channel ---//

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("NetworkSetting")]
		public bool m_bNetSetting = false;

		public string m_strFileName = "";


		[MessageDistributor(MessageType.Command)]
		public string FileName
		{
			get 
			{
				if (m_strFileName == null || m_strFileName.Length == 0)
					return "";
				// Returns only the part after the last backslash, so "C:\cfg\a.dat" gives "a.dat".
				// With no backslash, LastIndexOf returns -1 and the whole string is returned.
				// Forward slashes are not treated as separators.
				return this.m_strFileName.Substring(m_strFileName.LastIndexOf("\\") + 1);  
			}
			set
			{
				m_strFileName = value;
			}
		}

        [MessageDistributor(MessageType.Command)]
		public uint FileSize
		{
			get 
			{	
				if (m_strFileName == null || m_strFileName.Length == 0)
					return 0;
				// Opens the file on every read of FileSize when it exists, so the size is then the
				// file's current size; otherwise the value stored by the setter is returned. Throws
				// if an existing file cannot be opened, including while the object is being
				// serialized.
				if (!File.Exists(m_strFileName))
					return m_nFileSize;
				FileStream file = new FileStream(m_strFileName, FileMode.Open, FileAccess.Read);
				// The cast to uint truncates files of 4 GB or more; a 5 GB file reports 1 GB.
				uint nFileSize = (uint)file.Length;
				// The stream is closed only on the success path; an exception from Length leaves
				// it to the finalizer.
				file.Close();
				return nFileSize;
			}
			set
			{
				m_nFileSize = value;
			}
		}
		public CfgImport(): base(ObjectType.COMMAND)
		{
		}
	}

	[Serializable]
	public class CfgExport : BaseObject
	{
		//--- Video Channel ---//
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ChannelType")]
		public CHANNEL_TYPE m_nChannelType = CHANNEL_TYPE.UNKNOWN;
		public uint m_nFileSize;
		public string m_strFileName = "";

		//--- Video Channel ---//

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Progress")]
		public uint m_nProgress = 0;
		//--- Video Channel ---//

		[MessageDistributor(MessageType.Command)]
		public string FileName
		{
			get 
			{
				if (m_strFileName == null || m_strFileName.Length == 0)
					return "";
				// Same name stripping as CfgImport; the full path stays in m_strFileName.
				return this.m_strFileName.Substring(m_strFileName.LastIndexOf("\\") + 1);  
			}
			set
			{
				m_strFileName = value;
			}
		}

        [MessageDistributor(MessageType.Command)]
		public uint FileSize
		{
			get 
			{	
				// Unlike the import and upgrade messages, the export size is the stored value and
				// never touches the file system.
				return m_nFileSize;
			}
			set
			{
				m_nFileSize = value;
			}
		}

		public CfgExport(): base(ObjectType.COMMAND)
		{
		}
	}
	
	[Serializable]
	public class CfgInitilize : BaseObject
	{
		public UNIT_TYPE m_nUnitType;
		public CONFIG_TYPE m_nConfigType = CONFIG_TYPE.NONE;

		//--- Video Channel ---//
		public uint m_nProgress = 0;
		//--- Video Channel ---//

		public CfgInitilize(): base(ObjectType.COMMAND)
		{
		}
	}
	
	[Serializable]
	public class SwUpgrade : BaseObject
	{
		//--- Video Channel ---//
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ChannelType")]
		public CHANNEL_TYPE m_nChannelType = CHANNEL_TYPE.UNKNOWN;
		//--- Video Channel ---//

		public uint m_nFileSize;

		/// <summary>
		/// Defaults to true, so an upgrade sends the file unless a sender clears it.
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("IsSendFile")]
		public bool m_bIsSendFile = true;

		//--- Video Channel ---//
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Progress")]
		public uint m_nProgress = 0;
		//--- Video Channel ---//
			
		public string m_strFileName = "";

		[MessageDistributor(MessageType.Command)]
		public string FileName
		{
			get 
			{
				if (m_strFileName == null || m_strFileName.Length == 0)
					return "";
				// Same name stripping as CfgImport: only the text after the last backslash is
				// exposed.
				return this.m_strFileName.Substring(m_strFileName.LastIndexOf("\\") + 1);  
			}
			set
			{
				m_strFileName = value;
			}
		}

        [MessageDistributor(MessageType.Command)]
		public uint FileSize
		{
			get 
			{	
				if (m_strFileName == null || m_strFileName.Length == 0)
					return 0;
				// Same rule as CfgImport: the size comes from the file on disk when it exists,
				// and the setter's value is returned when the file is missing.
				if (!File.Exists(m_strFileName))
					return m_nFileSize;
				FileStream file = new FileStream(m_strFileName, FileMode.Open, FileAccess.Read);
				// Sizes of 4 GB or more wrap around in the uint cast.
				uint nFileSize = (uint)file.Length;
				file.Close();
				return nFileSize;
			}
			set
			{
				m_nFileSize = value;
			}
		}
		
		public SwUpgrade(): base(ObjectType.COMMAND)
		{
		}
	}

	[Serializable]
	public class DdnsTest : BaseObject
	{
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Address")]
		public string m_strAddress = null;
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Port")]
		public uint m_nPort = 0;
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("DdnsID")]
		public string m_strDdnsID = null;
		/// <summary>
		/// Marked CommandData, unlike the request fields above. The JSON key is spelled "Statis"
		/// and must stay that way to match the other side.
		/// </summary>
		[MessageDistributor(MessageType.CommandData)]
		[JsonProperty("Statis")]
		public bool m_bStatus = false;
		public DdnsTest(): base(ObjectType.COMMAND)
		{
		}
	}
#endif

	[Serializable]
	public class P2PStatus : BaseObject
	{
		[MessageDistributor(MessageType.CommandData)]
		public string ID;
		[MessageDistributor(MessageType.CommandData)]
		public string Description;
		[MessageDistributor(MessageType.CommandData)]
		public int ErrCode;

		/// <summary>
		/// The P2P fields are all CommandData, so they carry results rather than request
		/// parameters.
		/// </summary>
		public P2PStatus()
			: base(ObjectType.COMMAND)
		{
		}
	}

#if TWIN_OF_016
	[Serializable]
	public class License : BaseObject
	{
		public List<KeyInfo> lstKeyInfo = new List<KeyInfo>();

		public class KeyInfo
		{
            public string strSeverName;
			public string strProductName;
			public string strLicenseID;
			public bool bActivation;

		}
		public License(): base(ObjectType.COMMAND){ }
	}
	
	[Serializable]
	public class LicenseV2 : BaseObject
	{
		public Guid uuid;
		public string featureId;
		public int licenseChannel;
		public int maxRecordingChannel;
		public bool isTrial;
		public bool expired;

		public LicenseV2() : base(ObjectType.COMMAND) { }

		public bool isValidLicense()
		{
			// A license is valid only with a non-empty uuid and when it is not expired; isTrial
			// and the channel counts are not checked here.
			if(this.uuid != Guid.Empty && !this.expired)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the set of protocols that may be recorded as flags: NONE for an invalid license,
		/// SVP alone for the free feature, and SVP, ONVIF and RTSP combined otherwise.
		/// </summary>
		public DEVICE_PROTOCOL_TYPE getRecordingAllowedProtocols()
		{
			if(isValidLicense())
			{
				if(isFreeLicense())
				{
					return DEVICE_PROTOCOL_TYPE.SVP;
				}
				else
				{
					return DEVICE_PROTOCOL_TYPE.SVP | DEVICE_PROTOCOL_TYPE.ONVIF | DEVICE_PROTOCOL_TYPE.RTSP;
				}
			}
			return DEVICE_PROTOCOL_TYPE.NONE;
		}
		public bool isFreeLicense()
		{
			// The null or empty check keeps a license without a feature id from being treated as
			// free.
			return !string.IsNullOrEmpty(this.featureId) && this.featureId == GlobalValue.FREE_LICENSE_FEATURE;
		}
	}

	[Serializable]
	public class LicenseInformation : BaseObject
	{
		public System.Guid guid;
		public System.Guid serverGuid;
		public string serverName;
		public int activate;
		public string address;
		public string expireDate;
		public bool deleted;
		public string featureId;
		public string licenseId;
		public bool local;
		public string productKey;
		public string productName;
		public int revision;
		public int licenseChannel;
		public string licenseType;
		public int type;

		public LicenseInformation() : base(ObjectType.COMMAND) { }

	}
	
	[Serializable]
	public class VideoWallIpScan : BaseObject
	{
		/// <summary>
		/// Carries no JSON attributes; it depends on whatever default serialization BaseObject
		/// uses.
		/// </summary>
		public int m_nScanWaitTime;
		public uint m_nVideoWallUID = 0;
		public Guid m_VideoWallUuid = Guid.Empty;

		public string m_strVideoWallOID = "";
		public string m_strModelName = "";
		public string m_strIPAddress = "";
		//--- Video Wall ---//
		public ushort m_nPort = 0;
		public ushort m_nControlPort = 0;

		public bool m_bIpInstall = false;

		public VideoWallIpScan() : base(ObjectType.COMMAND) { }
	}
	
	[Serializable]
	public class DeviceIpScan: BaseObject
	{
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("MediaGatewayUuid")]
		public Guid m_MediaServerUuid = Guid.Empty;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ScanWaitTime")]
		public int m_nScanWaitTime;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Port")]
		public ushort m_nPort = 0;
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("HttpPort")]
		public ushort m_nHttpPort = 0;
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("HttpsPort")]
		public ushort m_nHttpsPort = 0;



		[MessageDistributor(MessageType.Command)]
		[JsonProperty("SupportIpInstall")]
		public bool m_bIpInstall = false;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ChannelType")]
		public CHANNEL_TYPE m_nUnitType = CHANNEL_TYPE.UNKNOWN;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("DeviceProtocolType")]
		public DEVICE_PROTOCOL_TYPE m_nDeviceProtocolType;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("DeviceID")]
		public uint m_nDeviceID = 0;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("VendorName")]
		public string m_strVendorName = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ModelName")]
		public string m_strModelName = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ModelType")]
		public string m_strModelType = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("DeviceName")]
		public string m_strDeviceName = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("MACAddress")]
		public string m_strMACAddress = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("IPAddress")]
		public string m_strIPAddress = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("SubnetMask")]
		public string m_strSubnetMask = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Gateway")]
		public string m_strGateway = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("IsEncryptedPassword")]
		public bool m_isEncryptedPassword;
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("IsNoPassword")]
		public bool m_isNoPassword = false;
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("IsHttps")]
		public bool m_isHttps = false;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Nonce")]
		public string m_strNonce = "";

		public DeviceIpScan() : base(ObjectType.COMMAND) { }

		/// <summary>
		/// Writes every field by hand after the base fields. The property names here must match the
		/// JsonProperty names on the fields, or a reader that binds by attribute will miss them.
		/// </summary>
		public override void WriteJsonData(ref Newtonsoft.Json.JsonWriter writer)
		{
			base.WriteJsonData(ref writer);

			writer.WritePropertyName("TypeName");
			writer.WriteValue(TypeName);

			// The field is named for the media server but goes out under the key MediaGatewayUuid,
			// matching its JsonProperty.
			writer.WritePropertyName("MediaGatewayUuid");
			writer.WriteValue(m_MediaServerUuid);

			writer.WritePropertyName("ScanWaitTime");
			writer.WriteValue(m_nScanWaitTime);

			writer.WritePropertyName("VendorName");
			writer.WriteValue(m_strVendorName);

			writer.WritePropertyName("ModelName");
			writer.WriteValue(m_strModelName);

			writer.WritePropertyName("ModelType");
			writer.WriteValue(m_strModelType);

			writer.WritePropertyName("DeviceName");
			writer.WriteValue(m_strDeviceName);

			writer.WritePropertyName("MACAddress");
			writer.WriteValue(m_strMACAddress);

			writer.WritePropertyName("IPAddress");
			writer.WriteValue(m_strIPAddress);

			writer.WritePropertyName("SubnetMask");
			writer.WriteValue(m_strSubnetMask);

			writer.WritePropertyName("Gateway");
			writer.WriteValue(m_strGateway);

			writer.WritePropertyName("Port");
			writer.WriteValue(m_nPort);

			writer.WritePropertyName("HttpPort");
			writer.WriteValue(m_nHttpPort);

			writer.WritePropertyName("HttpsPort");
			writer.WriteValue(m_nHttpsPort);

			writer.WritePropertyName("SupportIpInstall");
			writer.WriteValue(m_bIpInstall);

			// m_nUnitType is written under the key ChannelType, the same name its JsonProperty
			// uses.
			writer.WritePropertyName("ChannelType");
			writer.WriteValue(m_nUnitType);

			writer.WritePropertyName("DeviceProtocolType");
			writer.WriteValue(m_nDeviceProtocolType);

			writer.WritePropertyName("DeviceID");
			writer.WriteValue(m_nDeviceID);

			writer.WritePropertyName("Nonce");
			writer.WriteValue(m_strNonce);

			writer.WritePropertyName("IsEncryptedPassword");
			writer.WriteValue(m_isEncryptedPassword);

			writer.WritePropertyName("IsNoPassword");
			writer.WriteValue(m_isNoPassword);

			writer.WritePropertyName("IsHttps");
			writer.WriteValue(m_isHttps);
		}
	}

	[Serializable]
	public class DeviceIpInstall : BaseObject
	{
		public int m_nResWaitTime;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("MediaGatewayUuid")]
		public Guid m_MediaServerUuid = Guid.Empty;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Port")]
		public ushort m_nPort = 0;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("HttpPort")]
		public ushort m_nHttpPort = 0;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ResCode")]
		public RES_CODE m_nResCode = RES_CODE.OK;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("NetworkMode")]
		public NETWORK_MODE m_nNetworkMode;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("IsEncryptedPassword")]
		public bool m_isEncryptedPassword;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("DeviceProtocolType")]
		public DEVICE_PROTOCOL_TYPE m_nDeviceProtocolType = DEVICE_PROTOCOL_TYPE.NONE;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("VendorName")]
		public string m_strVendorName = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ModelName")]
		public string m_strModelName = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("DeviceName")]
		public string m_strDeviceName = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("MACAddress")]
		public string m_strMACAddress = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("IPAddress")]
		public string m_strIPAddress = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("SubnetMask")]
		public string m_strSubnetMask = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Gateway")]
		public string m_strGateway = "";
		/// <summary>
		/// Marked Security rather than Command, unlike the other fields.
		/// </summary>
		[MessageDistributor(MessageType.Security)]
		[JsonProperty("Password")]
		public string m_strPassword = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("UserID")]
		public string m_strUserID = "";
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Nonce")]
		public string m_strNonce = "";

		public DeviceIpInstall() : base(ObjectType.COMMAND) { }

		/// <summary>
		/// Writes the install request by hand after the base fields; the keys must stay in step
		/// with the JsonProperty names on the fields.
		/// </summary>
		public override void WriteJsonData(ref Newtonsoft.Json.JsonWriter writer)
		{
			base.WriteJsonData(ref writer);

			writer.WritePropertyName("TypeName");
			writer.WriteValue(TypeName);

			writer.WritePropertyName("MediaGatewayUuid");
			writer.WriteValue(m_MediaServerUuid);

			writer.WritePropertyName("VendorName");
			writer.WriteValue(m_strVendorName);

			writer.WritePropertyName("ModelName");
			writer.WriteValue(m_strModelName);

			writer.WritePropertyName("DeviceName");
			writer.WriteValue(m_strDeviceName);

			writer.WritePropertyName("MACAddress");
			writer.WriteValue(m_strMACAddress);

			writer.WritePropertyName("IPAddress");
			writer.WriteValue(m_strIPAddress);

			writer.WritePropertyName("SubnetMask");
			writer.WriteValue(m_strSubnetMask);

			writer.WritePropertyName("Gateway");
			writer.WriteValue(m_strGateway);

			// The password is written as plain field content; any encoding depends on
			// m_isEncryptedPassword and on whoever filled the field.
			writer.WritePropertyName("Password");
			writer.WriteValue(m_strPassword);

			writer.WritePropertyName("Port");
			writer.WriteValue(m_nPort);

			writer.WritePropertyName("HttpPort");
			writer.WriteValue(m_nHttpPort);

			writer.WritePropertyName("ResCode");
			writer.WriteValue(m_nResCode);

			writer.WritePropertyName("NetworkMode");
			writer.WriteValue(m_nNetworkMode);

			writer.WritePropertyName("UserID");
			writer.WriteValue(m_strUserID);

			writer.WritePropertyName("Nonce");
			writer.WriteValue(m_strNonce);
			writer.WritePropertyName("IsEncryptedPassword");
			writer.WriteValue(m_isEncryptedPassword);

			writer.WritePropertyName("DeviceProtocolType");
			writer.WriteValue(m_nDeviceProtocolType);
		}
	}

	[Serializable]
	public class RSAKeyInfo : BaseObject
	{
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("MacAddress")]
		public string MacAddress;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("IP")]
		public string IP;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("SubnetMask")]
		public string SubnetMask;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Gateway")]
		public string Gateway;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("PayloadSize")]
		public ushort PayloadSize;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ScanDuration")]
		public int ScanDuration;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Payload")]
		public byte[] Payload = new byte[512];

		public RSAKeyInfo() : base(ObjectType.COMMAND) { }

		public override void WriteJsonData(ref Newtonsoft.Json.JsonWriter writer)
		{
			base.WriteJsonData(ref writer);

			writer.WritePropertyName("TypeName");
			writer.WriteValue(TypeName);

			writer.WritePropertyName("MacAddress");
			writer.WriteValue(MacAddress);

			writer.WritePropertyName("IP");
			writer.WriteValue(IP);

			writer.WritePropertyName("SubnetMask");
			writer.WriteValue(SubnetMask);

			writer.WritePropertyName("Gateway");
			writer.WriteValue(Gateway);

			writer.WritePropertyName("PayloadSize");
			writer.WriteValue(PayloadSize);

			writer.WritePropertyName("Payload");
			// A byte array is written as a base64 string by Newtonsoft.Json, and the full array is
			// written whatever PayloadSize holds.
			writer.WriteValue(Payload);

			writer.WritePropertyName("ScanDuration");
			writer.WriteValue(ScanDuration);
		}
	}

	/// <summary>
	/// Has no constructor of its own, so it uses BaseObject's default one rather than
	/// ObjectType.COMMAND.
	/// </summary>
	[Serializable]
	public class InitPasswordConfig : BaseObject
	{
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("MacAddress")]
		public string MacAddress;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("PayloadSize")]
		public ushort PayloadSize;

		/// <summary>
		/// Marked Security rather than Command, like the install password.
		/// </summary>
		[MessageDistributor(MessageType.Security)]
		[JsonProperty("Password")]
		public string Password;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ScanDuration")]
		public int ScanDuration;

		/// <summary>
		/// Fixed 512 byte buffer, like RSAKeyInfo; PayloadSize is kept separately.
		/// </summary>
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Payload")]
		public byte[] Payload = new byte[512];
	}

	[Serializable]
	public class ShowViewer : BaseObject
	{
		public MAN_TYPE m_nManType = MAN_TYPE.UNKNOWN;
		public bool m_bShow;

		public ShowViewer(): base(ObjectType.COMMAND)
		{
		}
	}

	[Serializable]
	public class MapLayout : BaseObject
	{
		/// <summary>
		/// The values run from 0 for TOP to 5 for NONE; stored or sent numbers rely on this order,
		/// so new members go at the end.
		/// </summary>
		public enum TEXT_LOCATION
		{
			TOP = 0,
			BOTTOM,
			RIGHT,
			LEFT,
			CENTER,
			NONE,
		}

		/// <summary>
		/// 맵이름
		/// </summary>
		public string m_strMapName = "";

		/// <summary>
		/// 레이어 이름
		/// </summary>
		public string m_strName = "";

		/// <summary>
		/// 맵설명
		/// </summary>
		public string m_strMapDescription = "";

		/// <summary>
		/// 배경 맵파일
		/// </summary>
		public string m_strPicFilePath = "";

		/// <summary>
		/// 링크된 맵의 UUID
		/// </summary>
		public Guid m_LinkedUuid = Guid.Empty;

		/// <summary>
		/// Kept next to m_LinkedUuid for the linked map.
		/// </summary>
		public uint m_nLinkedMID;

		/// <summary>
		/// 맵오프젝트 타입
		/// </summary>
		public MAP_OBJECT_TYPE m_MapObjectType = MAP_OBJECT_TYPE.NONE;
		public MAP_OBJECT_SUBTYPE m_MapObjectSubType;
		/// <summary>
		/// 맵야웃 저장/불러오기/삭제
		/// </summary>
		public MAP_SETUP_COMMAND m_MapCommand = MAP_SETUP_COMMAND.NONE;

		/// <summary>
		/// 맵좌표 타입
		/// </summary>
		public MAP_COORD_TYPE m_nMapCoordType;

		/// <summary>
		/// 맵아이콘의 사이즈
		/// </summary>
		public float m_nIconSize = 1;

		/// <summary>
		/// 폰트 크기
		/// </summary>
		public uint m_nFontSize = 10;

		/// <summary>
		/// 맵오브젝트가 장치일경우
		/// </summary>
		public Object Obj = null;

		public float Logitude;
		public float Latitude;

		/// <summary>
		/// 카메라 텍스트 출력 위치
		/// </summary>
		public TEXT_LOCATION m_TextLocation;

		/// <summary>
		/// 선택된 맵프로젝트 고유번호
		/// </summary>
		public int SelectedMID = -1;

		/// <summary>
		/// Uses BaseObject's default constructor instead of passing ObjectType.COMMAND.
		/// </summary>
		public MapLayout()
		{
		}
	}
#endif
}
