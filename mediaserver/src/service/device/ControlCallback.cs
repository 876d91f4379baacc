/*
 * Declares callback delegate types for AI results, video, audio, metadata, playback media, events
 * and status changes. Most of them take raw pointers to recorder interop structs, so they can be
 * invoked only from unsafe code, and the internal ones are usable only inside the assembly.
 */
using System;
using mediaserver.recorder;

namespace mediaserver.service.device
{
    #region Delegate
    // aibestshot event
    public unsafe delegate void AiBestShotTranferEventHandler(mediaserver.recorder.ai_bestshot_info_s* bestshot);

    // aimetadata event
    public unsafe delegate void AiMetaDataTranferEventHandler(mediaserver.recorder.ai_metadata_info_s* meta);

    // aiocr event
    public unsafe delegate void AiOCRTranferEventHandler(mediaserver.recorder.ai_ocr_info_s* ocr);

    /// <summary>
    /// This ARBStatusChangedEventHandler has the same signature as the one in mediaserver.service
    /// but is a distinct type, so an instance of one cannot be assigned to the other without
    /// wrapping.
    /// </summary>
    public unsafe delegate void ARBStatusChangedEventHandler(BdNode* channelId, recorder.medis_arb_status_e status, Int64 time);
    public unsafe delegate Int32 Dele_OnMetadata(UInt32 A_0, xns_metadata_header_tag* A_1);
    public unsafe delegate Int32 Dele_OnMetaImage(UInt32 A_0, xns_meta_image_header_tag* A_1);
    public unsafe delegate Int32 Dele_OnPlaybackMedia(playback_media_header_s* header, Int32 frameSize, byte* frameData);
    public unsafe delegate Int32 Dele_OnVideo(UInt32 A_0, xns_video_header2_tag* A_1);
    public unsafe delegate Int32 Dele_OnAudio(UInt32 A_0, xns_audio_header2_tag* A_1);

    unsafe internal delegate void DiskStatusChangedEventHandler(recorder.media_drive_s* drive);

    public delegate void DelegateOnEvent(RENSATO.SSM.Libraries.DataStructure.EventObj evt);

    internal delegate void HwStatusChangedEventHandler(recorder.hw_type_e type, uint index, uint status);

    internal delegate void MediaServerConfigChangedEventHandler(recorder.media_config_type_e type);

    unsafe internal delegate void BookmarkChangedEventHandler(recorder.request_bookmark_type_s type, recorder.media_bookmark_s* bookmark);
    #endregion
}
