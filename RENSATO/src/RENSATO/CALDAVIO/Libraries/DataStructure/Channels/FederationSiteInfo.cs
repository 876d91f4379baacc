using System;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// Serializable so the site info can be passed whole; it carries login credentials, the MQ info
    /// and a token, so every copy holds them.
    /// </summary>
    [Serializable]
    public class FederationSiteInfo : BaseConfig
    {
        /// <summary>
        /// 다른 사이트의 관리자 GUID
        /// </summary>
        public Guid m_MgmtUuid;

        /// <summary>
        /// 다른 사이트의 서버 IP
        /// </summary>
        public string m_strServerIP = "";
        /// <summary>
        /// 다른 사이트의 서버 port
        /// </summary>
        public uint m_nPortNum = 0;
        /// <summary>
        /// 사이트 로그인 패스워드
        /// </summary>
        public string m_strPassword = "";
        /// <summary>
        /// 사이트 로그인 아이디
        /// </summary>
        public string m_strUsername = "";
        /// <summary>
        /// Activemq 인증 정보
        /// </summary>
        public string m_strmqInfo="";
        /// <summary>
        /// 현재 상태
        /// </summary>
        public FederationStatus m_fedStatus = FederationStatus.Defederated;
        /// <summary>
        /// Request identifier kept as a Guid despite its string-style name.
        /// </summary>
        public Guid m_strReqID;
        /// <summary>
        /// Created per site, so each site has its own sync job settings.
        /// </summary>
        public SyncConfigurationDetails syncObj = new SyncConfigurationDetails();
          
        /// <summary>  
        /// ErrorCode 예: Federatino 성공시 정보
        /// 1 : 아이디 및 패스워드 오류
        /// 0 : 성공
        /// </summary>
        public int m_nErrorCode = 0;

        /// <summary>
        /// Mq Api 인증을 위한 Jwt 토큰 값
        /// </summary>
        public string m_strToken = "";

        /// <summary>
        /// 생성자
        /// </summary>
        public FederationSiteInfo(): base() { }
        /// <summary>
        /// 생성자
        /// </summary>
        public FederationSiteInfo(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.FEDERATION_SITE) { }
    }
   
}
