/*
 * Carries a list of items under the JSON key "ItemList", each with an index, a type, a status and
 * a name. The list is created empty with every instance, so callers can add to it without a null
 * check. An item's name starts as an empty string rather than null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class ExtAuxCtrl : BaseCommand
    {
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

            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Name")]
            public string m_strName = "";
        }

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("ItemList")]
        public List<ListItem> m_lstItem = new List<ListItem>();
    }
}
