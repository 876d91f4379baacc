/*
 * Command carrying an uploaded image as raw bytes, with the results for it in ResultList. Each
 * SearchResult gives an index, temporary group and image ids, an image URL with its width and
 * height, and a box from X1,Y1 to X2,Y2.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control {
    [Serializable]
    public class SearchFRImageUpload : BaseObj {
        /// <summary>
        /// Image starts null; only ResultList is initialized.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public byte[] Image;
        [MessageDistributor(MessageType.Command)]
        public List<SearchResult> ResultList = new List<SearchResult>();

        public SearchFRImageUpload() : base(DATA_TYPE.COMMAND) { }

        [Serializable]
        public class SearchResult {
            [MessageDistributor(MessageType.Command)]
            public int Index;
            [MessageDistributor(MessageType.Command)]
            public int TempGroupID;
            [MessageDistributor(MessageType.Command)]
            public int TempImageID;
            [MessageDistributor(MessageType.Command)]
            public string ImageURL;
            [MessageDistributor(MessageType.Command)]
            public uint Width;
            [MessageDistributor(MessageType.Command)]
            public uint Height;
            /// <summary>
            /// The box corners are ints, and nothing here enforces an order between X1 and X2 or
            /// between Y1 and Y2.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            public int X1;
            [MessageDistributor(MessageType.Command)]
            public int Y1;
            [MessageDistributor(MessageType.Command)]
            public int X2;
            [MessageDistributor(MessageType.Command)]
            public int Y2;
        }
    }
}
