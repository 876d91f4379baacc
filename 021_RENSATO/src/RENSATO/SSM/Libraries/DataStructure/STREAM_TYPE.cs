namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Stream kinds as bits in a 16-bit field, so a session can carry several kinds at once.
    /// </summary>
    public enum STREAM_TYPE : ushort
    {
        NONE = 0x0000,
        /// <summary>
        /// Bits 5 to 7 are unused; the SVM values start at bit 8.
        /// </summary>
        CONTROL = 0x0001 << 0,
        LIVE = 0x0001 << 1,
        PLAYBACK = 0x0001 << 2,
        PLAYBACK_FILE = 0x0001 << 3,
        BACKUP = 0x0001 << 4,
       
        SVM_CONTROL = 0x0001 << 8,
        SVMS_CONTROL = 0x0001 << 9,

        MULTI_BACKUP = 0x0001 << 10, // for, export (server)
        PLAYBACK_CLONE = 0x0001 << 11, // for, multiviewer (server)

        // 2019-05-17 추가: 채널名에 따른, 메타데이터를 받기위해 추가
        META_LIVE = 0x0001 << 12,
        META_PLAYBACK = 0x0001 << 13,
        META_BACKUP = 0x0001 << 14,

        /// <summary>
        /// Bit 15 is the last bit a ushort holds, so no further single-bit kind fits in this type.
        /// </summary>
        CAMERA_BACKUP = 0x0001 << 15,
    }
}
