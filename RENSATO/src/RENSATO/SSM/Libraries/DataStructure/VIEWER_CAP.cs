namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Viewer rights as bits, e.g. LIVE_VIEWER | EVENT_VIEWER = 5.
    /// </summary>
    public enum VIEWER_CAP
    {
        NONE = 0x00,
        LIVE_VIEWER = 0x01,         // LIVE VIEWER - monitoring viewer
        GIS_VIEWER = 0x02,          // google map viewer
        EVENT_VIEWER = 0x04,        // event viewer
        SEARCH_VIEWER = 0x08,       // search viewr
    }
}
