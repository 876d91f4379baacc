/*
 * Event kinds covering scans, device and media changes, disk and RAID state, server reconnects and
 * service status. Values are implicit and counted from Default at zero, so DiskFull is 9 and
 * InvalidPacket is 46. Adding a member anywhere but the end renumbers every member after it.
 */
namespace DataManMS.Enumerations
{
    public enum EventCode
    {
        Default,
        StorageServerAutoScan,
        DeviceAutoScan,
        DeviceIpInstall,
        ObjectEvent,
        DeviceEvent,
        MediaEvent,
        MediaInfoChangeEvent,
        VideoInfoChangeEvent,
        DiskFull,
        DiskFailure,
        InsufficientDiskSpace,
        SystemLogEvent,
        ConnectionCloseEvent,
        MasterServerReconnectStart,
        MasterServerReconnectSuccess,
        StorageServerReconnectStart,
        StorageServerReconnectSuccess,
        InvalidLicense,
        MaxPreRecChangeEvent,
        IV_RULE_INFO,
        MasterServerAutoScan,
        DeviceAreaZoomEvent,
        RecordDiskChangeEvent,
        DeviceDisconnect,
        NTPStatusEvent,
        SetupAuthEvent,
        HttpPortChangeEvent,
        MasterServerReconnectFailed,
        StorageServerReconnectFailed,
        MediaReadyEvent,
        PowerFailEvent,
        NetworkConnectEvent,
        NetworkDisconnectEvent,
        RAIDStatusInfo,
        RAIDStatusError,
        RAIDStatusRebuildFailed,
        MSServiceStart,
        MSServiceStop,
        DiskAdded,
        DiskRemoved,
        TimeChanged,
        SystemReset,
        SystemRestart,
        ProfileChanged,
        RecordFail,
        /// <summary>
        /// The trailing comma lets a new member be appended without editing this line.
        /// </summary>
        InvalidPacket,
    }
}
