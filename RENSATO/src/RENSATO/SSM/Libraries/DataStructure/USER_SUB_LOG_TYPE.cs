namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// 사용자 프로그램 타입.
    /// 프로그램 type은 USER_LOG_TYPE와 같음.
    /// </summary>
    public enum USER_SUB_LOG_TYPE : uint
    {
        CONSOLE = 1,
        SCHEDULE_BACUP = 2,
        WEB_CLIENT = 3,
        CONFIG_MAN = 4,
        VMM = 6,
        DMS = 7,
        MOBILE = 8,    // 2015-05-28-ADD: Mobile
        /// <summary>
        /// 1000 is kept well above the program codes so it cannot collide with them.
        /// </summary>
        LOG_IN_FAIL = 1000
    }
}
