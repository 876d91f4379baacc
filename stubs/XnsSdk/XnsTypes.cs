// Stand-in for the XNS camera SDK (not served): the native structs of its command, callback and
// media surface, as the media server's device sessions use them (XNS.xns_request_tag and the
// header types of Dele_OnResponse/OnEvent/OnVideo/OnAudio/OnMetadata/OnMetaImage), and XNSCMD.
// Pointers in a callback's struct are valid only during the callback.
using System;
using System.Runtime.InteropServices;
using XnseSdk.DataStructure;

namespace XNS
{
    /// <summary>Commands of DLLImport.xns_Execute; the payload each takes is named beside it.</summary>
    public enum XNSCMD : uint
    {
        XNSC_CONNECT = 1,           // xns_connect_tag
        XNSC_DISCONNECT,            // none
        XNSC_GET_VIDEO_PROFILES,    // none; reply xns_video_profile_list_tag
        XNSC_OPEN_MEDIA,            // xns_media_tag (end_utc 0: live); reply xns_media_tag with media_id
        XNSC_CLOSE_MEDIA,           // xns_media_tag (media_id)
        XNSC_CONTROL_MEDIA,         // xns_media_tag (media_id, paused)
        XNSC_PTZ_MOVE,              // xns_ptz_tag (speeds; all 0 stops); reply xns_ptz_tag with position
        XNSC_GET_PRESET_LIST,       // xns_preset_tag (channel); reply xns_preset_list_tag
        XNSC_SET_PRESET,            // xns_preset_tag (channel, number, name): stores the current position
        XNSC_GOTO_PRESET,           // xns_preset_tag (channel, number); reply xns_ptz_tag with position
        XNSC_SEARCH_TIMELINE,       // xns_search_tag (channel, start_utc, end_utc); reply xns_search_result_tag (ranges)
        XNSC_SEARCH_OVERLAP_TRACK,  // xns_search_tag (channel, start_utc, end_utc); reply xns_search_result_tag (one range per track)
        XNSC_DELETE_VIDEOS,         // named by the media server's command hook; not sent, the stand-in answers XNSE_NOT_SUPPORTED
    }

    /// <summary>Kinds of xns_event_tag.event_type.</summary>
    public enum XNSEVT : uint
    {
        XNSEVT_CONNECTED = 1,
        XNSEVT_DISCONNECTED,
        XNSEVT_MEDIA_END,           // a playback reached its end_utc or the end of the recordings
    }

    /// <summary>32 bytes (the media server frees a copy as 32 bytes). Handed to the response sink.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_request_tag
    {
        public uint cnx_id;
        public uint command;        // XNSCMD
        public uint sequence;       // *pnSeq given to xns_Execute
        public XNSE_ERROR error;
        public void* data;          // reply payload of the command, or null
        public uint data_size;
        public uint reserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct xns_event_tag
    {
        public uint cnx_id;
        public uint event_type;     // XNSEVT
        public uint channel;
        public uint media_id;
        public ulong utc_sec;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_video_header2_tag
    {
        public uint media_id;
        public uint channel;
        public XNSE_VIDEO_CODEC_TYPE codec;
        public uint key_frame;      // 1: SPS+PPS+IDR, 0: P slice
        public uint sequence;       // +1 per frame of the media
        public uint width;
        public uint height;
        public uint frame_rate;
        public ulong utc_sec;
        public uint utc_msec;
        public uint data_size;
        public byte* data;          // H.264 Annex B
    }

    /// <summary>The stand-in cameras send no audio; the type is the audio sink's parameter.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_audio_header2_tag
    {
        public uint media_id;
        public uint channel;
        public uint codec;
        public uint sequence;
        public ulong utc_sec;
        public uint utc_msec;
        public uint data_size;
        public byte* data;
    }

    /// <summary>The stand-in cameras send no metadata; the type is the metadata sink's parameter.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_metadata_header_tag
    {
        public uint media_id;
        public uint channel;
        public ulong utc_sec;
        public uint data_size;
        public byte* data;
    }

    /// <summary>The stand-in cameras send no meta images; the type is the meta image sink's parameter.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_meta_image_header_tag
    {
        public uint media_id;
        public uint channel;
        public ulong utc_sec;
        public uint data_size;
        public byte* data;
    }

    /// <summary>Sinks are function pointers (Marshal.GetFunctionPointerForDelegate) of the
    /// Dele_OnResponse, Dele_OnEvent and Dele_OnVideo shapes; IntPtr.Zero leaves one out.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_connect_tag
    {
        public fixed sbyte address[64];
        public int port;
        public fixed sbyte user[64];
        public fixed sbyte password[64];
        public IntPtr on_response;
        public IntPtr on_event;
        public IntPtr on_video;
        public IntPtr on_audio;
        public IntPtr on_metadata;
        public IntPtr on_meta_image;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct xns_media_tag
    {
        public uint channel;
        public uint profile;
        public ulong start_utc;     // playback from here; 0 with end_utc 0: live
        public ulong end_utc;
        public uint media_id;
        public uint paused;
    }

    /// <summary>Speeds -100..100 (units per second); positions: pan -1800..1800, tilt -900..900, zoom 1..1000.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct xns_ptz_tag
    {
        public uint channel;
        public int pan_speed;
        public int tilt_speed;
        public int zoom_speed;
        public int pan;
        public int tilt;
        public int zoom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_preset_tag
    {
        public uint channel;
        public uint number;
        public fixed sbyte name[32];
        public int pan;
        public int tilt;
        public int zoom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_preset_list_tag
    {
        public uint count;
        public xns_preset_tag* presets;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_video_profile_tag
    {
        public uint profile;
        public XNSE_VIDEO_CODEC_TYPE codec;
        public uint width;
        public uint height;
        public uint frame_rate;
        public XNSE_AUDIO_CODEC_TYPE audio_codec;   // NONE: the profile has no audio
        public fixed sbyte name[32];
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_video_profile_list_tag
    {
        public uint count;
        public xns_video_profile_tag* profiles;
    }

    /// <summary>Times are UTC seconds.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct xns_search_tag
    {
        public uint channel;
        public ulong start_utc;
        public ulong end_utc;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct xns_record_range_tag
    {
        public ulong start_utc;
        public ulong end_utc;
        public uint track_id;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct xns_search_result_tag
    {
        public uint count;
        public xns_record_range_tag* ranges;
    }
}
