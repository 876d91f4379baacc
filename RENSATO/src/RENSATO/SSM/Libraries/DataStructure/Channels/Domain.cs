/*
 * Management-server component carrying domain-wide settings: NTP synchronization, event discard
 * duration, log expiry, login failure count, password expiry and a certificate file name. Each
 * field is serialized under the JSON name in its JsonProperty, and several of those names differ
 * from the field names; for example, m_nLogInFailCnt is written as "LogInFailCount".
 */
using Newtonsoft.Json;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class Domain : BaseComponent
    {
        
        [JsonProperty("UsePriorityColorDisplay")]
        public bool m_bUsePriorityColorDisplayForEvent = false;

        [JsonProperty("NTPServerEnabled")]
        public bool m_bNTPServerEnabled;

        [JsonProperty("UseNTPEnabled")]
        public bool m_bUseNTPEnabled = false;

        [JsonProperty("NTPSyncInterval")]
        public int m_nNTPSyncInterval = 0;

        [JsonProperty("EventDiscardDuration")]
        public int m_nEventDiscardDuration = 5;

        [JsonProperty("LogExpireDay")]
        public int m_nLogExpireDay = 90;

        [JsonProperty("LogInFailCount")]
        public uint m_nLogInFailCnt = 3;

        [JsonProperty("ExpirePassword")]
        public bool m_bExpirePassword = true;

        [JsonProperty("ExpirePasswordDay")]
        public uint m_nExpirePasswordDay = 30;

        [JsonProperty("CertFileName")]
        public string m_strCertFileName = "";

        [JsonProperty("NTPHostName")]
        public string m_strNTPHostName = "";

        /// <summary>
        /// The channel type is always CHANNEL_TYPE.MANAGEMENT_SERVER.
        /// </summary>
        public Domain(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.MANAGEMENT_SERVER)
        {
        }
    }
}
