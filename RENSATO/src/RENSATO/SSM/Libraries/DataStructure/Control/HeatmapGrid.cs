/*
 * Carries heatmap grid settings and queries as command objects. HeatmapGrid holds only a grid
 * width and height. HeatmapGridSearchQuery adds a time range, a time option, a RECORD_TYPE, a
 * track id and two two-dimensional int arrays. Both classes map their fields to JSON names and tag
 * them for the Command message type.
 */
using System;
using mediaserver.weldelor.objects;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using MessageType = RENSATO.SSM.Libraries.DataStructure.Json.MessageType;

// ReSharper disable once CheckNamespace
namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class HeatmapGrid : BaseObject
    {
        [JsonProperty("GridWidth")]
        [MessageDistributor(MessageType.Command)]
        public int m_nGridWidth;

        [JsonProperty("GridHeight")]
        [MessageDistributor(MessageType.Command)]
        public int m_nGridHeight;
        
        public HeatmapGrid Copy()
        {
            return (HeatmapGrid)MemberwiseClone();
        }
        
        public HeatmapGrid() : base(ObjectType.COMMAND)
        {
        }
    }
    
    [Serializable]
    public class HeatmapGridSearchQuery : BaseObject
    {
        [JsonProperty("StartTime")]
        [MessageDistributor(MessageType.Command)]
        public SYSTEM_TIME m_tStart;

        [JsonProperty("EndTime")]
        [MessageDistributor(MessageType.Command)]
        public SYSTEM_TIME m_tEnd;

        [JsonProperty("TimeOption")]
        [MessageDistributor(MessageType.Command)]
        public uint m_nTimeOption;

        [JsonProperty("MotionType")]
        [MessageDistributor(MessageType.Command)]
        public RECORD_TYPE m_nMotionType;

        [JsonProperty("GridWidth")]
        [MessageDistributor(MessageType.Command)]
        public int m_nGridWidth;
        
        [JsonProperty("GridHeight")]
        [MessageDistributor(MessageType.Command)]
        public int m_nGridHeight;
        
        /// <summary>
        /// The constructor allocates neither array, so both are null until set. SetColorArray
        /// allocates only m_arrGridColor.
        /// </summary>
        [JsonProperty("Grid")]
        [MessageDistributor(MessageType.Command)]
        public int[,] m_arrGrid;

        [JsonProperty("Color")]
        [MessageDistributor(MessageType.Command)]
        public int[,] m_arrGridColor;

        /// <summary>
        /// Defaults to -1, the same default as ForensicSearch.
        /// </summary>
        [JsonProperty("TrackID")]
        [MessageDistributor(MessageType.Command)]
        public int m_nTrackID = -1;
        
        /// <summary>
        /// Shallow copy, so the copy shares both arrays with the original.
        /// </summary>
        public HeatmapGridSearchQuery Copy()
        {
            return (HeatmapGridSearchQuery)MemberwiseClone();
        }

        /// <summary>
        /// Replaces any previous colour array with a new zero-filled one, with width as the first
        /// dimension. For example, SetColorArray(4, 3) gives 12 cells indexed [0..3, 0..2]. The
        /// grid width and height fields are left unchanged.
        /// </summary>
        public void SetColorArray(int Width, int Height)
        {
            m_arrGridColor = new int[Width, Height];
        }

        public HeatmapGridSearchQuery() : base(ObjectType.COMMAND)
        {
        }
    }
}
