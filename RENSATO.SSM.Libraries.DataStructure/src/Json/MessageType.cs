using System;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;
#if NonRealTimeProtocol
using Newtonsoft.Json;
#endif

namespace RENSATO.SSM.Libraries.DataStructure.Json
{
    /// <summary>
    /// Bit flags: a member's [MessageDistributor] names the messages it travels in (callers OR
    /// them), and a serializer given one value (JsonContractResolver) keeps the members sharing
    /// a bit with it. The selectors after the flags carry their own bit plus every flag, so they
    /// send all distributed members and stay distinct from each other.
    /// </summary>
    public enum MessageType : long
    {
        None            = 0xFFFF,
        Attribute       = 0x0001,
        Status          = 0x0002,
        Configuration   = 0x0004,
        Command         = 0x0008,
        Registration    = 1L << 4,
        Update          = 1L << 5,
        Database        = 1L << 6,
        Network         = 1L << 7,
        Port            = 1L << 8,
        License         = 1L << 9,
        Role            = 1L << 10,
        TransactionServer = 1L << 11,
        Video           = 1L << 12,
        HWAPI_MSG_GET_CODECINFO_REQ = 1L << 13,
        NvrSetting      = 1L << 14,
        CLIENT          = 1L << 15,
        SERVER          = 1L << 16,
        FileTransfer    = 1L << 17,
        AUDIO           = 1L << 18,
        Security        = 1L << 19,
        CommandData     = 1L << 20,
        DeviceStatus    = 1L << 21,
        ConnectionInfo  = 1L << 22,
        mt_Camera       = 1L << 23,
        Media           = 1L << 24,
        DeviceAttribute = 1L << 25,
        /// <summary>Members carrying this flag go out whatever the selector.</summary>
        AlwaysSend      = 1L << 26,
        Result          = 1L << 27,
        LIST_UINT32     = 1L << 28,
        DICT_B          = 1L << 29,
        Event           = 1L << 30,
        MM2             = 1L << 31,
        InitiateCameraSearch = 1L << 32,
        InstantTranscodingCreateSession = 1L << 33,
        STATUS          = Status,

        // Selectors: own bit + all flags above (1L << 34) - 1.
        Response        = (1L << 34) | ((1L << 34) - 1),
        Detail          = (1L << 35) | ((1L << 34) - 1),
        Summary         = (1L << 36) | ((1L << 34) - 1),
        AwbServer       = (1L << 37) | ((1L << 34) - 1),
        Alarm           = (1L << 38) | ((1L << 34) - 1),
        CONVENTIONAL    = (1L << 39) | ((1L << 34) - 1),
        UNHANDLED       = (1L << 40) | ((1L << 34) - 1),
        HW_EVENT        = (1L << 41) | ((1L << 34) - 1),
        HW_CONFIG       = (1L << 42) | ((1L << 34) - 1),
        HW_WEBLOG       = (1L << 43) | ((1L << 34) - 1),
        WITH_ALL_TYPE   = (1L << 44) | ((1L << 34) - 1),
        MSGTYPE_STREAM  = (1L << 45) | ((1L << 34) - 1),
        MSGTYPE_GET     = (1L << 46) | ((1L << 34) - 1),
        MSGTYPE_ADD     = (1L << 47) | ((1L << 34) - 1),
        MSGTYPE_ONLY_DATA = (1L << 48) | ((1L << 34) - 1),
        MEDIA           = (1L << 49) | ((1L << 34) - 1),
        REQUEST         = (1L << 50) | ((1L << 34) - 1),
    }
}
