/*
 * Command object holding DDNS registration fields. Each field is mapped to a fixed JSON name and
 * tagged for the Command message type.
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
    public class DdnsRegister : BaseObject
    {
        [JsonProperty("Port")]
        [MessageDistributor(Command)]
        public ushort m_nPort;

        [JsonProperty("Address")]
        [MessageDistributor(Command)]
        public string m_strAddress;

        /// <summary>
        /// The JSON name is Active, while the field name is m_nActivate; both refer to this one
        /// uint.
        /// </summary>
        [JsonProperty("Active")]
        [MessageDistributor(Command)]
        public uint m_nActivate;

        [JsonProperty("Status")]
        [MessageDistributor(Command)]
        public uint m_nStatus;
        
        [JsonProperty("DdnsID")]
        [MessageDistributor(Command)]
        public string m_strDdnsID;
        
        public DdnsRegister Copy()
        {
            return (DdnsRegister)MemberwiseClone();
        }

        /// <summary>
        /// The two strings start empty rather than null, and port, active and status start at zero.
        /// </summary>
        public DdnsRegister() : base(ObjectType.COMMAND)
        {
            m_strAddress = "";
            m_strDdnsID = "";
        }
    }    
}
