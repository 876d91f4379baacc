/*
 * Configuration records held as public fields: federation events, sites and site requests with
 * their sync job details, a GIS server, an LDAP server, e-mail notification settings with
 * receivers, and a backup schedule. Each record derives from BaseConfig. The two-Guid constructors
 * pass the matching CONFIGURATION_TYPE to the base. Most parameterless constructors call base()
 * without a type; GISServerInfo and BackupSchedule instead assign the type in their own bodies.
 */
using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Control;
using System.Drawing;
using System.Windows.Forms;

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    public class FederationEventInfo : BaseConfig
    {
        public long fedevent_code = 0;
        public long fedevent_source = 0;
        public string fedevent_description;
        public string fedevent_systemuuid;
        public int fedevent_status = 0; // not read yet. 
        public LOG_TYPE fedevent_type;

        public FederationEventInfo()
            : base()
        {

        }
        public FederationEventInfo(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.FEDERATION_EVENT)
        { }
    }
    [Serializable]
    public class FederationSiteInfo : BaseConfig
    {
        public string m_strServerIP = "";
        public string m_strPassword = "";
        public uint m_nPortNum;
        public string m_strUsername = "";
        public Guid m_MgmtUuid = new Guid();
        /// <summary>
        /// New sites start as Defederated until the status is changed.
        /// </summary>
        public FederationStatus m_fedStatus = FederationStatus.Defederated;
        public Guid m_strReqID;
        public string m_strmqInfo="";
        public int m_nErrorCode;
        /// <summary>
        /// Each new site gets its own sync job object, so two sites built here never share one.
        /// </summary>
        public SyncConfigurationDetails syncObj = new SyncConfigurationDetails();
        public string m_strToken = "";
        public string domainVersion = "";
        public FederationSiteInfo()
            : base()
        {

        }
        public FederationSiteInfo(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.FEDERATION_SITE)
        { }
    }
    [Serializable]
    public class FederationSiteRequestInfo : BaseConfig
    {
        public Guid m_id;
        public string m_ip;
        public string m_requestorid;// uuid of requested system
        public string m_createdtime="";
        public string m_updatedtime = "";
        public FederationStatus m_fedStatus = FederationStatus.Defederated;
        /// <summary>
        /// The colour is stored as a name string rather than a Color value, defaulting to the name
        /// of Color.Black.
        /// </summary>
        public string m_statusColor = Color.Black.Name;
        public string m_note="";
        public FederationSiteRequestInfo()
            : base()
        {

        }
        public FederationSiteRequestInfo(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.FEDERATION_REQUEST)
        { }
    }
    [Serializable]
    public class SyncConfigurationDetails
    {
        public string jobName;
        public int jobID;
        public Guid siteGUID;
        public long timeInterval = 0;
        public string lastSync;
        public int status;
        public bool isEnabled = true;
        public bool lastSyncStatus = true;
    }
    public class GISServerInfo : BaseConfig
    {
        /// <summary>
        /// Values are explicit uints, and NONE is 0, so a GISServerInfo built with the
        /// parameterless constructor has type NONE.
        /// </summary>
        public enum GIS_TYPE : uint
        {
            NONE = 0,
            EGIS = 1,
            GOOGLE = 2
        }
        public GIS_TYPE m_nGISType;
        public string m_strServerIP = "127.0.0.1";
        public uint m_nPortNum;
        public string m_strID = "";
        public string m_strPassword = "";
        public string m_strLicense = "";

        public GISServerInfo()
            : base()
        {
            // base() receives no type here, so it is assigned afterwards; without this line the
            // record would keep whatever type BaseConfig gives by default.
            ConfigType = CONFIGURATION_TYPE.GIS_SERVER;
        }
        public GISServerInfo(Guid uuid, Guid parent_uuid, GIS_TYPE nType)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.GIS_SERVER)
        {
            this.m_nGISType = nType;
        }
    }
    public class LDAPServerInfo : BaseConfig
    {

        public string m_strLDAPurl = ""; 
        public uint m_nPort;
        public string m_strID = ""; //Domain User name
        public string m_strPassword = "";
        public bool bAutsync; 
        public uint nSyncHour;
        public uint nSyncMin;
        public string m_strLastUpdateInformation;
        /// <summary>
        /// Created per instance and empty by default.
        /// </summary>
        public List<string> ltUserAttribute = new List<string>();
        public string m_strSyncStatus; 
        public string m_strRequestSyncTime; 

        public LDAPServerInfo()
            : base()
        {

        }
        public LDAPServerInfo(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.LDAP_SERVER)
        { }
    }
    [Serializable]
    public class Email : BaseConfig
    {
        public string m_strSubject = "";
        public string m_strSenderName = "";
        public string m_strSenderAddr = "";
        public string m_strSenderServer = "";
        public string m_strSenderID = "";
        public string m_strSenderPwd = "";
        public Boolean m_bUseSSL = false;
        /// <summary>
        /// Defaults are SMTP port 25, no SSL, authentication flag 0 and send interval 1.
        /// </summary>
        public int m_nSMTPPort = 25;
        public int m_nUseAuthentication = 0;
        public int m_nSendInterval = 1;
        /// <summary>
        /// 수신자
        /// </summary>
        [Serializable]
        public class Receiver
        {
            /// <summary>
            /// Stays Guid.Empty unless a user is assigned; m_strAddress holds the address text
            /// itself.
            /// </summary>
            public Guid m_nUserGuID = Guid.Empty;
            public Boolean m_bCC = false;
            public string m_strAddress = "";
        }
        public List<Receiver> m_lstReceiver = new List<Receiver>();

        public Email() : base()
        { }

        public Email(Guid uuid, Guid parent_uuid)
            : base(uuid, parent_uuid, CONFIGURATION_TYPE.EMAIL)
        { }
    }
    [Serializable]
    public class BackupSchedule : BaseConfig
    {
        public SCHEDULE_CYCLE_TYPE m_nCycleType;
        public DateTime m_tStart;
        public DateTime m_tEnd;
        /// <summary>
        /// Seven entries, each starting at 0x7fffffff (bits 0 to 30 set); code reading this array
        /// expects seven elements.
        /// </summary>
        public uint[] m_tSchedule_ = { 0x7fffffff, 0x7fffffff, 0x7fffffff, 0x7fffffff, 0x7fffffff, 0x7fffffff, 0x7fffffff };
        public RECORD_TYPE m_nRecordType = RECORD_TYPE.RECORD_TYPE_ALL;
        public string m_strPath = "";
        public List<Guid> m_lstCamUuid = new List<Guid>();
        public BackupSchedule()
        {
            // This constructor implicitly calls the parameterless base constructor, so the type is
            // written to the base field directly.
            m_nConfigType = CONFIGURATION_TYPE.BACKUP_SCHEDULE;
        }

    }
}
