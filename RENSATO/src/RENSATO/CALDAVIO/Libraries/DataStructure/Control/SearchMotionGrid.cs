/*
 * Carries only the grid part of a motion search: column and row counts and a byte grid.
 */
using System;
using Newtonsoft.Json;
using RENSATO.CALDAVIO.Libraries.DataStructure.Json;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Control
{
    [Serializable]
    public class SearchMotionGrid : mediaserver.weldelor.objects.BaseObject
    {

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Column")]
        public int m_nGridColumn;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Row")]
        public int m_nGridRow;

        /// <summary>
        /// Allocated at 64 by 64 on construction, independent of the column and row counts.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Grid")]
        public byte[,] m_ucGrid = new byte[64, 64];

        public SearchMotionGrid() : base(ObjectType.COMMAND)
        {

        }
    }
}
