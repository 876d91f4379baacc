using System.Collections.Generic;

// Message shapes of the System Manager's broker messages (MessageQueueManager) and the rows
// DataService's notify functions take.
namespace Services.DataService
{
    /// <summary>Envelope of a broker message: its type name and its body.</summary>
    public class MQMessage
    {
        public string mesgType;
        public object message;
    }

    /// <summary>One DB change of the System Manager (from DBUpdateMsg), handed to DataService.NotifySMDBUpdate.</summary>
    public class ALREDOR_CMS_DB_UPDATE
    {
        public int operation;
        public string uid;
        public string parent_uid;
        public string request_uid;
        public int uid_type;
        public List<string> units;
        public List<int> types;
        public string name;
    }

    /// <summary>Kind of object of a DB change (ALREDOR_CMS_DB_UPDATE.uid_type); the numbers of the library's UNIT_TYPE.</summary>
    public enum CMS_DB_UPDATE_OBJECT_TYPE
    {
        DOMAIN = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.MGMT_SERVER,
        SITE = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.SITE,
        USER_GROUP = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.USER_GROUP,
        USER = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.USER,
        MEDIA_GATEWAY = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.MEDIA_GATEWAY,
        CAMERA = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.CAMERA,
        EPOS = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.EPOS,
        RECORD_SCHEDULE = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.RECORD_SCHEDULE,
        TRANSACTION_SERVER = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.TRANSACTION_SERVER,
        RECORDER = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.RECORDER,
        RELAY = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.RELAY,
        SENSOR = (int)RENSATO.SSM.Libraries.DataStructure.UNIT_TYPE.SENSOR,
        CAMERA_PRIVACY_MASK = 0x00010000,
    }

    /// <summary>Kind of uid in a DB change; FS devices are never skipped as this client's own change.</summary>
    public enum UID_TYPE
    {
        UID_FS_DEVICE = 0x00010001,
    }

    public class MsgForcedDisconnect
    {
        public string uid;
        public string name;
    }

    public class MsgCMSCameraControlChangedNotification
    {
    }

    /// <summary>Device assignment change of a child federation site.</summary>
    public class DBUpdateNotiDeviceAssignment
    {
        public int Type;
        public int CRUDOperation;
        public string FromWhere;
        public UIDParentList ParentList;
        public string[] SiteUIDList;

        public class UIDParentList
        {
            public UIDList External;
            public UIDList Original;
        }

        public class UIDList
        {
            public string[] UID;
        }
    }

    /// <summary>Status report sent with the session heartbeat (PUT /V1/Session).</summary>
    public class MonitoringData
    {
        public Dictionary<string, string> data = new Dictionary<string, string>();
        public string monitorType;
    }
}

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>New order of a site's devices (broker message "OrderingMsg").</summary>
    public class ordering
    {
        public string site_id;
        public string component_id;
        public int ordering_num;
    }

    /// <summary>Channels assigned to or removed from user groups (broker message "DBUpdateChannelAssign").</summary>
    public class UserGroupAssignMessage
    {
        public int crudOperation;
        public List<AssignMessage> assignMessageList = new List<AssignMessage>();

        public class AssignMessage
        {
            public string channelGuid;
            public string parentGuid;
            public string siteGuid;
            public string userGroupGuid;
        }
    }
}

namespace Services.DataService
{
    /// <summary>Kind of a layout (Layout.m_nLayoutType); the converters keep only standard layouts.</summary>
    public enum LayoutType
    {
        STANDARD = 0,
    }

    /// <summary>Lengths of the server's object ids: a device OID is two kind characters and the twelve hex digits of its MAC.</summary>
    public enum eOIDCount
    {
        DEVICE_OID = 14,
    }
}
