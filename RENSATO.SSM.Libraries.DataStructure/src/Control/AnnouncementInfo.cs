using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
	#region 공지사항 관련 정보 요청
	[Serializable]
	public class AnnouncementQuery : BaseCommand
	{
		// 검색 키워드 타입
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Type")] public ANNOUNCEMENT_QUERY_TYPE m_nQueryType;

		// 검색 키워드(검색할필요가 있을때 사용), "" == 전체 추출
		[MessageDistributor(MessageType.Command)]
		[JsonProperty("Keyword")] public string m_strQueryKeyword;
	}
	#endregion

	#region 공지사항 관련 정보
	[Serializable]
	public class AnnouncementInfo : BaseCommand
	{
		/// <summary>
		/// Optional Guid fields that are never set read as Guid.Empty, because Guid is a value
		/// type.
		/// </summary>
		[Serializable]
		public class AnnouncementObject
		{
			public string m_strAuthorID;
			public Guid m_nAuthorUUID;

			// (옵션) 해당 발신지에 그룹정보가 있을경우 발신지 그룹 UUID
			public Guid m_nAuthorParentUUID;

			public ulong m_nLastUpdate;

			// (옵션) 해당 수정하는 주체가 변경사유나 주를 엑션할 경우
			public string m_strDescription;

			public ulong m_nStautus;
		}

		// 이 공지사항의 UUID
		public Guid m_nAnnouncementID;

		// (옵션) 이 공지사항의 타이틀
		public string m_strAnnouncementTitle;

		// 이 공지사항이 마지막으로 수정된 시간
		public string m_strAnnouncementDate;

		// 최초 발신시 계산한 날짜
		public ulong m_nInitialDate;

		// 최초 발신지 UUID
		public Guid m_nInitializeAuthorUID;

		// 최초 발신지 ID
		public string m_strInitializeAuthorName;

		public List<AnnouncementObject> m_ltAnnouncementObj = new List<AnnouncementObject>();

		[Serializable]
		public class AnnouncementGroup
		{
			public List<Guid> m_ltUserGroupUUID = new List<Guid>();
		}

		public AnnouncementGroup m_AnnouncementGroup = new AnnouncementGroup();

		/// <summary>
		/// MemberwiseClone is shallow. The copy shares m_ltAnnouncementObj and m_AnnouncementGroup
		/// with the original, so changing either through the copy also changes the original.
		/// </summary>
		public AnnouncementInfo Copy()
		{
			return (AnnouncementInfo)MemberwiseClone();
		}
	}
	#endregion
}
