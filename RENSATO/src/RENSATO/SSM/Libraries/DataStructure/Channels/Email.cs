/*
 * Holds outgoing mail settings as a serializable configuration record: an SSL flag, an
 * authentication setting, a subject, sender name, address, server, ID and password, the SMTP port,
 * a send interval and a list of receivers. The two-argument constructor passes both ids and the
 * EMAIL type to the base; the parameterless one sets no type of its own.
 */
namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    #region << Using >>

    using System;
    using System.Collections.Generic;

    #endregion

    [Serializable]
    public class Email : BaseConfig
    {
        #region Constructor & Destructor

        public Email()
        {
        }

        public Email(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.EMAIL)
        {
        }

        #endregion

        #region Var

        public bool m_bUseSSL = false;
        public int m_nUseAuthentication = 0;
        public string m_strSubject = "";
        public string m_strSenderName = "";
        public string m_strSenderAddr = "";
        public string m_strSenderServer = "";
        public string m_strSenderID = "";
        public string m_strSenderPwd = "";
        /// <summary>
        /// Defaults to 25, the standard SMTP port.
        /// </summary>
        public int m_nSMTPPort = 25;
        public int m_nSendInterval = 1;

        public List<Receiver> m_lstReceiver = new List<Receiver>();

        #endregion

        #region << Struct&Class >>

        [Serializable]
        public class Receiver
        {
            public bool m_bCC = false;
            public Guid m_nUserGuID = Guid.Empty;
            public string m_strAddress = "";

            public Receiver()
            {
            }
        }

        #endregion
    }
}
