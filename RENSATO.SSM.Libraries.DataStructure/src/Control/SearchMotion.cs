/*
 * Describes a motion search: a start and end time, a column and row count, a 64-by-64 byte grid
 * and a list of result records, each with its own start and end time. The grid is always allocated
 * at 64 by 64. Nothing here ties the column and row counts to the grid or keeps them within 64.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class SearchMotion : BaseCommand
    {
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
        /// Allocates 4096 bytes for each instance, all zero until filled.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Grid")]
        public byte[,] m_ucGrid = new byte[64, 64];

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("RecDataList")]
        public List<Record> m_lstRecData = new List<Record>();
    }
}
