/*
 * Defines serializable message types carried as commands. Most are plain field containers with a
 * shallow Copy, and one is a metadata XML parser. MetaInfo holds raw metadata as bytes or as a
 * string, chosen by m_XMLType. ParseMetaDataList reads it forward-only with an XmlTextReader,
 * gathering each object's values in locals and storing them in m_dicMetaRect, keyed by object id,
 * when that object's element closes. A closing data block then attaches its event action and state
 * to an already stored entry, while frame-level values such as translate, scale, frame time and
 * rule type land directly on MetaInfo. Set m_XMLType and the matching data before parsing, because
 * results add to the same dictionary across calls instead of replacing it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Diagnostics;

using RENSATO.SSM.Libraries.DataStructure.Json;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// Carries one metadata sample for a media stream: the raw XML plus, after ParseMetaDataList,
    /// the frame-level transform, the frame time and one MetaRect per object id.
    /// </summary>
    [Serializable]
    public class MetaInfo : BaseCommand
    {
        public uint m_nMediaID;
        public uint m_nTimeStamp;
        /// <summary>
        /// Read by the parser only when m_XMLType is typeof(byte[]); m_strMetaData is read only
        /// when it is typeof(string).
        /// </summary>
        public byte[] m_btMetaData;
        public string m_strMetaData;
        /// <summary>
        /// Any Type other than byte[] or string leaves the reader unset, so ParseMetaDataList
        /// returns without changing anything.
        /// </summary>
        public Type m_XMLType = typeof(byte[]);
        /// <summary>
        /// Overwritten only by a tt:Translate element with at least two attributes. Attribute
        /// position, not attribute name, decides which value is width and which is height; m_Scale
        /// follows the same rule.
        /// </summary>
        public SizeF m_Translate = new SizeF(0, 0);
        public SizeF m_Scale = new SizeF(0, 0);
        /// <summary>
        /// Keyed by the object id from tt:Object. When an id is seen again, its box, center, time
        /// and rule ids are updated, but the likelihood and type from the first sighting are kept.
        /// </summary>
        public Dictionary<int, MetaRect> m_dicMetaRect = new Dictionary<int, MetaRect>();
        /// <summary>
        /// Set from the last Area, Line or AlarmInID SimpleItem in the parsed data; -1 together
        /// with NONE means none was seen.
        /// </summary>
        public int m_VAId = -1;
        public VA_TYPE m_VAType = VA_TYPE.NONE;
        /// <summary>
        /// Seconds since the 1970 epoch of the last parsed frame time; a frame stamped one minute
        /// after the epoch gives 60.
        /// </summary>
        public double m_FrameDeviceTime;
        public long m_tDeviceEvent;
        public DateTime localTime;
        public MetaInfo()
        {

        }
        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares the same byte array and the same
        /// dictionary of MetaRect objects. Parsing or Dispose on either instance affects what the
        /// other sees.
        /// </summary>
        public MetaInfo Copy()
        {
            return (MetaInfo)this.MemberwiseClone();
        }
        /// <summary>
        /// Releases the buffer and the dictionary reference. A later ParseMetaDataList that reaches
        /// an object end finds the dictionary null, and the resulting exception is caught and
        /// traced.
        /// </summary>
        public void Dispose()
        {
            if (m_btMetaData != null && m_btMetaData.Length > 0)
            {
                m_btMetaData.Initialize();
                // Shrinks the array to zero length before dropping this instance's reference to
                // it.
                Array.Resize(ref m_btMetaData, 0);
                m_btMetaData = null;
            }

            // Only the dictionary is cleared; the MetaRect objects in it are not disposed, and a
            // shallow copy sharing the dictionary now sees it empty.
            if (m_dicMetaRect != null)
            {
                m_dicMetaRect.Clear();
                m_dicMetaRect = null;
            }
        }


        public enum VA_TYPE
        {
            NONE,
            AREA,
            LINE,
            ALARM_IN,
            MASK
        }

        /// <summary>
        /// Walks the XML node by node. Start elements update either frame-level fields or
        /// per-object locals. A closing tt:Object stores or updates a MetaRect keyed by the current
        /// object id. A closing tt:Data applies the event action and state to the entry whose id
        /// came from an ObjectId item. Any exception ends parsing, and whatever was stored before
        /// it is kept.
        /// </summary>
        public void ParseMetaDataList()
        {
            try
            {
                // Stays null when the selected source is null or empty, which skips the whole read
                // loop.
                XmlTextReader xmlTR = null;
                if (m_XMLType == typeof(byte[]))
                {
                    if (m_btMetaData != null && m_btMetaData.Length > 0)
                    {
                        // Wraps the whole metadata buffer without copying it into a new array.
                        MemoryStream ms = new MemoryStream(m_btMetaData, 0, m_btMetaData.Length);
                        xmlTR = new XmlTextReader(ms);
                    }
                }
                else if (m_XMLType == typeof(string))
                {
                    if (m_strMetaData != null && m_strMetaData.Length > 0)
                    {
                        StringReader sr = new StringReader(m_strMetaData);
                        xmlTR = new XmlTextReader(sr);
                    }
                }

                if (xmlTR != null)
                {
                    // With namespace handling off, prefixed names such as "tt:Object" are compared
                    // as literal strings, so the prefix in the data must match exactly; the null
                    // resolver keeps external resources from being fetched.
                    xmlTR.Namespaces = false;
                    xmlTR.XmlResolver = null;

                    // These locals carry over from one object to the next. Only the object id is
                    // reset at each object end, and the rule ids, ObjectId link, action and state
                    // at each data end, so an object without its own bounding box keeps the
                    // previous object's box.
                    int nObjectID = -1;
                    float fLikelihood = 0;

                    string strType = "";

                    List<int> lstIVRuleID = null;
                    RectangleF rectBoundingBox = new RectangleF(0, 0, 0, 0);
                    PointF posCenterOfGravity = new PointF(0, 0);
                    // Defaults to the time of parsing when no tt:Frame element appears before an
                    // object closes.
                    DateTime dt = DateTime.Now;
                    bool bState = false;
                    // Holds the id from an ObjectId SimpleItem, which links the next closing
                    // tt:Data to a stored MetaRect; -1 means no link.
                    int Sim = -1;

                    MetaRect.EVT_TYPE Eve_Type = MetaRect.EVT_TYPE.NONE;

                    // True only between the start and end of tt:Class, so a tt:Type outside a
                    // class element is ignored.
                    bool is_class = false;


                    while (xmlTR.Read())
                    {
                        // Cleared only for tt:POSData, which makes the loop stop after the switch.
                        bool bDetected = true;
                        switch (xmlTR.NodeType)
                        {
                            case XmlNodeType.Element:

                                // Reading stops at the first tt:POSData element; nodes after it
                                // are never seen, but entries already stored remain.
                                if (xmlTR.Name == "tt:POSData")
                                {
                                    bDetected = false;
                                    break;
                                }
                                else if (xmlTR.Name == "tt:Translate" && xmlTR.AttributeCount >= 2)
                                {
                                    // float.Parse uses the current culture, and a malformed value
                                    // throws into the outer catch, ending the parse at this point.
                                    m_Translate.Width = float.Parse(xmlTR.GetAttribute(0));
                                    m_Translate.Height = float.Parse(xmlTR.GetAttribute(1));
                                }
                                else if (xmlTR.Name == "tt:Scale" && xmlTR.AttributeCount >= 2)
                                {
                                    m_Scale.Width = float.Parse(xmlTR.GetAttribute(0));
                                    m_Scale.Height = float.Parse(xmlTR.GetAttribute(1));
                                }
                                else if (xmlTR.Name == "tt:Object" && xmlTR.AttributeCount >= 1)
                                {
                                    Int64 temp;
                                    // A numeric id is narrowed from Int64 to int. A non-numeric id
                                    // takes the previous id plus one, and because the id is reset
                                    // to -1 at every object end, this normally yields 0.
                                    if (Int64.TryParse(xmlTR.GetAttribute(0), out temp))
                                    {
                                        nObjectID = (int)temp;
                                    }
                                    else
                                    {
                                        nObjectID++;
                                    }

                                }
                                else if (xmlTR.Name == "tt:Frame" && xmlTR.AttributeCount >= 1)
                                {
                                    string strFrameDateTime = xmlTR.GetAttribute(0);

                                    try
                                    {
                                        // Expects milliseconds and a trailing Z; RoundtripKind
                                        // keeps the parsed value marked as UTC.
                                        dt = DateTime.ParseExact(strFrameDateTime,
                                                                           "yyyy-MM-ddTHH:mm:ss.fffZ",
                                                                           System.Globalization.CultureInfo.InvariantCulture,
                                                                            System.Globalization.DateTimeStyles.RoundtripKind);
                                        m_FrameDeviceTime = (dt - new DateTime(1970, 1, 1)).TotalSeconds;
                                    }
                                    catch (FormatException)
                                    {
                                        // The fallback deletes the 'T' and everything from the
                                        // first '.' onward, then parses with the current culture.
                                        // A string with no 'T' or no '.' makes Remove throw, which
                                        // the outer catch handles.
                                        strFrameDateTime = strFrameDateTime.Remove(strFrameDateTime.IndexOf('T'), 1);
                                        strFrameDateTime = strFrameDateTime.Remove(strFrameDateTime.IndexOf('.'));

                                        dt = DateTime.ParseExact(strFrameDateTime,
                                                                           "yyyy-MM-ddHH:mm:ss",
                                                                           null);
                                        m_FrameDeviceTime = (dt - new DateTime(1970, 1, 1)).TotalSeconds;
                                    }
                                }
                                else if (xmlTR.Name == "tt:BoundingBox" && xmlTR.AttributeCount >= 4)
                                {
                                    // The four attributes are read as two corner points and turned
                                    // into origin plus size: corners 0.1, 0.2 and 0.5, 0.6 give
                                    // width 0.4 and height 0.4.
                                    rectBoundingBox.X = float.Parse(xmlTR.GetAttribute(0));
                                    rectBoundingBox.Y = float.Parse(xmlTR.GetAttribute(1));
                                    rectBoundingBox.Width = float.Parse(xmlTR.GetAttribute(2)) - float.Parse(xmlTR.GetAttribute(0));
                                    rectBoundingBox.Height = float.Parse(xmlTR.GetAttribute(3)) - float.Parse(xmlTR.GetAttribute(1));

                                }
                                else if (xmlTR.Name == "tt:Class")
                                {
                                    is_class = true;
                                }

                                else if (xmlTR.Name == "tt:Type" && is_class == true)
                                {
                                    if (xmlTR.AttributeCount >= 1)
                                    {
                                        fLikelihood = float.Parse(xmlTR.GetAttribute(0));
                                        // Advances to the element's text node, whose value is
                                        // stored in lowercase as the object type; the first
                                        // attribute, when present, is taken as the likelihood.
                                        xmlTR.Read();
                                        strType = xmlTR.Value.ToLower();
                                    }
                                    else
                                    {
                                        xmlTR.Read();
                                        strType = xmlTR.Value.ToLower();
                                    }
                                }


                                else if (xmlTR.Name == "tt:CenterOfGravity" && xmlTR.AttributeCount >= 2)
                                {
                                    posCenterOfGravity.X = float.Parse(xmlTR.GetAttribute(0));
                                    posCenterOfGravity.Y = float.Parse(xmlTR.GetAttribute(1));
                                }
                                else if (xmlTR.Name == "tt:SimpleItemDescription" && xmlTR.AttributeCount >= 2)
                                {
                                    // Only a description named ROIID is used; its comma-separated
                                    // value, such as "1,3", becomes the list [1, 3], and a
                                    // non-integer entry throws into the outer catch.
                                    if (xmlTR.GetAttribute(0) == "ROIID")
                                        lstIVRuleID = xmlTR.GetAttribute(1).Split(',').Select(id => int.Parse(id)).ToList();
                                }
                                else if (xmlTR.Name == "tt:SimpleItem" && xmlTR.AttributeCount >= 2)
                                {
                                    string strItemType = xmlTR.GetAttribute(0);

                                    // These three kinds set the frame-level rule type and id; when
                                    // several appear, the last one wins.
                                    if (strItemType == "Area")
                                    {
                                        m_VAType = VA_TYPE.AREA;
                                        m_VAId = int.Parse(xmlTR.GetAttribute(1));
                                    }
                                    else if (strItemType == "Line")
                                    {
                                        m_VAType = VA_TYPE.LINE;
                                        m_VAId = int.Parse(xmlTR.GetAttribute(1));
                                    }
                                    else if (strItemType == "AlarmInID")
                                    {
                                        m_VAType = VA_TYPE.ALARM_IN;
                                        m_VAId = int.Parse(xmlTR.GetAttribute(1));
                                    }

                                    // Only the exact lowercase text "true" sets the state; any
                                    // other value clears it.
                                    if (strItemType == "State")
                                    {
                                        if (xmlTR.GetAttribute(1) == "true")
                                        {
                                            bState = true;
                                        }
                                        else
                                        {
                                            bState = false;
                                        }
                                    }


                                    // Names the object that the enclosing data block refers to,
                                    // used when tt:Data closes.
                                    if (strItemType == "ObjectId")
                                    {
                                        Sim = int.Parse(xmlTR.GetAttribute(1));

                                    }
                                    if (strItemType == "Action")
                                    {
                                        string action = xmlTR.GetAttribute(1);

                                        // An action text other than these four leaves the current
                                        // event type unchanged.
                                        if (action == "Enter")
                                            Eve_Type = MetaRect.EVT_TYPE.ENTER;

                                        else if (action == "Exit")
                                            Eve_Type = MetaRect.EVT_TYPE.EXIT;

                                        else if (action == "Left")
                                            Eve_Type = MetaRect.EVT_TYPE.LEFT;

                                        else if (action == "Right")
                                            Eve_Type = MetaRect.EVT_TYPE.RIGHT;
                                    }
                                }
                                break;
                            case XmlNodeType.EndElement:
                                // Leaving the class element stops later tt:Type elements from
                                // overwriting the type.
                                if (xmlTR.Name == "tt:Class")
                                {
                                    is_class = false;
                                }
                                if (xmlTR.Name == "tt:Object")
                                {
                                    MetaRect metaRect = null;
                                    // TryGetValue leaves metaRect null when this id has not been
                                    // stored yet, which chooses the create branch.
                                    m_dicMetaRect.TryGetValue(nObjectID, out metaRect);

                                    if (metaRect != null)
                                    {
                                        // The four updated fields are assigned under a lock on the
                                        // entry itself, so code that locks the same MetaRect sees
                                        // them change together.
                                        lock (metaRect)
                                        {
                                            metaRect.m_rectBoundingBox = rectBoundingBox;
                                            metaRect.m_posCenterOfGravity = posCenterOfGravity;
                                            metaRect.m_tDateTime = dt;
                                            metaRect.m_lstIVRuleID = lstIVRuleID;
                                        }
                                    }
                                    else
                                    {
                                        // Likelihood and type are set only when an entry is
                                        // created, never on later updates of the same id.
                                        metaRect = new MetaRect();
                                        metaRect.m_nObjectID = nObjectID;
                                        metaRect.m_rectBoundingBox = rectBoundingBox;
                                        metaRect.m_posCenterOfGravity = posCenterOfGravity;
                                        metaRect.m_tDateTime = dt;
                                        metaRect.m_lstIVRuleID = lstIVRuleID;
                                        metaRect.m_fLikelihood = fLikelihood;
                                        metaRect.m_strObjectType = strType;

                                        m_dicMetaRect.Add(nObjectID, metaRect);
                                    }
                                    // Resetting to -1 makes the next non-numeric object id count
                                    // up to 0.
                                    nObjectID = -1;
                                }
                                else if (xmlTR.Name == "tt:Data")
                                {
                                    MetaRect metaRect = null;
                                    // Event data reaches an entry only if that object was stored
                                    // earlier, in this parse or a previous one; a data block whose
                                    // ObjectId has no entry is dropped.
                                    m_dicMetaRect.TryGetValue(Sim, out metaRect);

                                    if (metaRect != null)
                                    {
                                        metaRect.m_nEvent_Type = Eve_Type;
                                        metaRect.m_bState = bState;

                                    }
                                    // Clears the per-event values so that one data block's action,
                                    // state and rule ids do not carry into the next block.
                                    Sim = -1;
                                    lstIVRuleID = null;
                                    Eve_Type = MetaRect.EVT_TYPE.NONE;
                                    bState = false;
                                }
                                break;

                        }

                        // Leaves the read loop entirely; the break inside the switch only leaves
                        // the switch.
                        if (bDetected == false)
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Logs the message and stack trace and swallows the exception, so the caller gets
                // no signal that parsing ended early.
                Trace.WriteLine("[EXCEPTION]MetaData Parsing : " + e.Message + "\n위치: " + e.StackTrace);

            }
        }
    }
    /// <summary>
    /// One detected object as filled in by MetaInfo.ParseMetaDataList: its location, classification
    /// and the latest event applied to it.
    /// </summary>
    [Serializable]
    public class MetaRect : BaseCommand
    {
        public int m_nObjectID = -1;
        /// <summary>
        /// The parser replaces this default empty list with whatever ROIID list was current, which
        /// may be null when none was seen.
        /// </summary>
        public List<int> m_lstIVRuleID = new List<int>();

        /// <summary>
        /// Holds origin plus size, computed from the corner coordinates in the metadata.
        /// </summary>
        public RectangleF m_rectBoundingBox = new RectangleF(0, 0, 0, 0);
        public PointF m_posCenterOfGravity = new PointF(0, 0);


        /// <summary>
        /// Set, together with m_bState, only when a data block whose ObjectId matches m_nObjectID
        /// closes.
        /// </summary>
        public EVT_TYPE m_nEvent_Type = EVT_TYPE.NONE;
        public bool m_bState = false;

        public DateTime m_tDateTime;
        public float m_fLikelihood;
        /// <summary>
        /// Stored in lowercase by the parser.
        /// </summary>
        public string m_strObjectType;

        public enum EVT_TYPE
        {
            NONE,
            ENTER,
            EXIT,
            LEFT,
            RIGHT
        }

        public MetaRect()
        {

        }

        public void Dispose()
        {

        }
    };
    /// <summary>
    /// Rule data with counts, polygon points and an object reference; the code here only holds
    /// values and adds no behavior.
    /// </summary>
    [Serializable]
    public class MetaRule : BaseCommand
    {
        public int m_InCount;
        public int m_nOutCount;

        public Point[] m_arrPoints;

        public VA_TYPE m_nRule_Type = VA_TYPE.NONE;
        public int m_nObjectID = -1;
        public PointF m_posCenterOfGravity = new PointF(0, 0);

        public enum VA_TYPE
        {
            NONE,
            COUNT
        }
        public MetaRule()
        {

        }


        public void Dispose()
        {

        }
    };
    /// <summary>
    /// Container for a channel's analytics polygons and the session ids it relates to.
    /// </summary>
    [Serializable]
    public class VAMMetaInfo : BaseCommand
    {
        public ushort m_nCh;
        public uint m_nMediaID;
        public uint m_nEventTime;
        public List<PolygonInfo> m_lstPolygonInfo = new List<PolygonInfo>();
        public List<uint> m_lstSessID = new List<uint>();

        public VAMMetaInfo()
        {

        }

        /// <summary>
        /// Shallow copy: both instances share the same polygon and session lists.
        /// </summary>
        public VAMMetaInfo Copy()
        {
            return (VAMMetaInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// One polygon, identified by type, id and region id, with its vertices in m_lstPoint.
        /// </summary>
        [Serializable]
        public class PolygonInfo
        {
            public string m_strPolyType = "";
            public ushort m_nPolyType;
            public ushort m_nPolyID;
            public ushort m_nRoiID;

            public List<PointInfo> m_lstPoint = new List<PointInfo>();

            public PolygonInfo()
            {

            }
        }

        /// <summary>
        /// An unsigned integer vertex of a polygon.
        /// </summary>
        [Serializable]
        public class PointInfo
        {
            public uint m_x;
            public uint m_y;

            public PointInfo()
            {

            }
        }
    }
    /// <summary>
    /// Pairs a media id and timestamp with a recording time.
    /// </summary>
    [Serializable]
    public class VAMMetaSync : BaseCommand
    {
        public uint m_nMediaID;
        public DateTime m_tRecTime;
        public uint m_nTimeStamp;

        public VAMMetaSync()
        {

        }
    }
    /// <summary>
    /// Search request sent as JSON. Each serialized field carries its JsonProperty key, and the end
    /// time is written under the key "EventTime", so peers must read it by that name.
    /// </summary>
    [Serializable]
    public class PosSearchQuery : BaseCommand
    {
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("StartTime")]
        public SYSTEM_TIME m_tStartTime;
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("EventTime")]
        public SYSTEM_TIME m_tEndTime;
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("AllMatch")]
        public bool m_bAllMatch;
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("CaseSensitive")]
        public bool m_bCaseSensitive;
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("Text")]
        public string m_strText;
        /// <summary>
        /// Shallow copy: the list of ids is shared with the original.
        /// </summary>
        public PosSearchQuery Copy()
        {
            return (PosSearchQuery)this.MemberwiseClone();
        }
        /// <summary>
        /// Defaults to -1 when no track is set by the sender.
        /// </summary>
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("TrackID")]
        public int m_nTrackID = -1;
        /// <summary>
        /// Defaults to an empty list so an unset filter serializes as [] rather than null.
        /// </summary>
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("PosUuidList")]
        public List<Guid> m_lstPosUuid = new List<Guid>();

        public PosSearchQuery()
        {

        }
    }
    /// <summary>
    /// Search response: a page of entries plus a total, with the total written under the exact JSON
    /// key "TotalCaount".
    /// </summary>
    [Serializable]
    public class PosSearchResult : BaseCommand
    {
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("PosInfoList")]
        public List<PosInfo> m_lstPosInfo = new List<PosInfo>();
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("TotalCaount")]
        public UInt32 m_nTotalCount;

        /// <summary>
        /// One result entry with its text, source id, related camera ids and two times.
        /// </summary>
        [Serializable]
        public class PosInfo
        {
            [MessageDistributor(Json.MessageType.Command)]
            [Newtonsoft.Json.JsonProperty("Text")]
            public string m_strText;
            [MessageDistributor(Json.MessageType.Command)]
            [Newtonsoft.Json.JsonProperty("EposUuid")]
            public Guid m_nEposUuid;
            [MessageDistributor(Json.MessageType.Command)]
            [Newtonsoft.Json.JsonProperty("CamUuid")]
            public List<Guid> m_lstCamUuid = new List<Guid>();
            /// <summary>
            /// Both times are initialized from SYSTEM_TIME.Now when each entry is constructed,
            /// unless deserialization overwrites them.
            /// </summary>
            [MessageDistributor(Json.MessageType.Command)]
            [Newtonsoft.Json.JsonProperty("EventTime")]
            public SYSTEM_TIME m_tEventTime = SYSTEM_TIME.Now;
            [MessageDistributor(Json.MessageType.Command)]
            [Newtonsoft.Json.JsonProperty("PlayTime")]
            public SYSTEM_TIME m_tPlayTime = SYSTEM_TIME.Now;
        }

        /// <summary>
        /// Shallow copy: both results share the same list and the same entry objects.
        /// </summary>
        public PosSearchResult Copy()
        {
            return (PosSearchResult)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Request carrying a time window and a list of track ids; both times start as SYSTEM_TIME.Now.
    /// </summary>
    [Serializable]
    public class SearchOverlapTrack : BaseCommand
    {
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("StartTime")]
        public SYSTEM_TIME m_tStart = SYSTEM_TIME.Now;
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("EndTime")]
        public SYSTEM_TIME m_tEnd = SYSTEM_TIME.Now;
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("TrackIDList")]
        public List<int> m_lstTrackID = new List<int>();
        /// <summary>
        /// Shallow copy: the track id list is shared.
        /// </summary>
        public SearchOverlapTrack Copy()
        {
            return (SearchOverlapTrack)MemberwiseClone();
        }
    }
    /// <summary>
    /// Registration details holding the connection target, credentials, session, name and the user
    /// group by number and by Guid.
    /// </summary>
    [Serializable]
    public class RegisterToSM : BaseCommand
    {
        public CHANNEL_TYPE m_nType;
        public string m_strIPAddr;
        public uint m_nPort;
        public string m_strID;
        public string m_strPassword;
        public string m_strSMIPAddr;
        public uint m_nSMPort;
        public string m_strSession;
        public string m_strName;
        public string m_strDescription;

        //FEATURE: USER GROUP
        public uint m_nUserGroupUID;
        public Guid m_UserGroupUuid;

        public RegisterToSM()
        { }
    }
    /// <summary>
    /// Event record; every numeric field starts at 0 and every string at null until set.
    /// </summary>
    [Serializable]
    public class EventMsg : BaseCommand
    {
        public uint m_nOperation = 0;
        public string m_strLogID;
        public uint m_nType = 0;
        public string m_strClassification;
        public uint m_nStatus = 0;
        public uint m_nSourceType = 0;
        public uint m_nSourceID = 0;
        public uint m_nSourceParentID = 0;
        public string m_strResultKeyword;
        public string m_strResultDescription;
        public ulong m_nOccurrenceTime = 0;
        public ulong m_nDetectionTime = 0;
        public ulong m_nConfirmTime = 0;
        public string m_strUserId;

        /// <summary>
        /// Shallow copy; all fields are values or strings, so the copy does not share mutable
        /// state.
        /// </summary>
        public EventMsg Copy()
        {
            return (EventMsg)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Describes a stored-data change by unit, type, operation code and origin; all values start at
    /// 0.
    /// </summary>
    [Serializable]
    public class DBUpdateMessage : BaseCommand
    {
        public ulong m_nUpdatedUnit = 0;
        public uint m_nType = 0;
        public uint m_nCRUDOperatione = 0;
        public ulong m_nFromWhere = 0;

        public DBUpdateMessage Copy()
        {
            return (DBUpdateMessage)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Camera control status change, identified by both a numeric id and a Guid.
    /// </summary>
    [Serializable]
    public class CamCTRLChangedMsg : BaseCommand
    {
        public ulong m_nCamUID = 0;
        public Guid m_CamUuid;
        public ushort m_nStatus = 0;

        public CamCTRLChangedMsg Copy()
        {
            return (CamCTRLChangedMsg)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Identifies a controller, converter and converter port; all start at 0.
    /// </summary>
    [Serializable]
    public class OFSCloseMsg : BaseCommand
    {
        public uint m_nControllerID = 0;
        public uint m_nConverterID = 0;
        public uint m_nConverterPort = 0;

        public OFSCloseMsg Copy()
        {
            return (OFSCloseMsg)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// JSON command with get flag, mode and level, all starting at false or 0.
    /// </summary>
    [Serializable]
    public class DefogCtrl : BaseCommand
    {
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("Get")]
        public bool m_bGet = false;
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("Mode")]
        public uint m_nMode = 0;
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("Level")]
        public uint m_nLevel = 0;

        public DefogCtrl Copy()
        {
            return (DefogCtrl)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Carries mapping data as a single string.
    /// </summary>
    [Serializable]
    public class MatrixInfo : BaseCommand
    {
        public string m_strMappingData;

        public MatrixInfo Copy()
        {
            return (MatrixInfo)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Picture settings and zoom/offset values for one wall monitor; zoom and offset are signed
    /// while the other values are unsigned.
    /// </summary>
    [Serializable]
    public class WallMonitorInfo : BaseCommand
    {
        public uint m_nMonitorIndex;
        public uint m_nVideoMode;
        public uint m_nWhiteBalance;
        public uint m_nContrast;
        public uint m_nColor;
        public uint m_nSharpness;
        public uint m_nTint;
        public uint m_nColorTemp;
        public uint m_nBrightness;
        public int m_nXZoom;
        public int m_nYZoom;
        public int m_nXOffset;
        public int m_nYOffset;

        /// <summary>
        /// Sets every field to zero, which matches the default values fields already get.
        /// </summary>
        public WallMonitorInfo()
        {
            m_nMonitorIndex = 0;
            m_nVideoMode = 0;
            m_nWhiteBalance = 0;
            m_nContrast = 0;
            m_nColor = 0;
            m_nSharpness = 0;
            m_nTint = 0;
            m_nColorTemp = 0;
            m_nBrightness = 0;
            m_nXZoom = 0;
            m_nYZoom = 0;
            m_nXOffset = 0;
            m_nYOffset = 0;
        }

        public WallMonitorInfo Copy()
        {
            return (WallMonitorInfo)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Identifies a monitor by index only.
    /// </summary>
    [Serializable]
    public class MonitorAnalogAutoPhase : BaseCommand
    {
        public uint m_nMonitorIndex;

        public MonitorAnalogAutoPhase Copy()
        {
            return (MonitorAnalogAutoPhase)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Monitor index plus a type code.
    /// </summary>
    [Serializable]
    public class PowerSaving : BaseCommand
    {
        public uint m_nMonitorIndex;
        public uint m_nType;

        public PowerSaving Copy()
        {
            return (PowerSaving)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Monitor index with pattern mode and type.
    /// </summary>
    [Serializable]
    public class MonitorTestPattern : BaseCommand
    {
        public uint m_nMonitorIndex;
        public uint m_nPatternMode;
        public uint m_nType;

        public MonitorTestPattern Copy()
        {
            return (MonitorTestPattern)this.MemberwiseClone();
        }
    }
    [Serializable]
    public class MonitorMode : BaseCommand
    {
        public uint m_nMonitorIndex;
        public uint m_nMode;

        public MonitorMode Copy()
        {
            return (MonitorMode)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// One color option of a monitor and its value.
    /// </summary>
    [Serializable]
    public class MonitorColor : BaseCommand
    {
        public uint m_nMonitorIndex;
        public MONITOR_COLOR_MODE m_nOptionType;
        public uint m_nValue;

        public MonitorColor Copy()
        {
            return (MonitorColor)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Signed zoom and offset values for one monitor.
    /// </summary>
    [Serializable]
    public class MonitorBezel : BaseCommand
    {
        public uint m_nMonitorIndex;
        public int m_nXZoom;
        public int m_nYZoom;
        public int m_nXOffset;
        public int m_nYOffset;

        public MonitorBezel Copy()
        {
            return (MonitorBezel)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Has no fields of its own; Copy only clones what the base type holds.
    /// </summary>
    [Serializable]
    public class FactoryReset : BaseCommand
    {
        public FactoryReset Copy()
        {
            return (FactoryReset)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Source device for a layout cell. m_btObjectID is a 10-byte buffer that Copy shares, so
    /// writing into a copy's id bytes also changes the original.
    /// </summary>
    [Serializable]
    public class LayoutDeviceInfo : BaseCommand
    {
        public CONNECT_TYPE m_nIPType = CONNECT_TYPE.IP;
        public byte[] m_btObjectID = new byte[10];
        public uint m_nCellID;
        public string m_strAddress = "";
        public string m_strUserID = "";
        public string m_strPassword = "";
        public string m_strDDNS_ID = "";

        public uint m_nPort;
        public uint m_nHttpPort;

        public LayoutDeviceInfo Copy()
        {
            return (LayoutDeviceInfo)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// A monitor's layout and its sources. m_nCount is a separate field that the code here does not
    /// keep in step with the list length.
    /// </summary>
    [Serializable]
    public class MonitorDeviceInfo : BaseCommand
    {
        public byte[] m_btObjectID = new byte[10];
        public LAYOUT_PATTERN m_nLayoutID;
        public uint m_nCount;
        public List<LayoutDeviceInfo> m_lstLayoutSourceInfo = new List<LayoutDeviceInfo>();

        /// <summary>
        /// Shallow copy: the id buffer and the list of LayoutDeviceInfo objects are shared.
        /// </summary>
        public MonitorDeviceInfo Copy()
        {
            return (MonitorDeviceInfo)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Holds a count and the list of monitors; the count is not derived from the list.
    /// </summary>
    [Serializable]
    public class DecoderDeviceInfo : BaseCommand
    {
        public uint m_nCount;
        public List<MonitorDeviceInfo> m_lstMonitorDeviceInfo = new List<MonitorDeviceInfo>();

        public DecoderDeviceInfo Copy()
        {
            return (DecoderDeviceInfo)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Names a layout pattern for the object in m_btObjectID.
    /// </summary>
    [Serializable]
    public class ChangePatternInfo : BaseCommand
    {
        public byte[] m_btObjectID = new byte[10];
        public LAYOUT_PATTERN m_nLayoutID;

        public ChangePatternInfo Copy()
        {
            return (ChangePatternInfo)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Pairs a monitor id with one source; Copy shares the same LayoutDeviceInfo instance rather
    /// than duplicating it.
    /// </summary>
    [Serializable]
    public class CameraSetInfo : BaseCommand
    {
        public uint m_nMonitorID;
        public LayoutDeviceInfo m_LayoutSourceInfo = new LayoutDeviceInfo();
        public CameraSetInfo Copy()
        {
            return (CameraSetInfo)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Capabilities of one object: unit capability, supported pattern bits and OSD capability.
    /// </summary>
    [Serializable]
    public class LayoutInfo : BaseCommand
    {
        public byte[] m_btObjectID = new byte[10];
        public DECODER_UNIT_CAP m_nObjectCap;
        public LAYOUT_PATTERN_BIT m_nPatternCap = LAYOUT_PATTERN_BIT.SQURE_1X1; // bit mask (0,  1, 2, 4 ,8 ,16, 32, 64, 128, 256 ~)
        public DISPLAY_OSD_TYPE m_nOsdCap;
        public LayoutInfo Copy()
        {
            return (LayoutInfo)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// List of LayoutInfo entries with a separate count field; Copy shares the list and the id
    /// buffer.
    /// </summary>
    [Serializable]
    public class LayoutInfoList : BaseCommand
    {
        public byte[] m_btObjectID = new byte[10];
        public DECODER_UNIT_CAP m_nObjectCap;
        public uint m_nCount;
        public List<LayoutInfo> m_lstLayoutInfo = new List<LayoutInfo>();
        public LayoutInfoList Copy()
        {
            return (LayoutInfoList)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// OSD display choice and date and time formats for the device in m_btDeviceID.
    /// </summary>
    [Serializable]
    public class DecoderShowOsd : BaseCommand
    {
        public byte[] m_btDeviceID = new byte[10];
        public DISPLAY_OSD_TYPE m_nOsdType;
        public DATE_FORMAT_TYPE m_nDataFormat;
        public TIME_FORMAT_TYPE m_nTimeFormat;
        public DecoderShowOsd Copy()
        {
            return (DecoderShowOsd)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Event code, monitor and object ids, a cell and an event time stored as an unsigned integer.
    /// </summary>
    [Serializable]
    public class DecoderEvent : BaseCommand
    {
        public RES_CODE m_nEventType;
        public byte[] m_btMonitorID = new byte[10];
        public byte[] m_btObjectID = new byte[10];
        public uint m_nCellID;
        public uint m_tEventTime;

        public DecoderEvent Copy()
        {
            return (DecoderEvent)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Derives from BaseObj rather than BaseCommand, unlike the other types here; all strings start
    /// empty.
    /// </summary>
    [Serializable]
    public class PasswordChangeInfo : BaseObj
    {
        public string m_strUserID = "";
        public string m_strNewPassword = "";
        public string m_strOldPassword = "";

        public PasswordChangeInfo() { }
        public PasswordChangeInfo Copy()
        {
            return (PasswordChangeInfo)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// Its JSON fields use MessageType.Event, not Command, and the address field starts empty.
    /// </summary>
    [Serializable]
    public class SmAssignInfo : BaseCommand
    {
        [MessageDistributor(MessageType.Event)]
        [Newtonsoft.Json.JsonProperty("Port")]
        public UInt16 m_nPort = 0;
        [MessageDistributor(MessageType.Event)]
        [Newtonsoft.Json.JsonProperty("SiteUuid")]
        public Guid m_nSiteGuid;
        public SmAssignInfo Copy()
        {
            return (SmAssignInfo)this.MemberwiseClone();
        }

        [MessageDistributor(MessageType.Event)]
        [Newtonsoft.Json.JsonProperty("IPAddress")]
        public String m_strAddress = "";
    }
    /// <summary>
    /// JSON command with address, id, port, activation and status; the activation field is
    /// serialized under the key "Active".
    /// </summary>
    [Serializable]
    public class DdnsRegister : BaseCommand
    {
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("Address")]
        public string m_strAddress = "";
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("DdnsID")]
        public string m_strDdnsID = "";
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("Port")]
        public UInt16 m_nPort;
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("Active")]
        public UInt32 m_nActivate;
        [MessageDistributor(Json.MessageType.Command)]
        [Newtonsoft.Json.JsonProperty("Status")]
        public UInt32 m_nStatus;

        public DdnsRegister Copy()
        {
            return (DdnsRegister)this.MemberwiseClone();
        }
    }
}
