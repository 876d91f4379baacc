namespace Services.DataService.WebService
{
    public enum HTTP_STATUS_CODE : int
    {
        // Common
        HTTP_OK = 200,
        HTTP_BAD_REQUEST = 400,
        HTTP_UNAUTHORIZED = 401,
        HTTP_NOT_FOUND = 404,
        HTTP_NOT_ACCEPTABLE = 406,
        /// <summary>
        /// 490 and 491 sit in the standard client-error range but are not standard HTTP codes, so
        /// generic HTTP clients see only a 4xx failure.
        /// </summary>
        HTTP_ACCOUNT_BLOCKED = 490,
        HTTP_ADDITIONAL_PASSWORD_REQUIRED = 491,
        HTTP_PRECONDITION_FAILED = 412,
        HTTP_NOT_IMPLEMENTED = 501,
        HTTP_SERVICE_UNAVAILABLE = 503,
        /// <summary>
        /// Codes 657 and above are outside the HTTP range; send them in a response body rather than
        /// as a real status line.
        /// </summary>
        NETWORK_UNREACHABLE = 657,

        // for Login
        LOGIN_ID_ERROR = 700,
        LOGIN_PASSWORD_ERROR = 701,
        USER_LOCK = 704,
        USER_ALREADY_LOCKED = 705,       // Login User Account를 이미 다른 Console이 Lock중인 경우
        NEED_PASSWORD_UPDATE = 706,

        // -- for Member Server Join Error --
        CONNECT_FAIL = 4000,
        NO_SESSION = 4001,
        CLUSTERING_HAS_NO_MEMBERS = 4002,
        CLUSTERING_ALREADY_CLUSTERED = 4003,
        CLUSTERING_DELETE_ITSELF = 4004,		// CMS가 CMS를 [Clustering 멤버삭제] 시도하는 경우
        CLUSTERING_DELETE_NOT_MEMBER = 4005,
		CLUSTERING_HAS_FEDERATION_HISTORY = 4006,

        /// <summary>
        /// Fallback for errors with no specific code above.
        /// </summary>
        ERR_UNKNOWN = 9999,
        // What WebServiceManager.PUT reports when the server refuses the session (HTTP 401), as
        // DataService.HeartBeat reads it (appended).
        HTTP_INVALID_SESSION = (int)RENSATO.SSM.Libraries.DataStructure.RES_CODE.ERR_TSM_UNAUTHORIZED,
    }
}
