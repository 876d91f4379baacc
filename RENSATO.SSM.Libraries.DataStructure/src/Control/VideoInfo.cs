/*
 * Video stream messages tagged as Video type: VideoSetInfo carries one profile's encoding settings
 * and resolution, while VideoInfo lists the codecs a profile offers with the index of the current
 * one. Only VideoInfo has a Copy, and it copies its codec list element by element.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	#region 비디오 설정 정보
	[Serializable]
	public class VideoSetInfo : BaseObj
	{
		// 프로파일
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("Profile")] public uint m_nProfile;

		// 변경된 정보여부
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("ChangedType")] public VIDEO_CHANGE_TYPE m_ChangedType;

		// 코덱타입
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("CodecType")] public CODEC_TYPE m_CodecType;

		// 화질관련
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("QualityValue")] public ushort m_Quality;

		// 압축률 관련
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("CompressValue")] public ushort m_nCompress;

		// 프레임레이트 관련
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("FrameRateValue")] public ushort m_FrameRate;

		// 비트레이트정책
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("BitrateControlValue")] public BITRATE_CONTROL_TYPE m_BitrateControl;

		// 비트레이트 관련
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("BitrateValue")] public uint m_Bitrate;

		// GOP Size(키프레임넘버)
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("GOPSizeValue")] public ushort m_GOPSize;

		// 해상도
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("ResolutionInfoList")] public CameraResolution m_Resolution = new CameraResolution();
	}
	#endregion

	#region 비디오 정보
	[Serializable]
	public class VideoInfo : BaseObj
	{
		// 프로파일
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("Profile")] public uint m_nProfile;

		// 프로파일 갯수
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("CodecCount")] public ushort m_nCodecCount;

		// 카메라가 가지고 있는 코덱 정보 (인덱스화)
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("CurrentCodec")] public ushort m_nCurrentCodecID;

		// 코덱 리스트
		[MessageDistributor(MessageType.Video)]
		[JsonProperty("CodecInfoList")] public List<CodecInfo> m_lstCodecInfo = new List<CodecInfo>();

		public VideoInfo()
		{
		}

		public VideoInfo Copy()
		{
			// MemberwiseClone copies value fields and, at first, the very same list reference as
			// the source.
			VideoInfo baseVideoInfo = (VideoInfo)MemberwiseClone();
			// Each codec goes through CodecInfo.Copy into a fresh list, so adding or removing
			// entries on the copy leaves the original list unchanged; how deep each element copy
			// goes depends on CodecInfo.Copy.
			List<CodecInfo> tmpCodecInfo = new List<CodecInfo>();
			// Copy needs m_lstCodecInfo to be non-null, since the foreach throws on a null list.
			foreach (var codecInfo in m_lstCodecInfo)
			{
				tmpCodecInfo.Add(codecInfo.Copy());
			}

			baseVideoInfo.m_lstCodecInfo = tmpCodecInfo;
			return baseVideoInfo;
		}
	}
	#endregion
}
