/*
 * Command carrying an image library as groups of images. Each ImageGroup has an id, a name and its
 * LibraryImage entries. Each image has an id, a name, a URL and a width and height.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control {
    [Serializable]
    public class SearchFRImageLibrary : BaseObj {
        [MessageDistributor(MessageType.Command)]
        public List<ImageGroup> ImageGroupList = new List<ImageGroup>();

        /// <summary>
        /// The parameterless constructor tags the object as a command through the base.
        /// </summary>
        public SearchFRImageLibrary() : base(DATA_TYPE.COMMAND) { }

        [Serializable]
        public class ImageGroup {
            [MessageDistributor(MessageType.Command)]
            public int GroupID;
            [MessageDistributor(MessageType.Command)]
            public string GroupName;

            /// <summary>
            /// Every new group starts with an empty image list rather than null.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            public List<LibraryImage> ImageList = new List<LibraryImage>();
        }

        [Serializable]
        public class LibraryImage {
            [MessageDistributor(MessageType.Command)]
            public int ImageID;
            [MessageDistributor(MessageType.Command)]
            public string Name;
            [MessageDistributor(MessageType.Command)]
            public string ImageURL;
            [MessageDistributor(MessageType.Command)]
            public uint Width;
            [MessageDistributor(MessageType.Command)]
            public uint Height;
        }
    }
}
