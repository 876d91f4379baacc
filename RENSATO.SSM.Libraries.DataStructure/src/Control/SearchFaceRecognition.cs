/*
 * Describes a face search command and its results. The request side holds a time span, a track id,
 * a similarity value, the query images and a list of Uuids. The reply side fills SearchResultList.
 * Each result carries a Uuid, a time, an image URL with its size, bounding boxes, and view images,
 * each with its own similarity.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class SearchFaceRecognition : BaseObj
    {
        [MessageDistributor(MessageType.Command)]
        public SYSTEM_TIME StartTime;
        [MessageDistributor(MessageType.Command)]
        public SYSTEM_TIME EndTime;
        [MessageDistributor(MessageType.Command)]
        public int TrackID;
        [MessageDistributor(MessageType.Command)]
        public int Similarity; // 0 ~ 100 %
        [MessageDistributor(MessageType.Command)]
        public List<SearchImage> SearchImageList = new List<SearchImage>();

        [MessageDistributor(MessageType.Command)]
        public List<Guid> UuidList = new List<Guid>();
        [MessageDistributor(MessageType.Command)]
        public List<SearchResult> SearchResultList = new List<SearchResult>();

        /// <summary>
        /// The parameterless constructor tags the object as a command through the base.
        /// </summary>
        public SearchFaceRecognition() : base(DATA_TYPE.COMMAND) { }

        /// <summary>
        /// FILE is 1 and LIBRARY follows as 2, so an unset Type, which holds the default 0, matches
        /// neither member.
        /// </summary>
        public enum IMAGE_TYPE
        {
            FILE = 1,
            LIBRARY
        }

        [Serializable]
        public class SearchImage    // 얼굴인식 조회 이미지
        {
            [MessageDistributor(MessageType.Command)]
            public IMAGE_TYPE Type;
            [MessageDistributor(MessageType.Command)]
            public int GroupId;
            [MessageDistributor(MessageType.Command)]
            public int ImageId;

            /// <summary>
            /// JsonIgnore keeps FaceImageURL out of Json.NET output and input.
            /// </summary>
            [JsonIgnore]
            public string FaceImageURL;
        }

        public class BoundingBox
        {
            [MessageDistributor(MessageType.Command)]
            public float Left;   //min x
            [MessageDistributor(MessageType.Command)]
            public float Top;    //min y
            [MessageDistributor(MessageType.Command)]
            public float Right;    //max x
            [MessageDistributor(MessageType.Command)]
            public float Bottom;    //max y
        }

        public class ViewImage   // 얼굴인식 결과 표시 이미지
        {
            [MessageDistributor(MessageType.Command)]
            public IMAGE_TYPE Type;
            [MessageDistributor(MessageType.Command)]
            public string GroupName;
            [MessageDistributor(MessageType.Command)]
            public string ImageName;
            [MessageDistributor(MessageType.Command)]
            public string ImageURL;
            [MessageDistributor(MessageType.Command)]
            public int Similarity;
        };

        [Serializable]
        public class SearchResult
        {
            [MessageDistributor(MessageType.Command)]
            public Guid Uuid;
            [MessageDistributor(MessageType.Command)]
            public long Utc;
            [MessageDistributor(MessageType.Command)]
            public int Index;

            /// <summary>
            /// ImageURL starts as an empty string, and both lists below start empty.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            public string ImageURL = "";
            [MessageDistributor(MessageType.Command)]
            public uint Width;
            [MessageDistributor(MessageType.Command)]
            public uint Height;

            [MessageDistributor(MessageType.Command)]
            public List<BoundingBox> BoundingBoxList = new List<BoundingBox>();
            [MessageDistributor(MessageType.Command)]
            public List<ViewImage> ViewImageList = new List<ViewImage>();
        }
    }
}
