// Result codes, flags and enums that the SystemService pieces use and that no file of the
// repository defines. Written from their callers: the names are the callers' own; where a value
// is tested against a unit's Status or Capability it takes the library bit of the same meaning.
using System;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>Return codes of the request/response routing (SystemService.Routing): 0 is success, every error is negative.</summary>
    public static class RCRDEF
    {
        public const int NO_ERROR = 0;
        public const int GENERAL_ERROR = -1;
        public const int NOT_EXIST_REQUESTER_IN_RESOBJ = -2;
        public const int NOT_EXIST_REQUESTER_IN_MANLIST = -3;
    }

    /// <summary>Return codes of the control handlers (SystemService.Session).</summary>
    public static class RESULT
    {
        public const int RES_SUCCESS = 0;
        public const int RES_PARSING_ERR = -1;
        public const int RES_CANT_FIND = -2;
    }

    /// <summary>Return codes of Evt_DeleteObject (SystemService.DeleteObject).</summary>
    public static class RESULT_CODE
    {
        public const int SUCCESS = 0;
        public const int NOT_FOUND = -1;
    }

    /// <summary>Return codes of the inputs (SystemService.Inputs) and of Evt_UpdateObject.</summary>
    public static class ERROR_CODE
    {
        public const int NONE = 0;
        public const int ERR_SUCCESS = 0;
        public const int SYS__INVALID_OBJECT_UUID = -1;
    }

    /// <summary>Results of Evt_AddObject (SystemService.AddObject), cast to int by the caller.</summary>
    public enum COMMON_ERROR_CODE
    {
        SUCCESS = 0,
        NO_PARENT = -1,
        DUPLICATE_UUID = -2,
    }

    public enum QUERY_ERROR_CODE
    {
        FAIL = -1,
    }

    /// <summary>Context of an object event, carried in EventObj.m_nParam (SystemService_Unit).</summary>
    public static class RSP_CONTEXT_TYPE
    {
        public const int NOTIFY = 0;
        public const int ALARM = 1;
    }

    /// <summary>Whether an AuthAgent's grant was asked for a search (AuthAgent.authority).</summary>
    public enum AUTH_SEARCH_TYPE
    {
        NOT_SEARCH = 0,
        FOR_CC_SEARCH = 1,
    }

    /// <summary>Unit status bits as MediaProvider tests them: the library's ENTITY_STATUS bits.</summary>
    public static class HT_UNIT_STATUS
    {
        public const ENTITY_STATUS ST_CONNECTED = ENTITY_STATUS.CONNECT;
        public const ENTITY_STATUS ST_VIDEO_LOSS = ENTITY_STATUS.VIDEOLOSS;
    }

    /// <summary>Stream kinds a unit can deliver, tested against its ENTITY_CAPABILITY (MediaAgent).</summary>
    public enum STREAM_CAPABILITY : ulong
    {
        STREAM_VIDEO = ENTITY_CAPABILITY.LIVE,
        STREAM_VIDEO_PULL = ENTITY_CAPABILITY.LIVE,
        STREAM_VIDEO_REDIRECT = ENTITY_CAPABILITY.LIVE,
        STREAM_AUDIO = ENTITY_CAPABILITY.LISTEN,
    }

    /// <summary>Unit capability bits other pieces name (SystemService.Session, SystemService.MappingAndControl).</summary>
    public static class ENTITY_CAP
    {
        public const ENTITY_CAPABILITY ENTITY_CAP_VIDEO = ENTITY_CAPABILITY.LIVE;
    }

    public static class DEVICE_CAP
    {
        public const ENTITY_CAPABILITY INSTANT_SEARCH_AUTH = ENTITY_CAPABILITY.PLAYBACK_AUTHORITY;
    }

    /// <summary>AlarmOutCtrl.m_nStatus: 025 io.cgi writes 1 for "on" (relay closed), 0 for "off".</summary>
    public enum ALARMOUT_CTRL
    {
        AlarmOutCloseCmd = 1,
    }

    /// <summary>Capacity kinds DataCenter.CheckSystemCapacityInfo checks (SystemService.Requests).</summary>
    public enum DATA_CENTER_CAPACITY_TYPE
    {
        PLAYBACK = 0,
    }

    /// <summary>Event-table commands (SystemService.Requests Req_EventTable/Res_EventTable), carried in m_nCommand.</summary>
    public static class CMD_TYPE
    {
        public const REQ_TYPE CMD_RENSATO_SET = REQ_TYPE.REQ_EVENTTABLE_ADD;
        public const REQ_TYPE CMD_RENSATO_DEL = REQ_TYPE.REQ_EVENTTABLE_DELETE;
        public const REQ_TYPE CMD_RES_GET = REQ_TYPE.REQ_EVENTTABLE_INFO;
    }

    /// <summary>Names of the client event words that SystemService.Inputs and SystemService.cs cast to EVENT_TYPE/SUB_EVENT_TYPE.</summary>
    public static class CStdDefine
    {
        public enum EVENT_TYPE
        {
            EVT_BOOKMARK_MANAGER = DataStructure.EVENT_TYPE.EVT_BOOKMARK_MANAGER,
            EVT_LOGIN = DataStructure.EVENT_TYPE.EVT_LOGIN,
            EVT_OCXVIEWER_MUTI = DataStructure.EVENT_TYPE.EVT_OCXVIEWER_MUTI,
            SUB_EVT_DEL = DataStructure.EVENT_TYPE.SUB_EVT_DEL,
            SUB_EVT_LOGIN_MAIN_SERVER_CHANGED = DataStructure.EVENT_TYPE.SUB_EVT_LOGIN_MAIN_SERVER_CHANGED,
        }
    }
}

namespace RENSATO.SSM.Libraries.DataStructure.Channels
{
    /// <summary>Camera capability bit for multicast streaming (MediaProvider); no converter of the repository sets it.</summary>
    public enum CAM_CAP_TYPE : ulong
    {
        MULTICAST = 0x0000000000000001,
    }
}

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>Event search request: the stream (local backup, remote backup, ...) picks who answers it (SystemService.Request).</summary>
    public class SearchEvent : BaseCommand
    {
        public STREAM_TYPE m_lStreamTtype;
    }

    /// <summary>Playback open/close of a channel group; Uuid is a channel of the group (SystemService.Requests Req_GetObject).</summary>
    public class PlayGroupCtrl : BaseCommand
    {
    }
}
