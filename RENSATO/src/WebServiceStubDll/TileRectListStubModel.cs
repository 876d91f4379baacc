/*
 * Places one tile by column span, row span and X/Y coordinates, all long.
 */
namespace WebServiceStubDll
{
    public class TileRectListStubModel
    {
        public long columnSpan { get; set; }
        public long rowSpan { get; set; }
        public long coordinateX { get; set; }
        public long coordinateY { get; set; }
    }
}
