/*
 * Integer codes for a hardware controller: which model, which input mode and which target it
 * drives, plus its command and subcommand codes. Every enum here reserves 0 as NONE. The commands
 * form one sequence from 0x01 to 0x2F, grouped under model headings, so each value is unique
 * across all models rather than per model.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum CONTROLLER_MODEL
    {
        NONE = 0x00000000,

        SPC_2000 = 0x00000001,
        T8310 = 0x00000002,
        SPC_7000 = 0x00000003,
    }

    public enum CONTROLLER_MODE
    {
        NONE = 0x00000000,

        PTZ = 0x00000001,
        CONTROL = 0x00000002,
        MOUSE = 0x00000003,
    }

    public enum CONTROLLER_TARGET_MODE
    {
        NONE = 0x00000000,

        CONSOLE = 0x00000001,
        VM = 0x00000002,
    }

    /// <summary>
    /// A new command needs the next free value, 0x30, because every value from 0x01 to 0x2F is
    /// already taken and the model headings do not start fresh ranges.
    /// </summary>
    public enum CONTROLLER_COMMAND
    {
        /************************************
        * common
        ************************************/
        NONE = 0x00000000,

        /************************************
        * SPC-2000
        ************************************/
        // ctrl
        CONTROLLER_CHANGE_ENABLE = 0x00000001,
        CONTROLLER_RECONNECT = 0x00000002,
        CONTROLLER_CHANGE_MODE = 0x00000003,

        GET_CONNECT_STATUS = 0x00000004,
        SET_CONNECT_STATUS = 0x00000005,

        // ctrl 
        CONTROL_SELECT_TILE = 0x00000006,
        CONTROL_SELECT_SCREEN = 0x00000007,
        CONTROL_SELECT_LAYOUT = 0x00000008,
        CONTROL_SELECT_PATTERN = 0x00000009,
        CONTROL_MEDIA_OPEN = 0x0000000A,
        CONTROL_FULL_SCREEN = 0x0000000B,
        CONTROL_RESET_EVENT = 0x0000000C,
        CONTROL_SELECT_PRE_TAB = 0x0000000D,
        CONTROL_SELECT_NEXT_TAB = 0x0000000E,

        // mouse
        CONTROL_MOUSE_CURSOR = 0x0000000F,
        CONTROL_MOUSE_LBUTTON = 0x00000010,
        CONTROL_MOUSE_RBUTTON = 0x00000011,

        // ptz
        PTZ_MOVE_SYNC = 0x00000012,
        PTZ_MOVE_PRESET = 0x00000013,
        PTZ_MOVE_AXIS = 0x00000014,
        PTZ_MOVE_3AXIS = 0x00000015,
        PTZ_MOVE_ZOOM = 0x00000016,
        PTZ_MOVE_FOCUS_NEAR = 0x00000017,
        PTZ_MOVE_FOCUS_FAR = 0x00000018,
        PTZ_STOP = 0x00000019,

        CONTROL_ADD_BOOKMARK = 0x0000001A,
        CONTROL_CHANGE_LIVE_PLAYBACK = 0x0000001B,
        CONTROL_SAVE_CAPTURE = 0x0000001C,
        CONTROL_PLAY_PAUSE = 0x0000001D,
        CONTROL_DAY_BEFORE = 0x0000001E,
        CONTROL_DAY_AFTER = 0x0000001F,
        CONTROL_SHUTTLE = 0x00000020,
        CONTROL_JOG = 0x00000021,
        CONTROL_SEEK_TIME = 0x00000022,

        /************************************
        * T8310
        ************************************/
        SET_3AXIS = 0x00000023,
        RELEASE_3AXIS = 0x00000024,

        /************************************
        * SPC-7000
        ************************************/
        // ptz
        PTZ_MOVE_SCAN = 0x00000025,
        PTZ_MOVE_PATTERN = 0x00000026,
        PTZ_MOVE_IRIS_OPEN = 0x00000027,
        PTZ_MOVE_IRIS_CLOSE = 0x00000028,

        // super tanker
        CONTROL_LOCAL_RECORDING = 0x00000029,
        CONTROL_FAVOIRTE = 0x0000002A,

        CONTROLLER_CHANGE_TARGETMODE = 0x0000002B,

        /// <summary>
        /// Wide, tele and stop zoom have their own codes, 0x2C to 0x2E, separate from PTZ_MOVE_ZOOM
        /// at 0x16, so both forms exist as distinct values.
        /// </summary>
        PTZ_ZOOM_WIDE = 0x0000002C,
        PTZ_ZOOM_TELE = 0x0000002D,
        PTZ_ZOOM_STOP = 0x0000002E,

        CONTROL_PLAYBACK_STOP = 0x0000002F,
    }

    /// <summary>
    /// UP, DOWN, LEFT and RIGHT take 1 to 4 and the SUB_TILE names take 5 to 8, so no two names
    /// share a value.
    /// </summary>
    public enum CONTROLLER_SUBCOMMAND
    {
        NONE = 0x00000000,

        UP = 0x00000001,
        DOWN = 0x00000002,
        LEFT = 0x00000003,
        RIGHT = 0x00000004,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        SUB_TILE_DOWN = 5,
        SUB_TILE_LEFT = 6,
        SUB_TILE_RIGHT = 7,
        SUB_TILE_UP = 8,
    }
}
