namespace ServiceClass
{
    /// <summary>
    /// NONE is 0, so an unset result is never read as NOERROR.
    /// </summary>
    public enum CONNECTION_RES_CODE
    {
        NONE = 0,
        NOERROR,        // 연결 성공
        FAIL,           // 연결 실패
        UNKNWONERROR    // 알수 없는 에러
    }

    public enum STATUS
    {
        START = 0,
        STOP,
        DONE,
        // States 022 ServiceManager keeps for its start-all / stop-all (appended).
        PENDING,
        PENDING_RUNNING,
        PENDING_STOP
    }

    public enum NETWORK_SETTING_TYPE
    {
        NONE = 0,
        NOERROR,
        NIC,                    // NIC 설정
        SYSTEM_MANAGER,         // 시스템 매니져 연결 설정
        MEDIA_GATEWAY,          // 미디어 게이트웨이 연결 설정
        RECORDING_SERVER,       // 녹화 서버 연결 설정
    }

    /// <summary>
    /// Values follow the declaration order after NONE = 0, so inserting a member shifts every later
    /// value.
    /// </summary>
    public enum SERVICE_TYPE
    {
        NONE = 0,
        SYSTEM_MANAGER,
        MEDIA_GATEWAY,
        RECORDING_SERVER,
        SUNAPI_SERVER,
        // Names 022 and 020 use (appended; "= NAME" marks another name of that member).
        All = 5,
        System = SYSTEM_MANAGER,
        SystemManager = SYSTEM_MANAGER,
        Media = MEDIA_GATEWAY,
        Sunapi = SUNAPI_SERVER,
        SunapiServer = SUNAPI_SERVER,
        NETWORK_SETTING = 6,            // 020 MediaGatewaySetupView: the media gateway's network values
        SERVICE_MANAGER_MANAGER = 7     // 020 NICSetupView1: the network cards, used by every service
    }
}
