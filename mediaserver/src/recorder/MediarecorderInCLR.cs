/*
 * Defines opaque interop value types in the recorder namespace. Each has one private field and a
 * StructLayout Size that fixes its byte size, so managed code can pass, copy or point to a value
 * without reading its contents. The field type sets the alignment: most use a long for 8-byte
 * alignment, some use an int for 4-byte alignment, and two use a float. Types marked public can
 * appear in public signatures, such as the pointer parameters of public delegates in
 * mediaserver.service.device, while the rest stay internal to the assembly.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mediaserver.recorder
{
    /// <summary>
    /// The searcher and recorder handles from IAiSearcher to MediaRecorder are all 8 bytes, exactly
    /// the size of their long field, with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IAiSearcher
    {
        private long alignmentMember;
    }

    /// <summary>
    /// IArbRecorder, IRecorder and MediaRecorder are public while the searcher handles are
    /// internal, so only these three can appear in public members visible outside the assembly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    public struct IArbRecorder
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IBackupSizeSearcher
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IBestshotSearcher
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IBestshotTimeRangeSearcher
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ICalendarSearcher
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IForensicSearcher
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    public struct IRecorder
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ITimelineSearcher
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ITrackSearcher
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    public struct MediaRecorder
    {
        private long alignmentMember;
    }

    /// <summary>
    /// This type must be public because the public AiBestShotTranferEventHandler in
    /// mediaserver.service.device takes a pointer to it. C# requires a public delegate's parameter
    /// types to be at least as accessible as the delegate itself.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    public struct ai_bestshot_info_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// At 5484 bytes, which is 4 × 1371, the size is a multiple of 4 but not of 8, matching the int
    /// field's 4-byte alignment. It is the largest type declared here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 5484)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct ai_iv_rule_info_s
    {
        private int alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 160)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct ai_iva_info_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct ai_iva_transmit_info_s
    {
        private long alignmentMember;
    }



    /// <summary>
    /// ai_metadata_info_s and ai_ocr_info_s below are both 56 bytes. They are public for the same
    /// reason as ai_bestshot_info_s: public delegates in mediaserver.service.device take pointers
    /// to them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [UnsafeValueType]
    public struct ai_metadata_info_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [UnsafeValueType]
    [NativeCppClass]
    public struct ai_ocr_info_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// At 1712 bytes, ai_search_report_s is 72 bytes larger than ai_search_s at 1640. Both are far
    /// larger than their single long, so nearly all of their space is read only by native code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1712)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct ai_search_report_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1640)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct ai_search_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// audioframe_s uses an int field, so it is 4-byte aligned even though its 24 bytes are a
    /// multiple of 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    [UnsafeValueType]
    public struct audioframe_s
    {
        private int alignmentMember;
    }


    [StructLayout(LayoutKind.Sequential, Size = 328)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct bestshot_search_report_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 112)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct bestshot_search_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 80)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct bestshot_time_range_search_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 160)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct face_recognition_search_report_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 112)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct face_recognition_search_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// forensic_area_rule_s, forensic_line_rule_s and forensic_search_report_s are all 24 bytes
    /// and, unlike the larger search types around them, lack UnsafeValueType.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct forensic_area_rule_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct forensic_line_rule_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct forensic_search_report_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct media_backup_size_channel_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// media_bookmark_s is public; a pointer to it is the second parameter of the internal
    /// BookmarkChangedEventHandler in mediaserver.service.device.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 144)]
    [NativeCppClass]
    [UnsafeValueType]
    public struct media_bookmark_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 136)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct media_certificate_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 208)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct media_channel_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct media_device_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// media_drive_info_s, like media_holiday_s below, is 20 bytes with an int field. A long field
    /// would impose 8-byte alignment, which 20 does not divide.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct media_drive_info_s
    {
        private int alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 256)]
    [NativeCppClass]
    [UnsafeValueType]
    public struct media_event_handler_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// media_event_record_duration_s is public and uses an int field at 72 bytes, so it is 4-byte
    /// aligned despite a size divisible by 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [NativeCppClass]
    [UnsafeValueType]
    public struct media_event_record_duration_s
    {
        private int alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    [UnsafeValueType]
    public struct media_holiday_s
    {
        private int alignmentMember;
    }

    /// <summary>
    /// media_physicalDisk_info_s and media_recordtype_s are 12 bytes, three int slots, while
    /// media_raid_info_s and media_virtualDisk_info_s use long fields at 40 and 24 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct media_physicalDisk_info_s
    {
        private int alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal struct media_raid_info_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// At 8 bytes this is room for two 4-byte floats, with 4-byte alignment taken from its float
    /// field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct media_record_pointf_s
    {
        private float alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 80)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct media_recordtime_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct media_recordtimes_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct media_recordtype_s
    {
        private int alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct media_virtualDisk_info_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [NativeCppClass]
    internal struct metadata_bestshot_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// The metadata_object types range from 152 bytes for the shape type to 392 for the human type.
    /// Each carries UnsafeValueType and a long field for 8-byte alignment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 344)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct metadata_object_face_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 392)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct metadata_object_human_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 256)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct metadata_object_licenseplate_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 152)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct metadata_object_shape_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 176)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct metadata_object_unknown_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 272)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct metadata_object_vehicle_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 368)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct metadata_object_fensafenroadai_vehicle_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// metadata_transformation_s is 16 bytes with a float field, room for four floats at 4-byte
    /// alignment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct metadata_transformation_s
    {
        private float alignmentMember;
    }

    /// <summary>
    /// playback_audio_info_s uses an int field at 16 bytes. The other playback types use longs and
    /// range from 32 bytes for the metadata info to 72 for the media header.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct playback_audio_info_s
    {
        private int alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct playback_bestshot_info_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// playback_media_header_s is public because the public Dele_OnPlaybackMedia in
    /// mediaserver.service.device takes a pointer to it as its first parameter.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [NativeCppClass]
    [UnsafeValueType]
    public struct playback_media_header_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct playback_metadata_info_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct playback_video_info_s
    {
        private long alignmentMember;
    }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct vametaframe_s
    {
        private long alignmentMember;
    }

    /// <summary>
    /// videoframe_s is public at 48 bytes, while vametaframe_s above is internal at 40, so only
    /// videoframe_s can be named in public signatures.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [NativeCppClass]
    [UnsafeValueType]
    public struct videoframe_s
    {
        private long alignmentMember;
    }
}
