using System;
using System.Drawing;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// A federation request from another site, shown with a status colour.
    /// </summary>
    [Serializable]
    public class FederationSiteRequestInfo : BaseConfig
    {
        /// <summary>
        /// 다른 사이트의 ID 정보
        /// </summary>
        public Guid m_id;

        /// <summary>
        /// 다른 사이트의 IP 정보
        /// </summary>
        public string m_ip;

        /// <summary>
        /// 리멘드 요청자 ID
        /// </summary>
        public string m_requestorid;

		/// <summary>
		/// 생성 시간
		/// </summary>
		public string m_createdtime = "";
		/// <summary>
		/// 갱신 시간
		/// </summary>
		public string m_updatedtime = "";
		/// <summary>
		/// 현재 상태
		/// </summary>
		public FederationStatus m_fedStatus = FederationStatus.Defederated;

		/// <summary>
		/// 상태에따른 색깔표출
		/// </summary>
		public string m_statusColor = Color.Black.Name;
		/// <summary>
		/// 비고
		/// </summary>
		public string m_note = "";
		/// <summary>
		/// 생성자
		/// </summary>
		public FederationSiteRequestInfo() : base() { }

        /// <summary>
        /// 생성자
        /// </summary>
        public FederationSiteRequestInfo(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.FEDERATION_REQUEST) { }
    }
}
