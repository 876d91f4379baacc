/*
 * Command message carrying an auto-tracking option plus the X and Y coordinates of the target to
 * lock onto, each field tagged as a Command message with its own JSON name.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	[Serializable]
	public class AutotrackingControl : BaseCommand
	{
		// 수행옵션
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Parameter")] public AUTOTRACKING_PARAM m_nParameter;

		// 자동추적 대상위치 - X
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("TargetLockCoordinateX")] public int m_nTargetLockCoordinateX;

		// 자동추적 대상위치 - Y
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("TargetLockCoordinateY")] public int m_nTargetLockCoordinateY;
	}
}
