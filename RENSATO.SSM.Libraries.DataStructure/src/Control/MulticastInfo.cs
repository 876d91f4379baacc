/*
 * Carries multicast settings for one stream, picked by profile and media ID: two ports, a TTL and
 * a group address string. Each is written under a fixed JSON key.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;

using Cs = RENSATO.SSM.Libraries.Config.System;
using Vs = RENSATO.SSM.Libraries.Config.System.Vms;
using Vp = RENSATO.SSM.Libraries.Config.System.Vms.Parser;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class MulticastInfo : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Profile")]
        public uint m_nProfile;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MediaID")]
        public uint m_nMediaID;

        /// <summary>
        /// The ushort type keeps each port within 0 to 65535. Both ports stay 0 until set.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MulticastPort")]
        public ushort m_nMulticastPort;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MulticastPort2")]
        public ushort m_nMulticastPort2;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("TTL")]
        public int m_nTTL;

        /// <summary>
        /// Starts empty rather than null. The address text is not parsed or checked here.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("MulticastIP")]
        public string m_strMulticastIP = "";
    }
}
