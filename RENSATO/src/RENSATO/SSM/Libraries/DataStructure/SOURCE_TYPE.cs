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
        HDMI_DVI = 0x07,
        // Names other parts use (appended; "= NAME" marks another name of that member).
        STWOT_AUDIO_SSU = 8,
        STWOT_VIDEO_SSU = 9,
        STWOT_VIDEO_VIEWER = 5500,
    }
}
