// Names 010's files use that no built file holds (the first commit kept SESSION_STAT in RtpSession.cs,
// a copy of RtpMediaSession that stays out of the build; MediaSession also tests STAT_NONE).
namespace DllCsServerMan
{
    internal enum SESSION_STAT
    {
        STAT_NONE,
        STAT_INIT,
        STAT_CONNECTING,
        STAT_CONNECTED,
        STAT_DISCONNECTING,
        STAT_DISCONNECTED,
    }
}

// Namespaces ControlSession names in usings; nothing of them is used.
namespace RENSATO.SSM.Libraries.Util { }
namespace RENSATO.SSM.Libraries.DataStructure.RecordManager { }
namespace RENSATO.SSM.Libraries.DataStructure.Kernel { }
namespace RENSATO.SSM.Libraries.DataStructure.Statistics { }
