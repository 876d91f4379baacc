/*
 * Result and failure reasons for connection, login, device, storage and service operations.
 * Members have no explicit values, so each one's value is its position counted from Default at
 * zero: NoErr is 66 and AddressConflictedInNetwork is 69. Inserting or reordering members changes
 * the value of every later one, which matters wherever these are stored or passed as integers.
 */
namespace DataManMS.Enumerations
{
    public enum Description
    {
        Default,
        ConnectionNotEstablished,
        ConnectionForciblyClosed,
        UserNotFound,
        PasswordInvalid,
        UserCountExceeded,
        UserAlreadyConnected,
        NoUserPermissions,
        AddressNotIncluded,
        VersionMismatch,
        InvalidLicense,
        FailedToSend,
        FailedToReceive,
        ObjectNotExist,
        NotConnected,        
        NetworkError,
        ParameterInvalid,
        DeviceModelMismatch,
        MacMismatch,
        DuplicateAddressesNotAllowed,
        DuplicateNamesNotAllowed,
        DuplicateItemEncountered,
        DBError,
        DDNSConnectionRefused,
        UnauthorizedUserAccount, //unauthorized in virtualip
        BannedUserAccount, //banned ip
        WindowsLogonFailed,
        DeviceFull,
        UserGroupFull,
        UserFull,
        MediaFull,
        NoAllocatedDisks,
        RecordingTimeTooShort,
        NotEnoughDiskSpace,
        UseSystemRestart,
        InvalidFile,
        RequestDenied,
        SocketFull,
        ServiceUnavailable,
        MinDiskSpaceInsufficient,
        DiskNoMoreFreeSpace,
        InvalidPacket,
        ServiceStart,
        ServiceStop,
        DdnsIDNotFound,
        NTPAddressError,
        InvalidDrivePath,
        CameraAuthority,
        IPOLISDDNSIDNotFound,
        InvalidUSBHDDPath,
        InvalidNetworkDrivePath,
        GracefulShutdown,
        Exception,
        NotSupportModel,
        BandwidthLimitFull,
        MacConflicted,
        DiskRemoved,
        VersionIncompatible,
        VideoLoss,
        LoginTimeMismatch,
        NotSupportOnvifModel,
        LoginOidMismatch,
        LoginNotAllowed,
        DdnsError,
        LoginNotsupportProtocol,
        DeviceSystem,
        /// <summary>
        /// NoErr is not the zero value; Default is, so a zero-initialised Description reads as
        /// Default.
        /// </summary>
        NoErr,
        Login,
        RecordDiskTotalChannelExcess,
        AddressConflictedInNetwork
    }
}
