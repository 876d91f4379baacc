using System;
using RENSATO.CALDAVIO.Libraries.DataStructure.Control;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Channels
{
    /// <summary>
    /// GIS 서버 정보
    /// </summary>
    public class GISServerInfo : BaseConfig
    {
        /// <summary>
        /// Values are fixed explicitly because they are stored as uint.
        /// </summary>
        public enum GIS_TYPE : uint
        {
            NONE = 0,
            EGIS = 1,
            GOOGLE = 2,
        }
        /// <summary>
        /// 포트번호
        /// </summary>
        public uint m_nPortNum = 0;
        /// <summary>
        /// GIS 타입
        /// </summary>
        public GIS_TYPE m_nGISType = GIS_TYPE.NONE;
        /// <summary>
        /// 서버 IP 
        /// </summary>
        public string m_strServerIP = "127.0.0.1";
        /// <summary>
        /// 로그인 ID
        /// </summary>
        public string m_strID = "";
        /// <summary>
        /// 패스워드
        /// </summary>
        public string m_strPassword = "";
        /// <summary>
        /// 라이센스 정보
        /// </summary>
        public string m_strLicense = "";
        /// <summary>
        /// 생성자
        /// </summary>
        public GISServerInfo()
        {
            // Parameterless form sets only the type; m_nGISType stays NONE and the server IP stays
            // the loopback default until filled in.
            ConfigType = CONFIGURATION_TYPE.GIS_SERVER;
        }
        /// <summary>
        /// 생성자
        /// </summary>
        public GISServerInfo(Guid uuid, Guid parent_uuid, GIS_TYPE nType) : base(uuid, parent_uuid, CONFIGURATION_TYPE.GIS_SERVER) 
        {
            // Only the GIS type is taken from the caller; port 0 and the loopback IP remain until
            // set.
            m_nGISType = nType;
        }
    }
}
