/*
 * Describes saved favorite layouts. A FavoriteStubModel holds a list of camera channels, each with
 * its own string-to-string extension map, plus a tile rectangle list and a grid size.
 * FavoriteListStubModel wraps a list of favorites.
 */
using System;
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class FavoriteChannelStubModel
    {
        public string CamUID { get; set; }
        public int Channel { get; set; }
        /// <summary>
        /// extension holds free-form string pairs for each favorite channel.
        /// </summary>
        public Dictionary<string, string> extension { get; set; }
    }

    public class FavoriteStubModel
    {
        public string Description { get; set; }
        public List<FavoriteChannelStubModel> FavoriteChannel { get; set; }
        public string Name { get; set; }
        public string NameExt { get; set; }
        /// <summary>
        /// ParentUID refers to another favorite entry by UID.
        /// </summary>
        public string ParentUID { get; set; }
        public int Pattern { get; set; }
        public int Type { get; set; }
        public string UID { get; set; }
        public List<TileRectListStubModel> tileRectList { get; set; }
        /// <summary>
        /// totalColumns and totalRows are longs that give the grid size of the layout.
        /// </summary>
        public long totalColumns { get; set; }
        public long totalRows { get; set; }
    }

    public class FavoriteListStubModel
    {
        public List<FavoriteStubModel> Favorite { get; set; }
    }
}
