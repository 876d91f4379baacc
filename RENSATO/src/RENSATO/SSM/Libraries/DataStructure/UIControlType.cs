namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// 제어용 UI Type 정의
    /// </summary>
    public enum UIControlType
    {
        /// <summary>
        /// Kinds of control UI; 0 means none.
        /// </summary>
        NONE = 0,
        Viewer = 1,
        SideBar = 2,
        XScreen = 3,
        MediaController = 4
    }
}
