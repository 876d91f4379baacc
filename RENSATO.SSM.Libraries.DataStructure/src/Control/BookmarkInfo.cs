using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	#region 북마크 삽입
	/// <summary>
	/// m_nTrackID defaults to -1, outside the 0-based channel numbering, so an unset track can be
	/// told apart from channel 0. Newtonsoft writes m_btImage as a base64 string.
	/// </summary>
	[Serializable]
	public class Bookmark : BaseCommand
	{
		// 북마크 아이디
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("BookmarkID")] public long m_nBookmarkID;

		// 시작시간 (NVR_GetCurrentTimeEx를 통해서 가져온 시간)
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("StartTime")] public SYSTEM_TIME m_tStart;

		// 종료시간 (NVR_GetCurrentTimeEx를 통해서 가져온 시간)
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("EndTime")] public SYSTEM_TIME m_tEnd;

		// 활성화/비활성화
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("LockFlag")] public bool m_bLockFlag;

		// 스트림 종류
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("StreamType")] public STREAM_TYPE m_nStreamType;

		// 북마크 이름
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Name")] public string m_strName = "";

		// 북마크 설명
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Description")] public string m_strDescription = "";

		// 채널 아이디 (connect 당시 사용자가 말한 채널 번호) (별도로 이런식의 변수 저장시 0 base로 채널 넘버링)
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("TrackID")] public int m_nTrackID = -1;

		// JPEG
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Image")]
		public byte[] m_btImage;

		/// <summary>
		/// Shallow copy: the copy and the original share the m_btImage array, so writing into its
		/// bytes affects both.
		/// </summary>
		public Bookmark Copy()
		{
			return (Bookmark)MemberwiseClone();
		}
	}
	#endregion

	#region 북마크 질의
	[Serializable]
	public class BookmarkQuery : BaseCommand
	{
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("StartTime")] public SYSTEM_TIME m_tStart;

		[MessageDistributor(MessageType.Command)]
		[JsonProperty("EndTime")] public SYSTEM_TIME m_tEnd;

		// 브로드캐스팅시 해당 트랙 아이디를 가지는 장비만 활용, 공백시 브로드 캐스팅
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("TrackID")] public int m_nTrackID = -1;

		public BookmarkQuery Copy()
		{
			return (BookmarkQuery)MemberwiseClone();
		}
	}
	#endregion

	#region 북마크 질의 리스트
	[Serializable]
	public class BookmarkQueryList : BaseCommand
	{
		// 북마크 질의 리스트
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("BookmarkQueryList")] public List<BookmarkQuery> m_lstBookmarkQuery = new List<BookmarkQuery>();

		/// <summary>
		/// Shares m_lstBookmarkQuery and its BookmarkQuery objects with the original. Call Copy on
		/// each item to get independent queries.
		/// </summary>
		public BookmarkQueryList Copy()
		{
			return (BookmarkQueryList)MemberwiseClone();
		}
	}
	#endregion

	#region 북마크 완료 이벤트
	[Serializable]
	public class BookmarkEvtSession : BaseCommand
	{
		// 해당 북마크의 성공한 세션 리스트
		public List<uint> m_lstSessID = new List<uint>();

		public BookmarkEvtSession Copy()
		{
			return (BookmarkEvtSession)MemberwiseClone();
		}
	}
	#endregion
}
