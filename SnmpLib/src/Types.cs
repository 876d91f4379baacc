/*
 * Defines the shared enums: SNMP value type tags, request result codes, monitored item kinds,
 * dashboard unit and video states, RAID states, device kinds and failure flags.
 */
using System;

namespace SnmpLib
{
    public enum SNMP_DATATYPE
    {
        /// <summary>
        /// Values are the BER type tags used by SNMP, so an encoded tag byte casts straight to a
        /// member.
        /// </summary>
        INTEGER = 0x02,         // Int32<br>
        OCTET_STRING = 0x04,    // string or byte[]
        OBJECT_IDENTIFIER = 0x06,
        COUNTER = 0x41,         // UInt32
        UNSIGNED = 0x42,        // UInt32
        TIME_TICKS = 0x43,      // UInt32
    }

    /// <summary>
    /// ERR_NOT_CONNECT, ERR_FAILED and ERR_NOT_READY share values with the first three
    /// FAILURE_DETAIL flags, so a cast between the two enums keeps their meaning.
    /// </summary>
    public enum SNMP_RES_CODE{
        ERR_NONE = 0x00,
        ERR_NOT_CONNECT = 0x01,
        ERR_FAILED = 0x02,
        ERR_NOT_READY = 0x04,
    }

    public enum MONITOR_TYPE
    {
        NONE = 0x00,
        SERVER = 0x01,
        COMPONENT = 0x02,
        CHANNEL = 0x03,
    }

    public enum DASHBOARD_UNIT_STATUS: int
    {
        NONE = 0x00,                // snmp:SYSTEM--ShutterStatus, game connect:(img_item)Type,  
        /// <summary>
        /// NONE and DISCONNECT are both zero and compare equal; each nonzero member is a distinct
        /// bit.
        /// </summary>
        DISCONNECT = 0x00,
        CONNECT = 0x01,
        RECORD = 0x10,
        VIDEOLOSS = 0x100,
    }

    // (img_item)Type
    public enum DASHBOARD_VIDEO_STATUS : int
    {
        UNKNOWN = 0x00,
        ON = 0x01,
        VLOSS = 0x02,
        DISABLE = 0x03,
        NOT_SUPPORTED = 0x04,
        NOT_REGISTERED = 0x05,
    }

    // RAID STATUS
    public enum RAID_SRTATUS : int
    {
        /// <summary>
        /// No member is zero, so default(RAID_SRTATUS) names no state.
        /// </summary>
        OK = 0x01,
        SYNCHRONIZING = 0x02,
        REBUILDING = 0x03,
        INCOMPLETE = 0x04,
        DEGRADED = 0x05,
        OFFLINE = 0x06,
        TRANPORT_READY = 0x07,
    }

    public enum SNMP_DEVICE_TYPE : int
    {
        NONE = 0x00,    // stub device
        SWNVR = 0x01,   // Software NVR
        IPCAM = 0x02,   // Network Camera
        NVR = 0x03,     // Network Video Recorder
    }

    public enum FAILURE_DETAIL: int
    {
        ERR_NONE = 0x00,                // fine
        ERR_DISCONNECT  = 0x01,         // disconnect -> can not connect snmp service
        ERR_SNMP_FAIL    = 0x02,        // request snmp -> failed
        ERR_SNMP_NOT_READY =    0x04,   // snmp request result ->  NOT READY
        ERR_DISK_FAIL = 0x08,           // server internal 

        /// <summary>
        /// Each flag is a single bit; RAID state n from 2 to 7 lines up with 0x10 shifted left by n
        /// minus 2, e.g. DEGRADED 5 gives 0x80.
        /// </summary>
        ERR_RAID_SYNCHRONIZING      = 0x10,
        ERR_RAID_REBUILDING         = 0x20,
        ERR_RAID_INCOMPLETE         = 0x40,
        ERR_RAID_DEGRADED           = 0x80,
        ERR_RAID_OFFLINE            = 0x100,
        ERR_RAID_TRANPORT_READY     = 0x200,
    }
}
