/*
 * UI command kinds with no explicit values: NONE is 0 and each member is one more than the line
 * before it, up to RunAnprSetup at 78. For example, MediaClose is 2 and PassCameraToSearchViewer
 * is 32.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum UICommandType
    {
        /// <summary>
        /// Because values are positional, inserting or reordering members changes the number of
        /// every member after that point, and any value stored or sent as a number would then name
        /// a different command.
        /// </summary>
        NONE,
        MediaOpen,
        MediaClose,
        MediaControl,
        FullScreen,
        ScreenCapture,
        ScreenRecord,
        ScreenPrint,
        ScreenPattern,
        DeviceInfo,
        TileStatusChange,
        MediaPlayTime,
        PlayTimeForCamera,
        SetLayout,
        GetLayout,
        Sequence,
        VolumeChange,
        Listen,
        Mike,
        SetBright,
        GetBright,
        SetContrast,
        GetContrast,
        ZoomValueChange,
        PanTiltValueChange,
        DigitalZoomIn,
        DigitalZoomOut,
        DigitalZoomReset,
        AlarmReset,
        MediaAllClose,
        OsdOnOff,
        EventListOnOff,
        PassCameraToSearchViewer,                            //라이브 뷰어에서 검색뷰어쪽으로 넘기는 카메라
        ActiveTabChange,
        ReStartTimeSynchronize,
        GetAllTileStatuses,
        RemoveCamerasFromSynchronizePlayback,
        GetSynchronizeTimeAndSpeed,
        ShowProgressbar,
        ProgressHeartbeat,
        HideProgressbar,
        SynchronizePlayback,
        SynchronizePlaybackSeek,
        SynchronizePlaybackPlay,
        SynchronizePlaybackStep,
        VirtualMatrix,
        GetFramePlayCamerasWithOverlapTrackID,
        SetCamerasWithOverlapTrackIDForFramePlay,
        SetFramePlayTime,
        PlayFramePlay,
        GetSelectedTileStatus,
        EndSynchronizedPlayback,
        EndFramePlay,
        GISFullScreen,
        GISSelectMode,
        GISDistance,
        GISEventGoTo,
        GISEventClear,
        GISRefresh,
        GISCapture,
        GISPrint,
        GISGoHome,
        EventSpot,
        PassCameraToLiveViewer,
        ChangedStreamType,
        EditBookmark,
        GetBookmark,
        HighlightBookmark,
        AreaZoom,
        ShowProperty,
        SetDPTZIndex,
        SelectBookmark,
        Talk,
        GetCurrentSequence,
        NotifyObjectChange,
        GetSqeunceStatus,
        SelectTileWithTileID,
        GetSyncPlaybackSessionID,
        /// <summary>
        /// This is the last member, value 78; appending after it keeps all earlier values
        /// unchanged.
        /// </summary>
        RunAnprSetup,
    }
}
