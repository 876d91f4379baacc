/*
 * Command object holding an IP address, a port and a site Guid under the JSON names IPAddress,
 * Port and SiteUuid. Each field is tagged for the InitiateCameraSearch message type.
 */
using System;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using static RENSATO.SSM.Libraries.DataStructure.Json.MessageType;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class SmAssignInfo : BaseObject
    {
        [JsonProperty("IPAddress")]
        [MessageDistributor(InitiateCameraSearch)]
        public string m_strAddress;

        [JsonProperty("Port")]
        [MessageDistributor(InitiateCameraSearch)]
        public ushort m_nPort;

        [JsonProperty("SiteUuid")]
        [MessageDistributor(InitiateCameraSearch)]
        public Guid m_nSiteGuid;
        
        public SmAssignInfo Copy()
        {
            return (SmAssignInfo)MemberwiseClone();
        }

        /// <summary>
        /// Only the address is initialized, to empty; the port starts at zero and the site Guid at
        /// Guid.Empty.
        /// </summary>
        public SmAssignInfo() : base(ObjectType.COMMAND)
        {
            m_strAddress = "";
        }
    }    
}
