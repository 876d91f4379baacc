/*
 * Holds the DDNS registration settings that DdnsManager turns into its messages: whether DDNS is
 * on, the host name, the credentials, the MAC address and the HTTP and control ports.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using cs_weldelor = mediaserver.weldelor;
using mediaserver.weldelor.objects;


namespace DllSmClientMan 
{
    [Serializable]
    class DDNSInfo : BaseObject
    {
        /// <summary>
        /// Any non-zero value lets each timer tick register or send an alive message; 0 turns that
        /// off.
        /// </summary>
        public int      m_nUseDDNS;             /**< ddns 사용여부 */
        public String   m_strHostName;          /**< host name */
        public String   m_strID;                /**< 접속 ID */
        public String   m_strPassword;          /**< 접속 Password */
        public int      m_nUpdateDuration;      /**< update duration (분단위) */
        public String   m_strMACAddress;        /**< 접속 MagAddress */
        public int      m_nControlPort;         /**< 제어포트 */
        public int      m_nHTTPPort;            /**< HTTP 포트 */


        public DDNSInfo() 
        {
            Initialize();
        }

        /// <summary>
        /// The ports take their defaults from CONFIG_DEFAULT_VALUE, and the strings start empty
        /// rather than null.
        /// </summary>
        public void Initialize() 
        {
            m_nUseDDNS          = 0;
            m_strHostName       = "";
            m_strID             = "";
            m_strPassword       = "";
            m_nUpdateDuration   = 5;
            m_strMACAddress     = "";
            m_nControlPort      = RENSATO.SSM.MediaServer.Library.DataCenter.CONFIG_DEFAULT_VALUE.MG_CTRL_PORT;
            m_nHTTPPort         = RENSATO.SSM.MediaServer.Library.DataCenter.CONFIG_DEFAULT_VALUE.MG_CGI_PORT;
        }

        /// <summary>
        /// MemberwiseClone is shallow, but the fields declared here are ints and immutable strings,
        /// so the copy can be edited apart from the original.
        /// </summary>
        public DDNSInfo Copy()
        {
            return (DDNSInfo)this.MemberwiseClone();
        }

    }
}
