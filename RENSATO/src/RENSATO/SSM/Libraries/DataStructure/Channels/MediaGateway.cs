/*
 * Media-gateway component that adds product information, a failover switch, and the server's plain
 * and SSL ports. The failover flag is held in a private field and exposed through UseFailOver,
 * which carries the JSON name "useFailOver".
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class MediaGateway : BaseComponent
    {
        [MessageDistributor(MessageType.Status)]
        [JsonProperty("ProductInfoConfig")]
        public ProductInfoConfig m_ProductInfoList;

        bool m_bFailoverConfig = false;

        [MessageDistributor(MessageType.Configuration)]
        [JsonProperty("useFailOver")]
        public bool UseFailOver
        {
            get { return m_bFailoverConfig; }
            set { m_bFailoverConfig = value; }
        }

        [MessageDistributor(MessageType.ConnectionInfo)]
        public int ServerPort;

        [MessageDistributor(MessageType.ConnectionInfo)]
        public int ServerSslPort;

        /// <summary>
        /// Fixes the channel type to CHANNEL_TYPE.MEDIA_GATEWAY.
        /// </summary>
        public MediaGateway(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.MEDIA_GATEWAY)
        { 
        }
    }
}
