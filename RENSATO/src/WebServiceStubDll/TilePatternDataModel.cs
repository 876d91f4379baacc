/*
 * Describes a tile pattern: type, name, GUID, parent GUID, creation time, column and row totals,
 * and its tile rectangles.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
	public class TilePatternDataModel
	{
		public long type { get; set; }
		public string name { get; set; }
		public string guid { get; set; }
		public string parentGuid { get; set; }
        public long createTime { get; set; }
        public long totalColumns { get; set; }
        public long totalRows { get; set; }
        public List<TileRectListStubModel> tileRectList { get; set; }
    }
}
