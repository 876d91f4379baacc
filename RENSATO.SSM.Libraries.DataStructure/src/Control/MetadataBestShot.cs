/*
 * Plain data record for one best-shot image: an issue time, a codec, a 16-bit width and height, a
 * byte array Bin and a separate 64-bit Size.
 */
using System;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class MetadataBestShot
    {

        /// <summary>
        /// For the four typed kinds, AISearchReport.UtcTime treats zero as unset and falls back to
        /// the shape's Utc.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command)]
        public long IssueTime;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public CODEC_TYPE Codec;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public UInt16 Width;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public UInt16 Height;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public byte[] Bin;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public UInt64 Size;
    }
}
