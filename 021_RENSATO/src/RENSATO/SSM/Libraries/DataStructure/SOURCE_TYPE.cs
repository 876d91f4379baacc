namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// 입력단자 형식을 정의한다.
    /// </summary>
    public enum SOURCE_TYPE
    {
        /// <summary>
        /// Values are single input kinds, compared for equality rather than combined as flags.
        /// </summary>
        NONE = 0x00,
        VIDEO = 0x01 << 1,
        COMPONENT = 0x01 << 2,
        ANALOG_PC  = ( VIDEO | COMPONENT ),
        HDMI_DVI = 0x07
    }
}
