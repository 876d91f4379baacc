namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Source 형식 정의
    /// </summary>
    public enum SOURCE_CAP
    {
        /// <summary>
        /// Capability bits, so a source can support several input kinds at once, e.g. VIDEO |
        /// HDMI_DVI = 9.
        /// </summary>
        NONE = 0,
        VIDEO = 1,
        COMPONENT = 2,
        ANALOG_PC = 4,
        HDMI_DVI = 8,
        ALL = 0xFF,
    }
}
