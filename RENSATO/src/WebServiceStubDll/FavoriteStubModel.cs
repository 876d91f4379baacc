/*
 * Defines favorite data in three levels: FavoriteListStubModel holds FavoriteStubModel entries,
 * and each of those holds FavoriteChannelStubModel entries plus tile rectangles and a grid size.
 * Every property carries Json.NET's JsonRequired, so deserializing with Json.NET throws when any
 * property is absent or null instead of leaving a default. Serializing an object whose string or
 * list property is null throws as well.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebServiceStubDll
{
    /// <summary>
    /// 즐겨찾기 관련 Data
    /// </summary>
    public class FavoriteChannelStubModel
    {
        /// <summary>
        /// 카메라 UID
        /// </summary>
        [JsonRequired]
        public string CamUID { get; set; }

        /// <summary>
        /// 채널
        /// </summary>
        [JsonRequired]
        public int Channel { get; set; }
    }

    /// <summary>
    /// 즐겨찾기 Data
    /// </summary>
    public class FavoriteStubModel
    {
        [JsonRequired]
        public string Description { get; set; }

        /// <summary>
        /// An empty list passes JsonRequired; only a missing or null list fails.
        /// </summary>
        [JsonRequired]
        public List<FavoriteChannelStubModel> FavoriteChannel { get; set; }

        [JsonRequired]
        public string Name { get; set; }

        [JsonRequired]
        public string NameExt { get; set; }

        [JsonRequired]
        public string ParentUID { get; set; }

        [JsonRequired]
        public int Pattern { get; set; }

        [JsonRequired]
        public int Type { get; set; }

        [JsonRequired]
        public string UID { get; set; }

        [JsonRequired]
        public List<TileRectListStubModel> tileRectList { get; set; }

        /// <summary>
        /// The grid totals are longs, while Pattern and Type are ints.
        /// </summary>
        [JsonRequired]
        public long totalColumns { get; set; }

        [JsonRequired]
        public long totalRows { get; set; }
    }

    /// <summary>
    /// 즐겨찾기 리스트 Data
    /// </summary>
    public class FavoriteListStubModel
    {
        /// <summary>
        /// A JSON object without a Favorite array, or with it set to null, fails to deserialize.
        /// </summary>
        [JsonRequired]
        public List<FavoriteStubModel> Favorite { get; set; }
    }
}
