/*
 * Writes detection metadata as JSON by hand, one class at a time, through a shared Newtonsoft
 * JsonWriter. MetadataObject opens a nested object for Shape and for Bestshot and closes it after
 * each, and MetadataBestShot does the same for its transformation and bounding box. Each
 * WriteJsonData writes only property name and value pairs, so the caller must already have opened
 * a JSON object on the writer and must close it afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    #region Packet_MetadataSchema
    [Serializable()]
    public class MetadataObjectShape
    {
        [MessageDistributor(MessageType.Command)]public string ObjectID = "";
        [MessageDistributor(MessageType.Command)]public long Utc;
        [MessageDistributor(MessageType.Command)]public UInt64 Timestamp;

        /// <summary>
        /// Writes Utc, Timestamp, then ObjectID, which is not the order the fields are declared in;
        /// anything that reads by position must follow this order.
        /// </summary>
        public virtual void WriteJsonData(ref JsonWriter writer)
        {
            writer.WritePropertyName("Utc");
            writer.WriteValue(Utc);

            writer.WritePropertyName("Timestamp");
            writer.WriteValue(Timestamp);

            writer.WritePropertyName("ObjectID");
            writer.WriteValue(ObjectID);

        }

    }

    [Serializable()]
    public class MetadataBestShot
    {

        [Serializable()]
        public class MetadataTransformation
        {
            [MessageDistributor(MessageType.Command)]public float TranslateX;
            [MessageDistributor(MessageType.Command)]public float TranslateY;
            [MessageDistributor(MessageType.Command)]public float ScaleX;
            [MessageDistributor(MessageType.Command)]public float ScaleY;
            /// <summary>
            /// Writes the four values as plain numbers; the caller opens and closes the enclosing
            /// object.
            /// </summary>
            public virtual void WriteJsonData(ref JsonWriter writer)
            {
                writer.WritePropertyName("TranslateX");
                writer.WriteValue(TranslateX);

                writer.WritePropertyName("TranslateY");
                writer.WriteValue(TranslateY);

                writer.WritePropertyName("ScaleX");
                writer.WriteValue(ScaleX);

                writer.WritePropertyName("ScaleY");
                writer.WriteValue(ScaleY);
            }
        }

        [Serializable()]
        public class BoundingBox
        {
            [MessageDistributor(MessageType.Command)]public float Left;
            [MessageDistributor(MessageType.Command)]public float Top;
            [MessageDistributor(MessageType.Command)]public float Right;
            [MessageDistributor(MessageType.Command)]public float Bottom;

            /// <summary>
            /// Writes the edges in the order Left, Top, Right, Bottom, with no check that Left is
            /// below Right or Top below Bottom.
            /// </summary>
            public virtual void WriteJsonData(ref JsonWriter writer)
            {
                writer.WritePropertyName("Left");
                writer.WriteValue(Left);

                writer.WritePropertyName("Top");
                writer.WriteValue(Top);

                writer.WritePropertyName("Right");
                writer.WriteValue(Right);

                writer.WritePropertyName("Bottom");
                writer.WriteValue(Bottom);

            }
        }

        [MessageDistributor(MessageType.Command)]public bool IsDetectionShot;
        [MessageDistributor(MessageType.Command)]public long IssueTime;
        [MessageDistributor(MessageType.Command)]public CODEC_TYPE Codec;
        [MessageDistributor(MessageType.Command)]public ushort Width;
        [MessageDistributor(MessageType.Command)]public ushort Height;
        /// <summary>
        /// Written only when Size is above zero, and Newtonsoft writes a byte array as a base64
        /// string.
        /// </summary>
        [MessageDistributor(MessageType.Command)]public byte[] Bin;
        [MessageDistributor(MessageType.Command)]public UInt64 Size;

        [MessageDistributor(MessageType.Command)]public MetadataTransformation DetectionShotTransformation = new MetadataTransformation();
        [MessageDistributor(MessageType.Command)]public BoundingBox DetectionShotBoundingBox = new BoundingBox();

        /// <summary>
        /// IsDetectionShot is written last even though it is declared first.
        /// </summary>
        public virtual void WriteJsonData(ref JsonWriter writer)
        {
            writer.WritePropertyName("IssueTime");
            writer.WriteValue(IssueTime);

            writer.WritePropertyName("Codec");
            writer.WriteValue(Codec);

            writer.WritePropertyName("Width");
            writer.WriteValue(Width);

            writer.WritePropertyName("Height");
            writer.WriteValue(Height);

            // Bin is skipped unless both conditions hold. With Size 0 and a non-null Bin, nothing
            // is written for Bin. With Size 1024 and a null Bin, nothing is written for Bin
            // either. Size itself is written in every case.
            if (Size > 0 && Bin != null)
            {
                writer.WritePropertyName("Bin"); writer.WriteValue(Bin);
            }

            writer.WritePropertyName("Size");
            writer.WriteValue(Size);

            writer.WritePropertyName("DetectionShotTransformation");
            // Both nested members are written through their own WriteJsonData, and those methods
            // write only properties, so this method wraps each one in start and end object calls.
            writer.WriteStartObject();
            DetectionShotTransformation.WriteJsonData(ref writer);
            writer.WriteEndObject();

            writer.WritePropertyName("DetectionShotBoundingBox");
            writer.WriteStartObject();
            DetectionShotBoundingBox.WriteJsonData(ref writer);
            writer.WriteEndObject();

            writer.WritePropertyName("IsDetectionShot");
            writer.WriteValue(IsDetectionShot);
        }
    }
    [Serializable()]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class MetadataObject
    {
        /// <summary>
        /// Starts non-null, and WriteJsonData dereferences it without a check, so it must stay
        /// non-null.
        /// </summary>
        [MessageDistributor(MessageType.Command)]public MetadataObjectShape Shape = new MetadataObjectShape();
        [MessageDistributor(MessageType.Command)]public MetadataBestShot Bestshot = new MetadataBestShot();

        /// <summary>
        /// Uses the runtime type, so a subclass reports its own class name without overriding this.
        /// It is not part of the output of WriteJsonData.
        /// </summary>
        public virtual string TypeName => GetType().Name;

        /// <summary>
        /// Emits Shape before Bestshot, each as a nested object under its own property name.
        /// </summary>
        public virtual void WriteJsonData(ref JsonWriter writer)
        {
            writer.WritePropertyName("Shape");
            writer.WriteStartObject();
            Shape.WriteJsonData(ref writer);
            writer.WriteEndObject();
            writer.WritePropertyName("Bestshot");
            writer.WriteStartObject();
            Bestshot.WriteJsonData(ref writer);
            writer.WriteEndObject();

        }

    }
    #endregion

}
