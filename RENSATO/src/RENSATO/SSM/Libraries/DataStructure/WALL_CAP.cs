/*
 * Wall capability bits, one per control, from bit 0 (POWER) to bit 28 (ADBOARD_VERSION), so a
 * device's capabilities combine into one int.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public enum WALL_CAP
    {
        NONE = 0x00,
        POWER = 0x01,
        MONITOR_MODE = 0x02,
        INPUT_SELECT = 0x04,
        MONITOR_CONTRAST = 0x08,
        MONITOR_BRIGHTNESS = 0x10,
        MONITOR_COLOR = 0x20,
        MONITOR_SHARPNESS = 0x40,
        MONITOR_TINT = 0x80,
        MONITOR_COLOR_TEMP = 0x100,
        OUTPUT_SELECT1 = 0x200,
        OUTPUT_SELECT2 = 0x400,
        VIDEO_MERGE = 0x800,
        VIDEO_UNMERGE = 0x1000,
        FAN_TEMPERATURE = 0x2000,
        MONITOR_WHITEBALANCE = 0x4000,
        MONITOR_ANALOG_AUTOPHASE = 0x8000,
        FACTORY_RESET = 0x10000,
        MONITOR_TESTPATTERN = 0x20000,
        MATRIX_PATTERN = 0x40000,
		VIDEO_MULTI_MERGE = 0x80000,
		VIDEO_MULTI_UNMERGE = 0x100000,
		VIDEO_UPGRADE_UNMERGE = 0x200000,
		MATRIX_INFO = 0x400000,
		ADBOARD_INFO = 0x800000,
		MATRIX_SET = 0x1000000,
		MONITOR_BEZEL = 0x2000000,
		NETWORK_INFO = 0x4000000,
        MATRIX_VERSION = 0x8000000,
        ADBOARD_VERSION = 0x10000000,
        /// <summary>
        /// -1 has all 32 bits set in two's complement, so ALL matches every capability bit,
        /// including bits 29 to 31 that no member uses.
        /// </summary>
        ALL = -1
    }
}
