namespace Services.MediaService
{
    /// <summary>
    /// Results of ControlSession.Request / OnResponse (returned as int to MediaService's callers).
    /// </summary>
    static class REQ_CODE
    {
        public const int SUCCESS = 0;
        public const int ERR_UNKNOWN = -1;
        public const int ERR_CLOSED_CONNECTION = -2;
        public const int ERR_PAKCET_LENGTH = -3;
        public const int ERR_NO_MATCHING_RESPONSE = -4;
        public const int BUSY_OPERATION = -5;
    }

    /// <summary>
    /// What a GET_OBJECT/RECORDER request asks the media gateway for (RequestObj.m_nParam):
    /// recorder status only, or the gateway with its recorders (answered as one configuration event).
    /// </summary>
    enum RECORDER_STATE_FLAG
    {
        STATUS = 0x01,
        MEDIAGATEWAY_AND_RECORDER = 0x02,
    }
}
