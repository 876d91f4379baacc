namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Transaction 상태정보
    /// </summary>
    public enum TS_STATUS_TYPE
    {
        /// <summary>
        /// Door states use 8000 to 8003. The low two bits encode the state: bit 0 is open and bit 1
        /// is unlocked.
        /// </summary>
        LOCK_CLOSE = 8000,               // 문닫힘, 잠겨있음        
        LOCK_OPEN = 8001,                // 문열림, 잠겨있음
        UNLOCK_CLOSE = 8002,             // 문닫힘, 잠김해제
        UNLOCK_OPEN = 8003,              // 문열림, 잠김해제
        /// <summary>
        /// Call and intercom states use 15000 to 15004, a separate range from the door states.
        /// </summary>
        IDLE = 15000,
        CALL_REQUEST = 15001,
        CONNECT = 15002,
        DISCONNECT = 15003,
        OFF = 15004                      // 꺼짐, 이벤트 사용안함
    }
}
