/*
 * Sends a list of items, each with an index, type, status and name, as one command object whose
 * JSON carries them under "ItemList".
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RENSATO.CALDAVIO.Libraries.DataStructure.Json;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Control
{
    [Serializable]
    public class ExtAuxCtrl : mediaserver.weldelor.objects.BaseObject
    {
        /// <summary>
        /// The list starts empty, so an object built by the constructor serializes an empty array
        /// rather than null.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ItemList")]
        public List<ListItem> m_lstItem = new List<ListItem>();
        public ExtAuxCtrl()
            : base(ObjectType.COMMAND)
        {

        }

        [Serializable]
        public class ListItem
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Index")]
            public uint m_nIndex;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Type")]
            public uint m_nType;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Status")]
            public int m_nStatus;
            /// <summary>
            /// Name starts as an empty string, not null.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Name")]
            public string m_strName = "";
        }
    }
}
