/*
 * Point-of-sale channel that keeps two lists of linked cameras, one by Guid and one by string id;
 * the copy constructor gives the copy its own lists.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
	public class Epos : BaseChannel
    {
        [MessageDistributor(MessageType.Status)]
        [JsonProperty("LinkedCameraGuidList")]
        public List<Guid> m_lstCameraGuid = new List<Guid>();
        /// <summary>
        /// Unlike the Guid list, this list has no JSON or distribution attribute.
        /// </summary>
        public List<string> m_lstLinkedCameraOID = new List<string>();

        public Epos(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.POS)
		{
		}

		public Epos(Epos epos) : base(epos)
		{
            m_lstCameraGuid = new List<Guid>(epos.m_lstCameraGuid);
            m_lstLinkedCameraOID = new List<string>(epos.m_lstLinkedCameraOID);
        }
	}
}
