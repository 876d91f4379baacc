/*
 * Holds a motion search: a start and end time, grid column and row counts with a 64 by 64 byte
 * grid, and a list of records. Each record has its own start and end time.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RENSATO.CALDAVIO.Libraries.DataStructure.Json;

namespace RENSATO.CALDAVIO.Libraries.DataStructure.Control
{
    [Serializable]
    public class SearchMotion : mediaserver.weldelor.objects.BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("StartTime")]
        public SYSTEM_TIME m_tStart;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("EndTime")]
        public SYSTEM_TIME m_tEnd;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Column")]
        public int m_nGridColumn;
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Row")]
        public int m_nGridRow;

        /// <summary>
        /// The grid is allocated at 64 by 64 on construction, so its size does not follow
        /// m_nGridColumn or m_nGridRow.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Grid")]
        public byte[,] m_ucGrid = new byte[64, 64];

        /// <summary>
        /// The record list starts empty, not null.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("RecDataList")]
        public List<Record> m_lstRecData = new List<Record>();

        public SearchMotion()
            : base(ObjectType.COMMAND)
        {

        }

        [Serializable]

        public class Record
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("StartTime")]
            public SYSTEM_TIME m_tStart;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("EndTime")]
            public SYSTEM_TIME m_tEnd;
        }
    }
}
