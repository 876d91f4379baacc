/*
 * Command object carrying an XML string, a command number, a subcommand number and a byte array.
 * The first three have JSON names and are tagged for the InitiateCameraSearch message type.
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
    public class MediaServerConfig : BaseObject
    {
        [JsonProperty("XmlData")]
        [MessageDistributor(InitiateCameraSearch)]
        public string m_strXmlData;

        /// <summary>
        /// The JSON names are RsCommand and RsSubCommand, not the field names.
        /// </summary>
        [JsonProperty("RsCommand")]
        [MessageDistributor(InitiateCameraSearch)]
        public uint m_nMsCommand;

        [JsonProperty("RsSubCommand")]
        [MessageDistributor(InitiateCameraSearch)]
        public uint m_nMsSubCommand;

        // MS binary data
        public byte[] m_btMsBinaryData;
        
        public MediaServerConfig Copy()
        {
            return (MediaServerConfig)MemberwiseClone();
        }

        /// <summary>
        /// Only the XML string is initialized, to empty; the byte array stays null until set.
        /// </summary>
        public MediaServerConfig() : base(ObjectType.COMMAND)
        {
            m_strXmlData = "";
        }
    }
}
