/*
 * Holds an object's shape data: a long Utc value, a 64-bit Timestamp starting at 0 and an ObjectID
 * starting empty. It also declares a nested transformation type with translate and scale floats.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class MetadataObjectShape
    {
        [Serializable()]
        public class MetadataTransformation
        {
            [Json.MessageDistributor(Json.MessageType.Command)]
            public float TranslateX;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public float TranslateY;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public float ScaleX;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public float ScaleY;
        }

        /// <summary>
        /// AISearchReport.UtcTime returns this value when the best shot's IssueTime is 0.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command)]
        public long Utc;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public UInt64 Timestamp= 0;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public string ObjectID = "";
    }

}
