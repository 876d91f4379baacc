using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure.Json;
using Newtonsoft.Json;
using mediaserver.weldelor.objects;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    // Types that 016 also defines: the 016 copy is built (README).
#if TWIN_OF_016
    /// <summary>
    /// Command object carrying best-shot search results; its list is written to JSON by
    /// WriteJsonData below rather than by attribute-driven serialization alone.
    /// </summary>
    [Serializable]
    public class SearchBestShot : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        public List<BestShotInfo> BestShotList = new List<BestShotInfo>() ;

        public SearchBestShot()
            : base(ObjectType.COMMAND)
        {
        }

        #region Wrting Json

        /// <summary>
        /// Writes the base properties first, then TypeName and the BestShotList array. The caller
        /// owns the enclosing object, so this method writes only property/value pairs.
        /// </summary>
        public override void WriteJsonData(ref JsonWriter writer)
        {
            base.WriteJsonData(ref writer);

            writer.WritePropertyName("TypeName");
            writer.WriteValue(TypeName);

            writer.WritePropertyName("BestShotList");
            writer.WriteStartArray();

            // Each item is wrapped in its own start/end object here, because
            // BestShotInfo.WriteJsonData writes bare properties. An empty list still produces an
            // empty array.
            foreach (BestShotInfo item in BestShotList)
            {
                writer.WriteStartObject();
                item.WriteJsonData(ref writer);
                writer.WriteEndObject();
            }

            writer.WriteEndArray();
        }


        #endregion Wrting Json

        /// <summary>
        /// One best-shot hit. Field order in WriteJsonData fixes the JSON property order that
        /// readers see.
        /// </summary>
        [Serializable]
        public class BestShotInfo
        {
            /// <summary>
            /// The field name differs from the JSON name, so the JsonProperty attribute and the
            /// hand-written name below must stay the same string.
            /// </summary>
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("RequestImageURL")]
            public string m_strRequestImageURL = "";

            [MessageDistributor(MessageType.Command)]
            public int  ImageId ;

            [MessageDistributor(MessageType.Command)]
            public Guid CameraUuid;

            [MessageDistributor(MessageType.Command)]
            public string ObjectId;

            [MessageDistributor(MessageType.Command)]
            public long Utc;

            [MessageDistributor(MessageType.Command)]
            public ulong Timestamp;


            [MessageDistributor(MessageType.Command)]
            public int TrackId;

            [MessageDistributor(MessageType.Command)]
            public string ObjectType;

            [MessageDistributor(MessageType.Command)]
            public MetadataBestShot Bestshot = new MetadataBestShot();

            /// <summary>
            /// Writes properties only, without start or end object; the caller supplies the
            /// enclosing braces.
            /// </summary>
            public void WriteJsonData(ref JsonWriter writer)
            {
                writer.WritePropertyName("RequestImageURL");
                writer.WriteValue(m_strRequestImageURL);

                writer.WritePropertyName("ImageId");
                writer.WriteValue(ImageId);

                writer.WritePropertyName("CameraUuid");
                writer.WriteValue(CameraUuid);

                writer.WritePropertyName("ObjectId");
                // A null ObjectId or ObjectType is written as a JSON null value.
                writer.WriteValue(ObjectId);

                writer.WritePropertyName("Utc");
                writer.WriteValue(Utc);

                writer.WritePropertyName("Timestamp");
                writer.WriteValue(Timestamp);

                writer.WritePropertyName("TrackId");
                writer.WriteValue(TrackId);

                writer.WritePropertyName("ObjectType");
                writer.WriteValue(ObjectType);

                // Bestshot is also written without braces of its own, so the object wrapper is
                // opened and closed here around its call.
                writer.WritePropertyName("Bestshot");
                writer.WriteStartObject();
                Bestshot.WriteJsonData(ref writer);
                writer.WriteEndObject();
            }
        }
    }

    /// <summary>
    /// Best-shot search narrowed to one camera and a time window. StartTime and EndTime are
    /// unsigned, so negative values cannot be expressed.
    /// </summary>
    [Serializable]
    public class SearchBestShotTimeRange : BaseObject
    {
        /// <summary>
        /// new Guid() is Guid.Empty until a camera is assigned.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public Guid CameraUuid = new Guid();

        [MessageDistributor(MessageType.Command)]
        public string ObjectId;

        [MessageDistributor(MessageType.Command)]
        public long Utc;

        [MessageDistributor(MessageType.Command)]
        public ulong Timestamp;

        [MessageDistributor(MessageType.Command)]
        public int TrackId;

        [MessageDistributor(MessageType.Command)]
        public ulong StartTime;

        [MessageDistributor(MessageType.Command)]
        public ulong EndTime;

        public SearchBestShotTimeRange()
            : base(ObjectType.COMMAND)
        {
        }
    }

    /// <summary>
    /// Face-recognition search by uploaded image. Image holds the raw bytes and is null until set.
    /// </summary>
    [Serializable]
    public class SearchFRImageUpload : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        public byte [] Image;
        
        [MessageDistributor(MessageType.Command)]
        public List<SearchResult> ResultList = new List<SearchResult>();

        public SearchFRImageUpload()
            : base(ObjectType.COMMAND)
        {
        }

        /// <summary>
        /// One match in the uploaded image. The four X/Y pairs are the corners of the matched
        /// region.
        /// </summary>
        [Serializable]
        public class SearchResult
        {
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
            [MessageDistributor(MessageType.Command)]
            public int X1;
            [MessageDistributor(MessageType.Command)]
            public int Y1;
            [MessageDistributor(MessageType.Command)]
            public int X2;
            [MessageDistributor(MessageType.Command)]
            public int Y2;
            [MessageDistributor(MessageType.Command)]
            public int X3;
            [MessageDistributor(MessageType.Command)]
            public int Y3;
            [MessageDistributor(MessageType.Command)]
            public int X4;
            [MessageDistributor(MessageType.Command)]
            public int Y4;
        }
    }


    /// <summary>
    /// Face-recognition image library, organised as groups that each contain images.
    /// </summary>
    public class SearchFRImageLibrary : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        public List<ImageGroup> ImageGroupList = new List<ImageGroup>();


        public SearchFRImageLibrary() : base(ObjectType.COMMAND) { }

        [Serializable]
        public class LibraryImage
        {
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


        [Serializable]
        public class ImageGroup
        {
            [MessageDistributor(MessageType.Command)]
            public int GroupID;

            [MessageDistributor(MessageType.Command)]
            public string GroupName;

            [MessageDistributor(MessageType.Command)]
            public List<LibraryImage> ImageList = new List<LibraryImage>();
        }
    }
#endif

    /// <summary>
    /// Status report from a mobile device: modem, position, temperatures and HDD totals.
    /// </summary>
    [Serializable]
    public class DeviceMobileInfo : BaseObject
    {
        [MessageDistributor(MessageType.Command)]
        public MODEM_SIGNAL ModemSignal;

        [MessageDistributor(MessageType.Command)]
        public MODEM_MODE ModemMode;

        [MessageDistributor(MessageType.Command)]
        public double Latitude;

        [MessageDistributor(MessageType.Command)]
        public double Longitude;

        [MessageDistributor(MessageType.Command)]
        public double Celcuis;

        [MessageDistributor(MessageType.Command)]
        public double Farenheit;

        [MessageDistributor(MessageType.Command)]
        public uint HddTotal;

        /// <summary>
        /// Holds one entry per storage, reported through the JSON names given on the nested fields.
        /// </summary>
        [MessageDistributor(MessageType.Command)]
        public List<DeviceHddTemperature> m_lstHddTemperatureList = new List<DeviceHddTemperature>();
        [Serializable]
        public class DeviceHddTemperature
        {
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Storage")]
            public uint m_nStorage;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Celcuis")]
            public double m_nCelcuis;
            [MessageDistributor(MessageType.Command)]
            [JsonProperty("Farenheit")]
            public double m_nFarenheit;
        }
    }
}
