/*
 * Two command messages for camera lens control: one reports whether zoom and focus can be adjusted
 * and which levels each allows, the other requests a change with an option value and target focus
 * and zoom levels. Every field is tagged as a Command message with an explicit JSON name.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	#region 카메라 포커스/광량 옵션 정보
	/// <summary>
	/// Both level lists start empty rather than null, so a message with no levels still holds
	/// usable lists that serialize as empty arrays.
	/// </summary>
	[Serializable]
	public class ImageFocusOptions : BaseCommand
	{
		// Zoom 조절 가능/불가능
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ZoomAction")] public CAMERA_SETTING_ACTION m_nZoomAction;

		// Focus 조절 가능/불가능
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("FocusAction")] public CAMERA_SETTING_ACTION m_nFocusAction;

		// Zoom 조절 레벨 리스트
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("ZoomControlLevelList")] public List<int> m_lstZoomControlLevel = new List<int>();

		// Focus 조절 레벨 리스트
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("FocusControlLevelList")] public List<int> m_lstFocusControlLevel = new List<int>();
	}
	#endregion

	#region 카메라 포커스/광량 제어
	[Serializable]
	public class ImageFocusControl : BaseCommand
	{
		// 수행옵션
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Parameter")] public IMAGE_FOCUS_PARAM m_nParameter;

		// 포커스 레벨
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Focus")] public int m_nFocus;

		// 줌 레벨
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Zoom")] public int m_nZoom;
	}
	#endregion
}
