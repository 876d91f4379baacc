/*
 * Carries only a motion-search grid: column and row counts and a 64-by-64 byte array, under the
 * same JSON keys that SearchMotion uses. Nothing here checks the counts against the array's fixed
 * size.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

using RENSATO.SSM.Libraries.DataStructure.Json;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class SearchMotionGrid : BaseCommand
    {
        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Column")]
        public int m_nGridColumn;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Row")]
        public int m_nGridRow;

        [MessageDistributor(MessageType.Command)]
        [JsonProperty("Grid")]
        public byte[,] m_ucGrid = new byte[64, 64];
    }
}
