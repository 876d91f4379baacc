/*
 * Builds a command listing best-shot images and writes it to JSON by hand. WriteJsonData first
 * emits BestShotList as an array of objects, each filled by BestShotInfo.WriteJsonData. It then
 * writes ParentUuid, Uuid and TypeName from the base. GetKey gives each entry a string key. The
 * key comes from its request URL when that is non-empty, and from its object, time and camera
 * fields otherwise.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class SearchBestShot : BaseObj
    {
        [MessageDistributor(MessageType.Command)]
        public List<BestShotInfo> BestShotList = new List<BestShotInfo>();

        /// <summary>
        /// The writer must already be inside an open object, since this method writes only property
        /// names and values. It opens and closes one object per element, so each BestShotInfo
        /// writes just its own properties.
        /// </summary>
        public override void WriteJsonData(ref JsonWriter writer)
        {
            writer.WritePropertyName("BestShotList");
            writer.WriteStartArray();
            foreach (BestShotInfo element in BestShotList)
            {
                writer.WriteStartObject();
                element.WriteJsonData(ref writer);
                writer.WriteEndObject();
            }
            writer.WriteEndArray();

            writer.WritePropertyName("ParentUuid");
            writer.WriteValue(ParentUuid);
            writer.WritePropertyName("Uuid");
            writer.WriteValue(Uuid);
            writer.WritePropertyName("TypeName");
            writer.WriteValue(TypeName);
        }

        [Serializable]
        public class BestShotInfo
        {
            [MessageDistributor(MessageType.Command)]
            public Guid CameraUuid;
            [MessageDistributor(MessageType.Command)]
            public string ObjectId;
            [MessageDistributor(MessageType.Command)]
            public int ImageId;
            [MessageDistributor(MessageType.Command)]
            public long Utc;
            [MessageDistributor(MessageType.Command)]
            public ulong Timestamp;
            [MessageDistributor(MessageType.Command)]
            public int TrackId;
            [MessageDistributor(MessageType.Command)]
            public string ObjectType;
            [MessageDistributor(MessageType.Command)]
            public MetadataBestShot Bestshot;

            [MessageDistributor(MessageType.Command)]
            public string RequestImageURL = string.Empty;

            /// <summary>
            /// The Bestshot field is not written by this method, so it does not appear in this
            /// JSON.
            /// </summary>
            public void WriteJsonData(ref JsonWriter writer)
            {
                writer.WritePropertyName("CameraUuid");
                writer.WriteValue(CameraUuid);
                writer.WritePropertyName("ObjectId");
                writer.WriteValue(ObjectId);
                writer.WritePropertyName("Utc");
                writer.WriteValue(Utc);
                writer.WritePropertyName("Timestamp");
                writer.WriteValue(Timestamp);
                writer.WritePropertyName("ImageId");
                writer.WriteValue(ImageId);
                writer.WritePropertyName("TrackId");
                writer.WriteValue(TrackId);
                writer.WritePropertyName("ObjectType");
                writer.WriteValue(ObjectType);
                writer.WritePropertyName("RequestImageURL");
                writer.WriteValue(RequestImageURL);
            }

            public string GetKey()
            {
                if (RequestImageURL == string.Empty)
                {
                    // For example, ObjectId "7", Utc 1000 and Timestamp 5 give "7_1000_5_"
                    // followed by the camera Guid text.
                    return ObjectId + "_" + Utc + "_" + Timestamp + "_" + CameraUuid;
                }
                else
                {
                    // A null URL is not equal to string.Empty, so it also lands here and gives "_"
                    // plus ImageId.
                    return RequestImageURL + "_" + ImageId;
                }

            }
        }
    }
}
