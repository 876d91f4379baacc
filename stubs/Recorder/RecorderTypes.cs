// Stand-in for the native media recorder engine (not served): the recorder types that the media
// server names and no file of it holds. Enums hold only the members the callers or this stand-in
// name; structs the callers only point at are opaque blocks like the recorder's other types.
using System.Runtime.InteropServices;

namespace mediaserver.recorder
{
    /// <summary>Status given to a per-camera recorder's record status sink.</summary>
    public enum medis_record_status_e
    {
        MEDIS_RECORD_STOPPED = 0,
        MEDIS_RECORD_RECORDING = 1,
    }

    // Parameter types of recorder sinks the stand-in never calls; no member is named by the callers.
    public enum medis_arb_status_e { }
    public enum ai_iva_status_e { }
    public enum AI_IVA_OCCUR_STATUS { }
    public enum media_config_type_e { }
    public enum hw_type_e { }

    public enum media_iv_record_type_e
    {
        IV_RECORD_INACTIVE_ALARM,
        IV_RECORD_IN_ALARM,
        IV_RECORD_OUT_ALARM,
        IV_RECORD_SCENECHANGE_ALARM,
        IV_RECORD_TAMPERING_ALARM,
        IV_RECORD_DEFOCUS_ALARM,
        IV_RECORD_LOITERING_DETECTION_ALARM,
        IV_RECORD_ENTERING_DETECTION_ALARM,
    }

    public enum media_aa_record_type_e
    {
        AA_RECORDE_GUNSHOT_DETECTION,
        AA_RECORD_GLASS_BREAK_DETECTION,
        AA_RECORD_CRYING_DETECTION,
        AA_RECORD_SIREN_DETECTION,
    }

    public enum media_object_record_type_e
    {
        OBJECT_RECORD_FACE_DETECTION,
        OBJECT_RECORD_PERSON_DETECTION,
        OBJECT_RECORD_VEHICLE_DETECTION,
        OBJECT_RECORD_ANIMAL_DETECTION,
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct request_bookmark_type_s { private long alignmentMember; }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct media_drive_s { private long alignmentMember; }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct SearchCallback { private long alignmentMember; }
}

/// <summary>The recorder's node type its sinks point at (channelId); the stand-in passes the camera
/// uuid there as a NUL-terminated ANSI string.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct BdNode { private long alignmentMember; }

namespace ConvertLib
{
    /// <summary>Converter between media server and recorder values; RecorderService only constructs it.</summary>
    public class MediaServerConverter
    {
    }
}
