using RENSATO.SSM.Libraries.SMExtension;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Unit list kinds as bits, so a query can request several, e.g. TYPE_DECODER | TYPE_WALL = 5.
    /// </summary>
    public enum UNIT_LIST_TYPE
    {
        TYPE_DECODER = 0x0001,              // 비디오 월 디코더
        TYPE_DECODER_MONITOR = 0x0002,      // 비디오 월 디코더 모니터
        TYPE_WALL = 0x0004,                 // 비디오 월 wall
        TYPE_WALL_LAYOUT = 0x0008,          // 비디오 월 wall 
        TYPE_WALL_LAYOUT_SEQ = 0x0010,      // 비디오 월 wall 순차보기
        TYPE_WALL_SPOT = 0x0020,
        TYPE_MONITOR_LAYOUT = 0x0040,
        TYPE_MONITOR_SEQ = 0x0080,
        TYPE_MONITOR_SPOT = 0x0100,
        /// <summary>
        /// Bit 0x0200 is not assigned; the GIS kinds start at 0x0400.
        /// </summary>
        TYPE_GIS_LAYER = 0x0400,
        TYPE_GIS_OBJECT = 0x0800,
        ALL = 0xFF | TYPE_MONITOR_SPOT | TYPE_GIS_LAYER | TYPE_GIS_OBJECT
    }
}
