/*
 * Defines three command payloads for setting up a device on the network. DeviceIpInstall carries
 * the address, credentials, ports and protocol to apply to one device. RSAKeyInfo and
 * InitPasswordConfig each carry a target MAC address, a scan duration and a 512-byte payload
 * buffer. Each tagged field is written to JSON under the key in its JsonProperty, which can differ
 * from the field name, so the key is what the other side reads. All three derive from BaseCommand
 * and only hold data.
 */
using System;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DeviceIpInstall : BaseCommand
    {
        // 멤버 변수 - Public Method
        public int                      m_nResWaitTime;

        /// <summary>
        /// Serialized under the key MediaGatewayUuid, which does not match the field name, so
        /// renaming the key changes what receivers must read.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MediaGatewayUuid")]
        public Guid                     m_MediaServerUuid;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Port")]
        public ushort                   m_nPort            ;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("HttpPort")]
        public ushort                   m_nHttpPort        ;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ResCode")]
        public RES_CODE m_nResCode;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("NetworkMode")]
        public NETWORK_MODE m_nNetworkMode;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("IsEncryptedPassword")]
        public bool m_isEncryptedPassword;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("DeviceProtocolType")]
        public DEVICE_PROTOCOL_TYPE m_nDeviceProtocolType;

        /// <summary>
        /// The string fields start as empty strings rather than null, so a freshly built instance
        /// serializes them as empty values and can be read without null checks.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("VendorName")]
        public string                   m_strVendorName    = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ModelName")]
        public string                   m_strModelName     = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("DeviceName")]
        public string                   m_strDeviceName    = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MACAddress")]
        public string                   m_strMACAddress    = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("IPAddress")]
        public string                   m_strIPAddress     = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SubnetMask")]
        public string                   m_strSubnetMask    = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Gateway")]
        public string                   m_strGateway       = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Password")]
        public string                   m_strPassword      = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("UserID")]
        public string                   m_strUserID        = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Nonce")]
        public string                   m_strNonce         = "";

        // 생성자 - Public Method
        public DeviceIpInstall()
        {

        }
    }

    /// <summary>
    /// Unlike DeviceIpInstall, the string fields here start as null, and only Payload is
    /// preallocated.
    /// </summary>
    [Serializable]
    public class RSAKeyInfo : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ScanDuration")]
        public int ScanDuration;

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
        public UInt16 PayloadSize;

        /// <summary>
        /// Starts as a zeroed 512-byte array. Its length does not follow PayloadSize, because the
        /// two are independent fields that are set separately.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Payload")]
        public byte[] Payload = new byte[512];
    }

    /// <summary>
    /// Has the same shape as RSAKeyInfo without the IP, subnet and gateway fields, and adds a
    /// Password string. Payload again starts as a zeroed 512-byte array.
    /// </summary>
    [Serializable]
    public class InitPasswordConfig : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ScanDuration")]
        public int ScanDuration;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MacAddress")]
        public string MacAddress;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("PayloadSize")]
        public UInt16 PayloadSize;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Password")]
        public string Password;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Payload")]
        public byte[] Payload = new byte[512];
    }
}
