/*
 * Describes one layout: type, screen mode, ownership, creation time, its cameras and a tile grid.
 */
using System.Collections.Generic;
namespace WebServiceStubDll
{
    public class LayoutDataStubModel : UnitStubModel
    {
        public long LayoutType { get; set; }
        public long ScreenMode { get; set; }
        public string OwnerShip { get; set; }
        public long createTime { get; set; }
        /// <summary>
        /// Shares TileRectListStubModel and the column/row totals with tile patterns and wall
        /// layout items.
        /// </summary>
        public List<CameraDataStubModel> LAYOUTCAM { get; set; }
        public List<TileRectListStubModel> tileRectList { get; set; }
        public long totalColumns { get; set; }
        public long totalRows { get; set; }
    }
}
