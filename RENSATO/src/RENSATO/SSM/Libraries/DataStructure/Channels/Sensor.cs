/*
 * Sensor channel holding the Guids of linked cameras; the copy constructor builds a new list, so
 * editing one sensor's links does not change the other's.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
	public class Sensor : BaseChannel
	{
        [MessageDistributor(MessageType.Attribute)]
        [JsonProperty("LinkedCameraGuidList")]
		public List<Guid> m_lstCameraGuid = new List<Guid>();
		public Sensor(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CHANNEL_TYPE.SENSOR)
		{
		}

		public Sensor(Sensor sensor) : base(sensor)
		{
			m_lstCameraGuid = new List<Guid>(sensor.m_lstCameraGuid);
		}
	}
}
