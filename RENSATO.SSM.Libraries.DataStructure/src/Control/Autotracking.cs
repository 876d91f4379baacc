/*
 * Command message that turns auto-tracking on or off with an option value, serialized to JSON
 * under the names Parameter and Enable.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	[Serializable]
	public class Autotracking : BaseCommand
	{
		// 수행옵션
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Parameter")] public AUTOTRACKING_PARAM m_nParameter;

		// 활성화 여부
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Enable")] public bool m_bEnable;
	}
}
