namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Search modes are exclusive values, not flags. SMART_SEARCH is 0, so an unset field reads as
    /// smart search.
    /// </summary>
    public enum SearchMode
    {
        SMART_SEARCH = 0x00,      //스마트 검색
        MOTION_SEARCH = 0x01,     //모션 검색
        HEAT_MAP = 0x02,          //히트맵
        VIDEO_SUMMARY = 0x03,     //비디오 서머리
        MASKING_BACKUP = 0x04,
        POS_SEARCH = 0x05,
    }
}
