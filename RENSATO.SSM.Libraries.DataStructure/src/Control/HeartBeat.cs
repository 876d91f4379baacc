/*
 * Heartbeat message, derived from BaseObj rather than BaseCommand, whose three unsigned fields are
 * serialized to JSON as Time, HeartbeatType and Reserved.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	[Serializable]
	public class HeartBeat : BaseObj
	{
		// 재접속 카운트
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Time")] public uint m_nTime;

		// 보내는 주체 확인 (Ex. NVR_UUID, Client_Uuid)
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("HeartbeatType")] public uint m_nHeartbeatType;

		// 예비변수
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Reserved")] public uint m_nReserved;
	}
}
