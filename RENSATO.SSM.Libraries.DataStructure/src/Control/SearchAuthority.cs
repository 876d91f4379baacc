/*
 * Carries a stream type, a second connection ID and a MultiPasswordInfo that holds extra
 * passwords. MultiPasswordInfo is itself a BaseCommand, and its list is reached through a
 * property.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Serializes;

using Cs = RENSATO.SSM.Libraries.Config.System;
using Vs = RENSATO.SSM.Libraries.Config.System.Vms;
using Vp = RENSATO.SSM.Libraries.Config.System.Vms.Parser;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class SearchAuthority : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("StreamType")]
        public STREAM_TYPE m_nStreamType;

        /// <summary>
        /// Carries neither the JsonProperty nor the MessageDistributor attribute that the fields
        /// around it carry.
        /// </summary>
        public uint m_nCnxID2;

        [MessageDistributor(MessageType.Command)]
        public MultiPasswordInfo m_MultiPasswordInfo = new MultiPasswordInfo();
    }

    [Serializable]
    public class MultiPasswordInfo : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        public List<string> AdditionalPasswordList
        {
            get { return this.m_lstAdditionalPassword; }
            // Stores the given reference as it is, so the caller's list is shared and null can be
            // assigned. The initial list is empty.
            set { this.m_lstAdditionalPassword = value; }
        }
        private List<string> m_lstAdditionalPassword = new List<string>();
    }
}
