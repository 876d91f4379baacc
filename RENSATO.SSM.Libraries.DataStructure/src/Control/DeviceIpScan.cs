/*
 * Defines the DeviceIpScan command, which carries scan settings such as the gateway uuid and wait
 * time together with one device's details, such as ports, protocol, security flags, vendor, model
 * and addresses. Every field is tagged for the Command message type and written to JSON under the
 * key in its JsonProperty. That key is the wire contract, so it matters more than the field name,
 * and several keys differ from their fields.
 */
using System;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class DeviceIpScan : BaseCommand
    {
        // 멤버 변수 - Public Method
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MediaGatewayUuid")]
        public Guid                                 m_MediaServerUuid       ;

        /// <summary>
        /// A plain int with no range check, so zero or negative values pass through unchanged.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ScanWaitTime")]
        public int                                  m_nScanWaitTime         ;

        /// <summary>
        /// There are three separate port fields: Port, HttpPort and HttpsPort. Being ushort keeps
        /// each within 0 to 65535, and each defaults to 0.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Port")]
        public ushort                               m_nPort                 ;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("HttpPort")]
        public ushort                               m_nHttpPort             ;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("HttpsPort")]
        public ushort                               m_nHttpsPort            ;

        /// <summary>
        /// Serialized as SupportIpInstall, so search for that key, not the field name, when tracing
        /// it in messages.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SupportIpInstall")]
        public bool                                 m_bIpInstall            ;

        /// <summary>
        /// Typed CHANNEL_TYPE and sent under ChannelType, even though the field is named
        /// m_nUnitType.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ChannelType")]
        public CHANNEL_TYPE                         m_nUnitType             ;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("DeviceProtocolType")]
        public DEVICE_PROTOCOL_TYPE                 m_nDeviceProtocolType   ;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("DeviceID")]
        public uint                                 m_nDeviceID             ;

        /// <summary>
        /// There are three independent flags: encrypted password, no password and HTTPS. The class
        /// does not relate them, so each is set and read on its own.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("IsEncryptedPassword")]
        public bool                                 m_isEncryptedPassword   ;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("IsNoPassword")]
        public bool                                 m_isNoPassword          ;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("IsHTTPS")]
        public bool                                 m_isHttps               ;

        /// <summary>
        /// These strings default to empty rather than null, so code reading a new instance can call
        /// string methods on them directly.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("VendorName")]
        public string                               m_strVendorName         = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ModelName")]
        public string                               m_strModelName          = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ModelType")]
        public string                               m_strModelType          = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("DeviceName")]
        public string                               m_strDeviceName         = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MACAddress")]
        public string                               m_strMACAddress         = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("IPAddress")]
        public string                               m_strIPAddress          = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("SubnetMask")]
        public string                               m_strSubnetMask         = "";

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Gateway")]
        public string                               m_strGateway            = "";
        
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Nonce")]
        public string                               m_strNonce              = "";

        // 생성자 - Public Method
        public DeviceIpScan()
        {

        }
    }
}
