/*
 * Recorder-server component describing a recorder's type, SSL status, best-shot limit, user
 * authority key, configurability and SNMP settings. The main constructor fixes the channel type to
 * RECORDER_SERVER, marks the recorder as configurable and seeds ExtendedData with SNMP entries.
 * The copy constructor runs the BaseComponent copy and then carries over the Unit and recorder
 * values one by one.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class Recorder : BaseComponent
    {
        [MessageDistributor(MessageType.DeviceStatus)]
        [JsonProperty("SSLStatus")]
        public SSL_STATUS m_nSSLStatus;

        [MessageDistributor(MessageType.DeviceStatus)]
        [JsonProperty("MaxBestshot")]
        public uint MaxBestshot = 0;

        /// <summary>
        /// Backing field for RecorderType; the main constructor sets it directly.
        /// </summary>
        private RECORDER_TYPE m_nRecoderType;

        [MessageDistributor(MessageType.DeviceAttribute)]
        [JsonProperty("RecorderType")]
        public RECORDER_TYPE RecorderType
        {
            get { return m_nRecoderType; }
            set { m_nRecoderType = value; }
        }

        private string m_strUserAuthorityKey;

        [MessageDistributor(MessageType.Status)]
        [JsonProperty("UserAuthorityKey")]
        public string UserAuthorityKey
        {
            get { return m_strUserAuthorityKey; }
            set { m_strUserAuthorityKey = value; }
        }

        private bool m_bConfigurable;

        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty("Configurable")]
        public bool Configurable
        {
            get { return m_bConfigurable; }
            set { m_bConfigurable = value; }
        }

        /// <summary>
        /// SnmpMibType stays at its enum default, while version and auth/priv have explicit
        /// defaults; none of these three fields carries a JsonProperty or MessageDistributor tag.
        /// </summary>
        public SNMP_MIB_TYPE SnmpMibType;
        public SNMP_VERSION SnmpVersion = SNMP_VERSION.V3;
        public SNMP_AUTH_PRIV SnmpAuthPriv = SNMP_AUTH_PRIV.SHA256_AES128;


        public Recorder(Guid uuid, Guid parent_uuid, RECORDER_TYPE recoderType) : base(uuid, parent_uuid, CHANNEL_TYPE.RECORDER_SERVER)
        {
            m_nRecoderType = recoderType;
            m_bConfigurable = true;

            // Stores the SNMP version and read-community values in ExtendedData under their
            // ExtendedKey constants.
            ExtendedData.Add(ExtendedKey.KEY_SNMP_VER, "2");
            ExtendedData.Add(ExtendedKey.KEY_SNMP_READ_COMMUNITY, "public");
        }

        /// <summary>
        /// Sets SystemUuid, m_TimeZone and NetInfo again after the base copy has set them; here
        /// m_TimeZone is assigned from the source directly, not through Copy. The SNMP fields are
        /// not copied and keep their initializer values. This constructor does not add the SNMP
        /// ExtendedData entries itself.
        /// </summary>
        public Recorder(Recorder recorder) : base(recorder)
        {
            this.Name = recorder.Name;
            this.PeerAddress = recorder.PeerAddress;
            this.Capability = recorder.Capability;
            this.ExtUuid = recorder.ExtUuid;
            this.Disable = recorder.Disable;
            this.Name2 = recorder.Name2;
            this.CreateTime = recorder.CreateTime;
            this.Status = recorder.Status;
            // Builds a separate dictionary with the same entries, so later edits to either
            // recorder's temporary parameters do not affect the other.
            this.m_lstTempParam = new System.Collections.Generic.Dictionary<string, string>(recorder.m_lstTempParam);
            this.SystemUuid = recorder.SystemUuid;
            this.m_TimeZone = recorder.m_TimeZone;
            this.NetInfo = recorder.NetInfo.Copy();
            this.RecorderType = recorder.RecorderType;
            this.UserAuthorityKey = recorder.UserAuthorityKey;
            this.Configurable = recorder.Configurable;
            this.m_nSSLStatus = recorder.m_nSSLStatus;
            this.MaxBestshot = recorder.MaxBestshot;
        }
    }
    
}
