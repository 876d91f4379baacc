/*
 * Describes one item on a wall layout: index, type, GUID, name and description, its camera
 * channels, and a grid of tile rectangles with column and row totals.
 */
using System.Collections.Generic;
namespace WebServiceStubDll
{
    public class WallLayoutItemStubModel
    {
        public long ItemIndex { get; set; }
        public long ItemType { get; set; }
        public string itemGuid { get; set; }
        
        public IList<CameraDataStubModel> layoutChannel { get; set; }
        public List<TileRectListStubModel> tileRectList { get; set; }
        public long totalColumns { get; set; }
        public long totalRows { get; set; }

        public string name { get; set; }
        public string description { get; set; }
    }
}
