/*
 * Command message for AI object search. It carries a time range, object-kind flags, a track ID, a
 * camera list, one metadata template per kind and a list of AISearchReport results. Each report
 * holds human, face, vehicle and license plate metadata plus a JSON-ignored face-recognition slot.
 * The report's flags choose which slot UtcTime, MetadataObject, Shape, BestShot and AttributesText
 * read. These accessors test the flags in one fixed order (human, face, vehicle, license plate,
 * face recognition), so the first set flag wins.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class SearchAI : BaseObj
    {
        /// <summary>
        /// Writes the ids, TypeName and the Command members as property pairs into an object the
        /// caller has opened; the MediaServer line sends search results this way.
        /// </summary>
        public override void WriteJsonData(ref JsonWriter writer)
        {
            // The base call runs first so the ids and TypeName come before the members in the open
            // object.
            base.WriteJsonData(ref writer);
            // Only members marked with MessageType.Command are written, which here covers every
            // search-level field and the report list.
            WriteDistributedMembers(ref writer, Json.MessageType.Command);
        }

        /// <summary>
        /// Human attributes, each a list of string values that starts empty; Shape and Bestshot
        /// come from MetadataObject.
        /// </summary>
        [Serializable()]
        public class MetadataObjectHuman : MetadataObject
        {
            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> Gender = new List<string>();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> UpperColors = new List<string>();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> UpperCloth = new List<string>();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> LowerColors = new List<string>();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> LowerCloth = new List<string>();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> Hat = new List<string>();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> Bag = new List<string>();
        }

        /// <summary>
        /// Face attributes as string lists that start empty; Gender and Hat reuse the human names
        /// but are separate lists.
        /// </summary>
        [Serializable()]
        public class MetadataObjectFace : MetadataObject
        {
            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> Gender = new List<string>();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> Age = new List<string>();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> Hat = new List<string>();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> Glasses = new List<string>();
            
            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> Mask = new List<string>();
        }

        /// <summary>
        /// Vehicle type and color values, as string lists that start empty.
        /// </summary>
        [Serializable()]
        public class MetadataObjectVehicle : MetadataObject
        {
            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> Type = new List<string>();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public List<string> Colors = new List<string>();
        }

        /// <summary>
        /// Holds a single Text string, unlike the list-valued kinds, and it starts null rather than
        /// empty.
        /// </summary>
        [Serializable()]
        public class MetadataObjectLicensePlate : MetadataObject
        {
            [Json.MessageDistributor(Json.MessageType.Command)]
            public string Text;
        }

        /// <summary>
        /// One search hit for a camera and track. JsonIgnore members, including IsFaceRecognition
        /// and FaceRecognition, are skipped by Newtonsoft serialization. As a result, a report read
        /// back from JSON falls through to the no-flag results unless one of the four typed flags
        /// is set.
        /// </summary>
        [Serializable()]
        public class AISearchReport
        {
            /// <summary>
            /// Kept out of JSON, so a report read from JSON leaves it Guid.Empty.
            /// </summary>
            [JsonIgnore]
            public Guid ServerUuid;

            /// <summary>
            /// Has no JsonIgnore, so default Newtonsoft serialization writes this get-only
            /// property, but on reading there is no setter and it is recomputed from the flags.
            /// Example: with IsHuman and IsFace both true, Human's time is returned and Face's is
            /// never looked at.
            /// </summary>
            public long UtcTime
            {
                get
                {
                    // Each of the four typed branches needs its member non-null while its flag is
                    // set.
                    if (IsHuman)
                    {
                        // A zero IssueTime counts as no best-shot time. Example: IsHuman true,
                        // Human.Bestshot.IssueTime 0 and Human.Shape.Utc 500 returns 500; with
                        // IssueTime 900 it returns 900.
                        if (Human.Bestshot.IssueTime == 0)
                        {
                            return Human.Shape.Utc;
                        }
                        else
                        {
                            return Human.Bestshot.IssueTime;
                        }
                    }
                    else if (IsFace)
                    {
                        if (Face.Bestshot.IssueTime == 0)
                        {
                            return Face.Shape.Utc;
                        }
                        else
                        {
                            return Face.Bestshot.IssueTime;
                        }
                    }
                    else if (IsVehicle)
                    {
                        if (Vehicle.Bestshot.IssueTime == 0)
                        {
                            return Vehicle.Shape.Utc;
                        }
                        else
                        {
                            return Vehicle.Bestshot.IssueTime;
                        }
                    }
                    else if (IsLicensePlate)
                    {
                        if (LicensePlate.Bestshot.IssueTime == 0)
                        {
                            return LicensePlate.Shape.Utc;
                        }
                        else
                        {
                            return LicensePlate.Bestshot.IssueTime;
                        }
                    }
                    else if (IsFaceRecognition && FaceRecognition != null)
                    {
                        // Face recognition has no Shape.Utc fallback, so a zero IssueTime comes
                        // back as 0.
                        return FaceRecognition.Bestshot.IssueTime;
                    }
                    else
                    {
                        // Reached when no flag is set, or when face recognition is flagged but
                        // FaceRecognition is null.
                        return 0;
                    }
                }
            }

            [Json.MessageDistributor(Json.MessageType.Command)]
            public Guid CameraUuid;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public int TrackID;

            /// <summary>
            /// Starts empty; nothing in this class compares it with the Is flags, which alone drive
            /// the accessors.
            /// </summary>
            [Json.MessageDistributor(Json.MessageType.Command)]
            public string ObjectType = "";

            [Json.MessageDistributor(Json.MessageType.Command)]
            public bool IsBestShot;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public bool IsHuman;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public bool IsFace;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public bool IsVehicle;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public bool IsLicensePlate;

            /// <summary>
            /// Has no Command mark and is JsonIgnore, so a report read back from JSON has it false
            /// and skips the face-recognition branch of every accessor.
            /// </summary>
            [JsonIgnore]
            public bool IsFaceRecognition;

            /// <summary>
            /// Starts empty and, unlike FaceImageURL, is marked for the Command message.
            /// </summary>
            [Json.MessageDistributor(Json.MessageType.Command)]
            public string ImageURL = "";

            [JsonIgnore]
            public string FaceImageURL = string.Empty;

            [Json.MessageDistributor(Json.MessageType.Command)]
            public MetadataObjectHuman Human = new MetadataObjectHuman();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public MetadataObjectFace Face = new MetadataObjectFace();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public MetadataObjectVehicle Vehicle = new MetadataObjectVehicle();

            [Json.MessageDistributor(Json.MessageType.Command)]
            public MetadataObjectLicensePlate LicensePlate = new MetadataObjectLicensePlate();

            /// <summary>
            /// Starts as a fresh MetadataObject but, unlike the four typed kinds, has no Command
            /// mark.
            /// </summary>
            [JsonIgnore]
            public MetadataObject FaceRecognition = new MetadataObject();

            /// <summary>
            /// Returns the member picked by the first set flag, typed as the MetadataObject base.
            /// With no flag set it returns null, so callers must check before reading Shape or
            /// Bestshot.
            /// </summary>
            [JsonIgnore]
            public MetadataObject MetadataObject
            {
                get
                {
                    if (IsHuman)
                    {
                        return Human;
                    }
                    else if (IsFace)
                    {
                        return Face;
                    }
                    else if (IsVehicle)
                    {
                        return Vehicle;
                    }
                    else if (IsLicensePlate)
                    {
                        return LicensePlate;
                    }
                    else if (IsFaceRecognition)
                    {
                        return FaceRecognition;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Reads the Shape of the member chosen by the same flag order and returns null when no
            /// flag is set. When IsFaceRecognition is set, FaceRecognition must be non-null.
            /// </summary>
            [JsonIgnore]
            public MetadataObjectShape Shape
            {
                get
                {
                    if (IsHuman)
                    {
                        return Human.Shape;
                    }
                    else if (IsFace)
                    {
                        return Face.Shape;
                    }
                    else if (IsVehicle)
                    {
                        return Vehicle.Shape;
                    }
                    else if (IsLicensePlate)
                    {
                        return LicensePlate.Shape;
                    }
                    else if (IsFaceRecognition)
                    {
                        return FaceRecognition.Shape;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Returns the chosen member's Bestshot in the same flag order; it is null with no flag
            /// set, while UtcTime returns 0 in that case.
            /// </summary>
            [JsonIgnore]
            public MetadataBestShot BestShot
            {
                get
                {
                    if (IsHuman)
                    {
                        return Human.Bestshot;
                    }
                    else if (IsFace)
                    {
                        return Face.Bestshot;
                    }
                    else if (IsVehicle)
                    {
                        return Vehicle.Bestshot;
                    }
                    else if (IsLicensePlate)
                    {
                        return LicensePlate.Bestshot;
                    }
                    else if (IsFaceRecognition)
                    {
                        return FaceRecognition.Bestshot;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Cached attribute strings read by AttributesText; they start empty and this class
            /// only reads them.
            /// </summary>
            [JsonIgnore]
            public string humanString = string.Empty;

            [JsonIgnore]
            public string faceString = string.Empty;

            [JsonIgnore]
            public string vehicleString = string.Empty;

            [JsonIgnore]
            public string licensePlateString = string.Empty;

            [JsonIgnore]
            public SearchCaseModel searchCaseModel = new SearchCaseModel();

            [JsonIgnore]
            public int ImageID;

            /// <summary>
            /// Returns the cached string for the first set kind flag; face recognition and no flag
            /// both give an empty string.
            /// </summary>
            [JsonIgnore]
            public string AttributesText
            {
                get
                {
                    if (IsHuman)
                    {
                        return humanString;
                    }
                    else if (IsFace)
                    {
                        return faceString;
                    }
                    else if (IsVehicle)
                    {
                        return vehicleString;
                    }
                    else if (IsLicensePlate)
                    {
                        return licensePlateString;
                    }
                    else if (IsFaceRecognition)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }

            /// <summary>
            /// This and the fields after it are JsonIgnore and carry no Command mark, so they live
            /// only on the in-memory report and start empty or 0.
            /// </summary>
            [JsonIgnore]
            public string bestShotKey = string.Empty;

            [JsonIgnore]
            public int Similarity;

            [JsonIgnore]
            public int searchOptionMatchedCount;
        }

        /// <summary>
        /// Unlike the report's flags, these search-level fields are independent values that no
        /// accessor here reads.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command)]
        public SYSTEM_TIME StartTime;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public SYSTEM_TIME EndTime;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public bool IsHuman;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public bool IsFace;
        [Json.MessageDistributor(Json.MessageType.Command)]
        public bool IsVehicle;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public bool IsLicensePlate;

        [Json.MessageDistributor(Json.MessageType.Command)]
        public int TrackID;

        /// <summary>
        /// Starts empty, as do the four metadata templates below, so none of them is null on a new
        /// object.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command)]
        public List<Guid> CameraUuidList = new List<Guid>();

        [Json.MessageDistributor(Json.MessageType.Command)]
        public MetadataObjectHuman Human = new MetadataObjectHuman();

        [Json.MessageDistributor(Json.MessageType.Command)]
        public MetadataObjectFace Face = new MetadataObjectFace();

        [Json.MessageDistributor(Json.MessageType.Command)]
        public MetadataObjectVehicle Vehicle = new MetadataObjectVehicle();

        [Json.MessageDistributor(Json.MessageType.Command)]
        public MetadataObjectLicensePlate LicensePlate = new MetadataObjectLicensePlate();

        /// <summary>
        /// Each report keeps its own flags and metadata; nothing here copies the search-level flags
        /// or templates into them.
        /// </summary>
        [Json.MessageDistributor(Json.MessageType.Command)]
        public List<AISearchReport> AISearchReportList = new List<AISearchReport>();

        /// <summary>
        /// Tags the object with DATA_TYPE.COMMAND through the BaseObj constructor.
        /// </summary>
        public SearchAI() : base(DATA_TYPE.COMMAND) { }
    }
}
