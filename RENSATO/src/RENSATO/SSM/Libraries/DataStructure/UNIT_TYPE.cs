/*
 * Unit type codes in separate numeric ranges: 0 to 18, the single values 32 and 48, 256 to 277,
 * 4096 and 4097, 512 to 527, and 8192 to 8197. The values are plain codes, not flags, so a code is
 * compared whole.
 */
using RENSATO.SSM.Libraries.SMExtension;

namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum UNIT_TYPE
    {
        NONE = 0,
        MGMT_SERVER = 1,

        SITE = 2,
        USER_GROUP = 3,
        USER = 4,
        MEDIA_GATEWAY = 5,
        DEVICE_GROUP = 6,
        DEVICE = 7,
        CAMERA = 8,
        VIDEO = 9,
        ALARM_IN = 10,
        ALARM_OUT = 11,
        LAYOUT = 12,
        EMAIL = 13,
        EVENT_ACTION = 14,
        AUX = 15,
        SCHEDULE = 16,
        MEDIA_SERVER = 17,
        EPOS = 18,

        TALKACTION_FILE = 32,

        VA_SERVER = 48,

        VAM = 256,
        VIDEO_WALL = 257,
        VMD = 258,
        ACS = 259,
        DOOR = 260,
        OCC = 261,
        ONC = 262,
        ONC_PORT = 263,
        UPS = 264,
        SWITCH = 265,
        SIRENLIGHT = 266,
        RFID = 267,
        ACTION = 268,
        FAVORITE = 269,
        RECORD_SCHEDULE = 270,    
        GIS_SERVER = 271,
        TRANSACTION_SERVER = 272,    
        ACTIVE_ACTIVE_FAILOVER = 273,    
        INTRUSION_DETECTION_SYSTEM = 274,
        LDAP_SERVER = 275,      // 2017-09-14 ADDED.
        INTERCOM = 276,
        ANPR_EVENT = 277,

        /// <summary>
        /// 0x000_1000 is 0x1000 (4096). This range is declared before the 0x200 block but is
        /// numerically above it, so declaration order does not match value order.
        /// </summary>
        SYSTEM = 0x000_1000,
        BACKUP_SCHEDULE = 0x0000_1001,

        /// <summary>
        /// 0x200 is 512, above ANPR_EVENT (277) and below SYSTEM (4096); the block runs by one to
        /// SERVICE_INFO at 0x20F (527).
        /// </summary>
        SVM_DECODER = 0x200,
        SVM_DECODER_MONITOR = 0x201,
        DEVICE_WALL = 0x202,
        WALL_LAYOUT = 0x203,
        WALL_LAYOUT_SEQ = 0x204,
        WALL_SPOT = 0x205,
        MONITOR_SEQ = 0x206,
        TILE_SPOT = 0x207,
        MONITOR_SPOT = 0x208,
        GIS_LAYER = 0x0209,        
        GIS_OBJECT = 0x020A,        
        VMG = 0x020B,
        UNIT_LIST = 0x020C,
        SVMSERVER = 0x020D,
        SVM_ZERO_CONFIG = 0x020E,
        SERVICE_INFO = 0x020F,

        INTERESTING_EVENT = 0x2000,  // 2015-07-30-추가
        FEDERATION_SITE = 0x2001,  // 2015-09-18
        FEDERATION_REQUEST = 0x2002,  
        FEDERATION_EVENT = 0x2003,  
        ARCHIVING_SCHEDULE = 0x2004,
        ARCHIVING_TASK = 0x2005,
    }
}
