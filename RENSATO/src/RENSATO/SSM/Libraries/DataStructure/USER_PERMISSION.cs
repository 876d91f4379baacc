namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// USER PERMISSION TYPE 정의
    /// </summary>
    public enum USER_PERMISSION : ulong
    {
        /// <summary>
        /// Rights combine with OR, e.g. LIVE_VIEWER | PLAYBACK_VIEWER = 0x5.
        /// </summary>
        NONE = 0x00,

        LIVE_VIEWER = 0x00000001,           //0x0000 0001
        EVENT_VIEWER = 0x00000002,          //0x0000 0002
        PLAYBACK_VIEWER = 0x00000004,       //0x0000 0004
        PLUGIN_VIEWER = 0x00000008,         //0x0000 0008
        CONFIGURATION = 0x00000010,         //0x0000 0010
        MOBILE_VIEWER = 0x00000100,         //0x0000 0100
        WEB_VIEWER = 0x00000200,            //0x0000 0200

        SEARCH_ADVANCED = 0x00010000,       //0x0001 0000
        TALK_BROADCAST = 0x00020000,        //0x0002 0000
        SCHEDULE_BACKUP = 0x00040000,       //0x0004 0000

        CAPTURE = 0x00100000,                //0x0010 0000
        PRINT = 0x00200000,                  //0x0020 0000
        EXPORT = 0x00400000,                //0x0040 0000

        SYSTEM_CONFIG = 0x01000000,         //0x0100 0000
        /// <summary>
        /// Shares the value 0x01000000 with SYSTEM_CONFIG, so granting or testing either one
        /// affects both.
        /// </summary>
        COMPONENT_CONFIG = 0x01000000,      //0x0100 0000, USER_MANAGER_TREE->SM_CONFIG->여기 하위 하는짓 전부임.
        LAYOUT_CONFIG = 0x02000000,         //0x0200 0000
        PTZ_CONFIG = 0x04000000             //0x0400 0000

    }

}
