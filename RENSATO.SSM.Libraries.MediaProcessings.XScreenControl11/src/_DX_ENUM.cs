/*
 * Declares three enums without explicit values, so each member's number is its position from zero,
 * and reordering or inserting members changes those numbers.
 */
namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    /// <summary>
    /// DX Graphics State
    /// </summary>
    public enum DxGraphicsState
    {
        RENDER_RUN,
        RENDER_HOLD_REQ,
        RENDER_LESS
    }

    public enum FIGURE_MODE
    {
        /// <summary>
        /// NONE is zero, so it is the default of any unassigned FIGURE_MODE field.
        /// </summary>
        NONE,
        DRAW_MODE,
        SET_RECT,
        SET_POLY,
        SET_POLY_EX,
        SET_LINE,
        SET_MASK_RECT,
        SET_BACKUP_MASK_RECT,
        SUPPORT_MODE,
        DUMMY
    }
    
    public enum FIGURE_SCREEN_TYPE
    {
        NONE,
        SMART_SEARCH,
        VIDEO_SUMMURY
    }
}
