using System;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure.Channels;
#if NonRealTimeProtocol
using Newtonsoft.Json;
#endif

namespace RENSATO.SSM.Libraries.DataStructure.Json
{
    public enum MessageType
    {
        None            = 0xFFFF,
        Attribute       = 0x0001,
        Status          = 0x0002,
        Configuration   = 0x0004,
        Command         = 0x0008,
    }
}
