using RENSATO.CALDAVIO.Libraries.DataStructure.Control;
using System;
using System.Collections.Generic;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// LDAP 서버 정보
    /// </summary>
    public class LDAPServerInfo : BaseConfig
    {
        /// <summary>
        /// LDAP SERVER URL
        /// </summary>
        public string m_strLDAPurl = "";

        /// <summary>
        /// 포트번호
        /// </summary>
        public uint m_nPort;

        /// <summary>
        /// 로그인 ID
        /// </summary>
        public string m_strID = "";

        /// <summary>
        /// 패스워드
        /// </summary>
        public string m_strPassword = "";

        /// <summary>
        /// 자동 동기화 정보
        /// </summary>
        public bool bAutsync = false;

        /// <summary>
        /// 동기화 시간
        /// </summary>
        public uint nSyncHour;

        /// <summary>
        /// 동기화 분
        /// </summary>
        public uint nSyncMin;

        /// <summary>
        /// 최근 업데이트 정보
        /// </summary>
        public string m_strLastUpdateInformation;
        /// <summary>
        /// 최근 DB정보 동기화 정보 
        /// </summary>
        public string m_strSyncStatus;
        /// <summary>
        /// 최근 sync 수행 정보
        /// </summary>
        public string m_strRequestSyncTime;

        /// <summary>
        /// User Info 속성 리스트
        /// </summary>
        public List<string> ltUserAttribute = new List<string>();

        /// <summary>
        /// 생성자
        /// </summary>
        public LDAPServerInfo() : base()
        { }

        /// <summary>
        /// 생성자
        /// </summary>
        public LDAPServerInfo(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.LDAP_SERVER) { }
    }
}
