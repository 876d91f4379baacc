/*
 * Account record of type USER holding a permission value, a login key, credentials, contact
 * details, the user type and a list of per-server login entries. User and its nested ServerInfo
 * each provide a Copy method that returns a shallow clone.
 */
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    /// <summary>
    /// user 계정정보
    /// </summary>
    public class User : BaseConfig
    {
        public USER_CAP         m_nPermission;

        public bool m_bEncryption;
        public Guid m_nLogInSMKey;
        public String m_strPassword              = "";
        public String m_strUserName              = "";

        public String m_strPhone                 = "";
        public String m_strEmail                 = "";
        public String m_strAddress               = "";
        public USER_TYPE m_userType              = USER_TYPE.SSM;
        /// <summary>
        /// Starts empty.
        /// </summary>
        public List<ServerInfo> m_lstServerInfo = new List<ServerInfo>();

        public User(Guid uuid, Guid parent_uuid) : base(uuid, parent_uuid, CONFIGURATION_TYPE.USER)
        {
        }

        /// <summary>
        /// MemberwiseClone copies field values only, so the clone shares m_lstServerInfo with the
        /// original, and adding or removing entries in one is visible in the other.
        /// </summary>
        public User Copy()
        {
            return (User)this.MemberwiseClone();
        }

        /// <summary>
        /// One server login entry: address, port, credentials, the login key and result, and the
        /// user and group that logged in.
        /// </summary>
        public class ServerInfo
        {
            public String m_strServerIp  = "";
            public int m_nServerPort     = 0;
            public String m_strId        = "";
            public String m_strPassword  = "";

            public Guid m_nSMKey        = new Guid();
            public bool m_bLogInOk       = false;
            public UserGroup m_LogInUserGroup;
            public User m_LogInUser;
            public bool m_bEncryption;

            /// <summary>
            /// Shallow clone: m_LogInUser and m_LogInUserGroup still refer to the same objects as
            /// in the source.
            /// </summary>
            public ServerInfo Copy()
            {
                return (ServerInfo)this.MemberwiseClone();
            }
        }
    }
}
