/*
 * Plain data-transfer classes that Newtonsoft.Json maps to and from JSON bodies. None of them has
 * logic, so the JSON shape comes only from member names, the few JsonProperty renames, nesting and
 * base classes. Wrapper classes hold a list under an upper-case or renamed key, and item classes
 * each mirror one record, so data runs from a root object through lists down to leaf records. Some
 * item types are reused under more than one root, such as the tile rectangle and the log message.
 * Absent keys leave value-typed members at zero and leave strings, lists and nested objects null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    /// <summary>
    /// The JsonProperty rename means the wire key is DeviceChannelMapping while C# code says
    /// DeviceChannelMappingList, so renaming the property does not change the JSON. Example:
    /// {"DeviceChannelMapping":[{"DeviceUID":5}],"ComponentUID":7} yields one item with DeviceUID
    /// 5, ChannelUID 0, ChannelType 0 and a null AdditionalInfoList.
    /// </summary>
    public class DeviceChannelMappingListStubModel
    {
        // 장치 채널 맵핑 목록
        [JsonProperty(PropertyName = "DeviceChannelMapping")]
        public IList<DeviceChannelMappingStubModel> DeviceChannelMappingList { get; set; }
        /// <summary>
        /// This is a non-nullable long, so a missing key leaves 0, while an explicit JSON null
        /// makes Newtonsoft throw a conversion error instead of storing a value.
        /// </summary>
        public long ComponentUID { get; set; }
    }

    public class DeviceChannelMappingStubModel
    {
        public long DeviceUID { get; set; }
        public long ChannelUID { get; set; }
        public long ChannelType { get; set; }
        /// <summary>
        /// The wire key is AdditionalInfo, holding free-form Key/Value string pairs. Because the
        /// declared type is IList, Newtonsoft creates a List&lt;AdditionalInfoStubModel&gt; when
        /// reading.
        /// </summary>
        [JsonProperty(PropertyName = "AdditionalInfo")]
        public IList<AdditionalInfoStubModel> AdditionalInfoList { get; set; }
    }

    public class AdditionalInfoStubModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// With no renames, each member is written under its exact casing, so the capitalized UID sits
    /// beside camel-case guid, externalId and parentGuid in the same object.
    /// </summary>
    public class RegisterResStubModel
    {
        public string UID { get; set; }
        public string guid { get; set; }
        public string externalId { get;set; }
        public string parentGuid { get; set; }
    }

    public class RegisterChannelResStubModel
    {
        public string name { get; set; }
        public string guid { get; set; }
        public string type { get; set; }
        public string tempGuid { get; set; }
        public string externalId { get; set; }
        public List<string> entities { get; set; }
    }

    /// <summary>
    /// UID is an array here but a single string in RegisterResStubModel, so each response must be
    /// read with the matching class. A JSON array fed to the single-string class fails conversion.
    /// </summary>
    public class RegisterResListStubModel
    {
        public List<string> UID { get; set; }
    }

    public class DDNSStubModel
    {
        public string Address { get; set; }
        public long Port { get; set; }
        public long Activate { get; set; } // 0: 동작 안 함, 1: 동작
        public string DdnsId { get; set; }
        public long Status { get; set; }
    }

    public class EventMessageStubModel
    {
        public long Operation { get; set; }
        public long Type { get; set; }
        public long SubType { get; set; }
        public string Classification { get; set; }
        public long Status { get; set; }
        public long SourceType { get; set; }
        public long SourceID { get; set; }
        public long SourceParentID { get; set; }
        public string ResultKeyword { get; set; }
        public long OccurrenceTime { get; set; }
    }

    public class GisServerStubModel : BaseConfiStubModel
    {
        /// <summary>
        /// gisType is a public field rather than a property, and Newtonsoft still reads and writes
        /// public fields by default. Members inherited from BaseConfiStubModel are serialized in
        /// the same object as these.
        /// </summary>
        public long gisType;
        public string serverIP { get; set; }
        public long portNum { get; set; }
        public string id { get; set; }
        public string password { get; set; }
        public string license { get; set; }
    }

    /// <summary>
    /// Every setting here is a plain value or string with no nested objects. Numeric settings left
    /// out of the JSON arrive as 0 and flags as false, so a partial update body cannot tell "not
    /// sent" apart from zero.
    /// </summary>
    public class DomainStubModel
    {
        public string guid { get; set; }
        public string parentGuid { get; set; }
        public long type { get; set; }
        public string name { get; set; }
        public string nameExt { get; set; }
        public string description { get; set; }
        public long autoTransfer { get; set; }
        public long eventDiscardDuration { get; set; }
        public long eventFilter { get; set; }
        public long keepDeviceEvent { get; set; }
        public long lockMaintainTime { get; set; }
        public long logExpireDay { get; set; }
        public long passwordChangePeriod { get; set; }
        public long notifyPasswordChangePeriod { get; set; }
        public long passwordMissCount { get; set; }
        public string version { get; set; }
        public string googleLicenseKey { get; set; }
        public bool usePriorityColor { get; set; }
        public bool ntpServerEnabled { get; set; }
        public bool ntpEnabled { get; set; }
        public string ntpHostName { get; set; }
        public long ntpSyncInterval { get; set; }
        public long createTime { get; set; }
        public bool sslUse { get; set; }
        public bool pauseFailOver { get; set; }
        public int recognitionPolicy { get; set; }
        public bool useParkingCar { get; set; }
    }

    public class ManagementServerDdnsStubModel
    {
        public long Active { get; set; }
        public string DdnsId { get; set; }
        public long Status { get; set; }
    }

    /// <summary>
    /// The single list sits under the upper-case key USER, so the JSON looks like
    /// {"USER":[{...},{...}]}. LayoutListStubModel, UserGroupListStubModel and EmailListStubModel
    /// follow the same pattern.
    /// </summary>
    public class UserListStubModel
    {
        public List<UserStubModel> USER { get; set; }
    }

    public class UserStubModel
    {
        public string UID { get; set; }
        public string ParentUID { get; set; }
        public long Type { get; set; }
        public string Name { get; set; }
        public string NameExt { get; set; }
        public string Description { get; set; }
        public string UserName { get; set; }
        public long UserType { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public long LastUpdate { get; set; }
        public long LockedTime { get; set; }
        public long Misscount { get; set; }
        public string Password { get; set; }
        public long Permission { get; set; }
        public string Phone { get; set; }
        public string Uuid { get; set; }
    }

    /// <summary>
    /// Describes a user with lower camel keys and guid/parentGuid references, which matches
    /// DomainStubModel and SiteStubModel rather than UserStubModel's UID/ParentUID. Newtonsoft
    /// skips keys it cannot match, so reading one shape with the other class silently leaves
    /// members such as guid or userId empty.
    /// </summary>
    public class UserStubModelV3
    {
        public string address { get; set; }
        public long createTime { get; set; }
        public bool deleted { get; set; }
        public string description { get; set; }
        public string domainGuid { get; set; }
        public string email { get; set; }
        public string guid { get; set; }
        public long lockedTime { get; set; }
        public string name { get; set; }
        public string parentGuid { get; set; }
        public string password { get; set; }
        public long passwordMissCount { get; set; }
        public long passwordUpdateTime { get; set; }
        public long permission { get; set; }
        public string phone { get; set; }
        public long subType { get; set; }
        public long type { get; set; }
        public string userId { get; set; }
        public long userType { get; set; }
        public string uuid { get; set; }
    }

    public class UserGroupListStubModel
    {
        public List<UserGroupStubModel> USERGROUP { get; set; }
    }

    /// <summary>
    /// Group records reference their parent through the ParentUID string. AuthorityLevel,
    /// GroupType, Permission and Type arrive as plain longs with no range enforced here.
    /// </summary>
    public class UserGroupStubModel
    {
        public long AuthorityLevel { get; set; }
        public string Description { get; set; }
        public long GroupType { get; set; }
        public string Name { get; set; }
        public string ParentUID { get; set; }
        public long Permission { get; set; }
        public long Type { get; set; }
        public string UID { get; set; }
    }

    public class SiteStubModel
    {
        public long angle { get; set; } 
        public string description { get; set; }
        public long distance { get; set; }
        public string name { get; set; }
        public string nameExt { get; set; }
        public string parentGuid { get; set; }
        public long type { get; set; }
        public string guid { get; set; }
        public string domainGuid { get; set; }
        public string uuid { get; set; }
        public bool top { get; set; }
        public long createTime { get; set; }
    }

    /// <summary>
    /// Carries only the oid string, so any other key in the body is ignored on read.
    /// </summary>
    public class ComponentStatusStubModel
    {
        public string oid { get; set; }
    }

    public class LayoutListStubModel
    {
        public List<LayoutStubModel> LAYOUTINFO { get; set; }
    }

    /// <summary>
    /// Groups one LAYOUT object with its MAP and Panorama lists. A layout with no maps has MAP null
    /// rather than empty when the key is absent.
    /// </summary>
    public class LayoutStubModel
    {
        public LayoutDataStubModel LAYOUT { get; set; }
        public List<MapDataStubModel> MAP { get; set; }
        public List<PanoramaDataStubModel> Panorama { get; set; }
    }

    /// <summary>
    /// Adds layout-specific members to the ones inherited from UnitStubModel. The camera list and
    /// the tile grid (totalColumns, totalRows, tileRectList) travel together in one object.
    /// </summary>
    public class LayoutDataStubModel : UnitStubModel
    {
        public long LayoutType { get; set; }
        public long ScreenMode { get; set; }
        public string OwnerShip { get; set; }
        public long createTime { get; set; }
        public List<CameraDataStubModel> LAYOUTCAM { get; set; }
        public List<TileRectListStubModel> tileRectList { get; set; }
        public long totalColumns { get; set; }
        public long totalRows { get; set; }
    }

    public class CameraDataStubModel
    {
        public string CamUID { get; set; }
        public long Channel { get; set; }
        public long profile { get; set; }
        /// <summary>
        /// Holds a JSON object whose values must convert to strings. A nested object or array as a
        /// value fails deserialization, while numbers are accepted and stored as their text.
        /// </summary>
        public Dictionary<string, string> extension { get; set; }
    }

    /// <summary>
    /// Holds one rectangle's span and coordinates. Lists of it appear in both LayoutDataStubModel
    /// and TilePatternDataModel, so editing its members changes both JSON shapes at once.
    /// </summary>
    public class TileRectListStubModel
    {
        public long columnSpan { get; set; }
        public long rowSpan { get; set; }
        public long coordinateX { get; set; }
        public long coordinateY { get; set; }
    }

    /// <summary>
    /// Mirrors the grid members of LayoutDataStubModel but has no base class. It carries its own
    /// guid, parentGuid and type instead of inherited ones.
    /// </summary>
    public class TilePatternDataModel
    {
        public long type { get; set; }
        public string name { get; set; }
        public string guid { get; set; }
        public string parentGuid { get; set; }
        public long createTime { get; set; }
        public long totalColumns { get; set; }
        public long totalRows { get; set; }
        public List<TileRectListStubModel> tileRectList { get; set; }
    }
    /// <summary>
    /// Positions, zoom, angles and icon scale are floats, while sizes and counts are longs. The
    /// image travels as the IMAGE string, and entries are split into the MAPENTRY and MAPLINKENTRY
    /// lists.
    /// </summary>
    public class MapDataStubModel
    {
        public string ParentMapID { get; set; }
        public string UID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public long Floor { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public float Zoom { get; set; }
        public float AngleX { get; set; }
        public float AngleY { get; set; }
        public string IMAGE { get; set; }
        public long ImageWidth { get; set; }
        public long ImageHeight { get; set; }
        public long ImageSize { get; set; }
        public long RevisionNumber { get; set; }
        public float IconScale { get; set; }
        public long FontSize { get; set; }
        public long TextLocation { get; set; }
        public long CoordType { get; set; }
        public bool MapMode { get; set; }
        public List<MapEntryDataStubModel> MAPENTRY { get; set; }
        public List<MapLinkEntryDataStubModel> MAPLINKENTRY { get; set; }
    }

    public class MapEntryDataStubModel
    {
        public string UID { get; set; }
        public string ParentUID { get; set; }
        public long SubID { get; set; }
        public long EntryType { get; set; }
        public long EntrySubType { get; set; }
        public string EntryName { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Angle { get; set; }
        public float EntrySize { get; set; }
        public string ImageName { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
    }

    /// <summary>
    /// Unlike MapEntryDataStubModel it has no UID of its own. It refers to another layout through
    /// LinkedLayoutUID.
    /// </summary>
    public class MapLinkEntryDataStubModel
    {
        public long EntryType { get; set; }
        public long EntrySubType { get; set; }
        public string EntryName { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Angle { get; set; }
        public string ImageName { get; set; }
        public string LinkedLayoutUID { get; set; }
    }

    /// <summary>
    /// The two field-of-view values are floats, while start, end and move angles are whole numbers.
    /// </summary>
    public class PanoramaDataStubModel
    {
        public string CameraUID { get; set; }
        public float HolizontalFov { get; set; }
        public float VerticalFov { get; set; }
        public long StartPanAngle { get; set; }
        public long StartTiltAngle { get; set; }
        public long EndPanAngle { get; set; }
        public long EndTiltAngle { get; set; }
        public long PanMoveValue { get; set; }
        public long TiltMoveValue { get; set; }
    }

    // Log
    public class LogAddtionaldatatSearchStubModel
    {
        /// <summary>
        /// These are public fields, which Newtonsoft serializes as it does properties. type is a
        /// uint, so a negative JSON number cannot be stored and fails conversion.
        /// </summary>
        public string startTime;
        public string endTime;
        public uint type;
        public List<string> valueList;
    }

    // 로그 질의용 데이터
    public class LogQueryStubModel
    {
        public string EndTime { get; set; }
        public int NumPerPage { get; set; }
        public int PlateDigit { get; set; }
        public int Page { get; set; }
        public string StartTime { get; set; }
        public int TimeBase { get; set; }
        /// <summary>
        /// Each filter is renamed to a short key and wraps its values in an object with an ID
        /// array. For example, two sites serialize as "SiteID":{"ID":["a","b"]} rather than as a
        /// bare array, and an unset filter is written as null under default settings.
        /// </summary>
        [JsonProperty(PropertyName = "Etc")]
        public Etc EtcList { get; set; }
        [JsonProperty(PropertyName = "SiteID")]
        public SiteID SiteIdList { get; set; }
        [JsonProperty(PropertyName = "SourceID")]
        public SourceID SourceIdList { get; set; }
        [JsonProperty(PropertyName = "SourcePID")]
        public SourcePID SourcePidList { get; set; }
        [JsonProperty(PropertyName = "SourceType")]
        public SourceType SourceTypeList { get; set; }
        [JsonProperty(PropertyName = "Status")]
        public Status StatusList { get; set; }
        [JsonProperty(PropertyName = "Type")]
        public TypeID TypeList { get; set; }


        /// <summary>
        /// Context is a list of strings in the query but a single string on LogMessageStubModel, so
        /// the same key has different shapes in request and result.
        /// </summary>
        public List<string> Context { get; set; }

        /// <summary>
        /// Groups two filters: Keyword, whose values are under ID, and User, whose values are under
        /// the lower-case key name. The JSON therefore reads
        /// "Etc":{"Keyword":{"ID":[...]},"User":{"name":[...]}}.
        /// </summary>
        public class Etc
        {
            [JsonProperty(PropertyName = "Keyword")]
            public Keyword KeywordList { get; set; }
            [JsonProperty(PropertyName = "User")]
            public User UserList { get; set; }
            public class Keyword
            {
                public List<string> ID { get; set; }
            }
            public class User
            {
                public List<string> name { get; set; }
            }
        }

        public class SiteID
        {
            public List<string> ID { get; set; }
        }
        public class SourceID
        {
            public List<string> ID { get; set; }
        }
        public class SourcePID
        {
            public List<string> ID { get; set; }
        }
        public class SourceType
        {
            /// <summary>
            /// SourceType, Status and TypeID hold int IDs, while SiteID, SourceID and SourcePID
            /// hold strings. Numeric filters need JSON numbers or numeric strings; any other text
            /// fails conversion.
            /// </summary>
            public List<int> ID { get; set; }
        }
        public class Status
        {
            public List<int> ID { get; set; }
        }
        public class TypeID
        {
            public List<int> ID { get; set; }
        }
    }

    // 로그
    public class LogMessageStubModel
    {
        public string Classification { get; set; }
        public long ConfirmTime { get; set; }
        public long DetectionTime { get; set; }
        public string GroupID { get; set; }
        public string ID { get; set; }
        /// <summary>
        /// Within LogMessageStubModel the nested MetaInfoStubModel (ElementID, Message) hides the
        /// namespace-level class of the same name that EventTypeStubModel uses. Renaming or moving
        /// either class changes which shape binds here.
        /// </summary>
        public MetaInfoStubModel MetaInfo { get; set; }
        public long OccurrenceTime { get; set; }
        public int Operation { get; set; }
        /// <summary>
        /// Uses the same Key/Value string shape as AdditionalInfoStubModel, but as a separate
        /// nested type.
        /// </summary>
        public List<ParameterStubModel> Parameter { get; set; }
        public string ParentSystemUuid { get; set; }
        public string ResultDescription { get; set; }
        public string ResultKeyword { get; set; }
        public string SessionID { get; set; }
        public string SourceID { get; set; }
        public string SourceParentID { get; set; }
        public int SourceType { get; set; }
        public int Status { get; set; }
        public int SubType { get; set; }
        public string SystemUuid { get; set; }
        public int Type { get; set; }
        public string TypeID { get; set; }
        public string UserID { get; set; }
        public string UserUID { get; set; }
        public string Context { get; set; }
        public class MetaInfoStubModel
        {
            public string ElementID { get; set; }
            public string Message { get; set; }
        }
        public class ParameterStubModel
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }
    }


    /// <summary>
    /// Only MetaInfo, EventMessageList and FailBackHistoryList become JSON keys; the nested classes
    /// are just type declarations. Event entries reuse LogMessageStubModel, so a change to the log
    /// shape also changes workflow messages.
    /// </summary>
    public class WorkFlowMessageStubModel
    {
        public class MetaStubModel
        {
            public int EventCount { get; set; }
            /// <summary>
            /// Each EventInfo entry carries Count and CountOfNew tagged by SourceType and Type.
            /// Each keyword entry uses lower-case keys count, type and value, unlike the PascalCase
            /// around it.
            /// </summary>
            public EventListInfoStubModel EventListInfo { get; set; }
            public KeywordListInfoStubModel KeywordListInfo { get; set; }
            public int Limit { get; set; }
            public string ResultEndTime { get; set; }

            public class KeywordListInfoStubModel
            {
                public List<KeywordStubModel> Keyword { get; set; }

                public class KeywordStubModel
                {
                    public int count { get; set; }
                    public string type { get; set; }
                    public string value { get; set; }
                }
            }
            public class EventListInfoStubModel
            {
                public List<EventInfoStubModel> EventInfo { get; set; }

                public class EventInfoStubModel
                {
                    public int Count { get; set; }
                    public int CountOfNew { get; set; }
                    public int SourceType { get; set; }
                    public int Type { get; set; }
                }
            }
        }
        public MetaStubModel MetaInfo { get; set; }

        public class EventMessageListStubModel
        {
            public List<LogMessageStubModel> EventMessage { get; set; }
        }
        /// <summary>
        /// The list is wrapped one level down, so the JSON reads
        /// {"EventMessageList":{"EventMessage":[...]}}. FailBackHistoryList likewise wraps its list
        /// under FailBackHistory.
        /// </summary>
        public EventMessageListStubModel EventMessageList { get; set; }


        public class FailBackHistoryStubModel
        {
            public List<SmFailoverHistoryStubModel> FailBackHistory { get; set; }
        }
        public FailBackHistoryStubModel FailBackHistoryList { get; set; }
    }


    // 할당
    public class AssignStubModel
    {
        /// <summary>
        /// channelType is an int here, while DeviceChannelMappingStubModel stores ChannelType as a
        /// long. Values above 2147483647 fit only the latter.
        /// </summary>
        public string channelGuid { get; set; }
        public int channelType { get; set; }
        public string componentGuid { get; set; }
        public string parentSiteGuid { get; set; }
        public string siteGuid { get; set; }
        public string serverGuid { get; set; }
    }

    public class AssignStubListModel
    {
        public IList<AssignStubModel> AssignList { get; set; }
    }

    public class RecordScheduleListStubModel
    {
        public List<RecordScheduleStubModel> RecordingSchedule { get; set; }
    }

    /// <summary>
    /// Each mapping pairs an EventType with a ScheduleUID string. Revision and the mappings sit
    /// beside members inherited from UnitStubModel.
    /// </summary>
    public class RecordScheduleStubModel : UnitStubModel
    {
        public long Revision { get; set; }
        public List<RecordSchedultMappingData> RecordingScheduleMapping { get; set; }
    }

    public class RecordSchedultMappingData
    {
        public long EventType { get; set; }
        public string ScheduleUID { get; set; }
    }

    public class ScheduleListStubModel
    {
        /// <summary>
        /// HolidaySchedule is a single object while Schedule is an array. Sending an array for
        /// HolidaySchedule fails deserialization.
        /// </summary>
        public ScheduleStubModel HolidaySchedule { get; set; }
        public List<ScheduleStubModel> Schedule { get; set; }
    }

    public class ScheduleStubModel : UnitStubModel
    {
        public long ScheduleType { get; set; }
        public bool UseHoliday { get; set; }
        public List<ScheduleObjectStubModel> ScheduleObject { get; set; }
    }

    public class ScheduleObjectStubModel
    {
        /// <summary>
        /// Start and end times stay as strings here and are not parsed or checked.
        /// </summary>
        public string EndTime { get; set; }
        public string StartTime { get; set; }
        public long SubType { get; set; }
    }

    // 맵핑
    public class GuidListStubModel
    {
        /// <summary>
        /// guidList is a public field, serialized under that exact key.
        /// </summary>
        public List<String> guidList;
    }

    /// <summary>
    /// Forms a four-level tree. The root list holds UserGroupMappingStubModel entries, each with an
    /// Operation and a group UID. Those carry per-site SiteUserGroupMappingStubModel entries, which
    /// hold UserGroupMappingUIDListStubModel items.
    /// </summary>
    public class UserGroupMappingListStubModel
    {
        public List<UserGroupMappingStubModel> UserGroupMapping { get; set; }
    }

    public class UserGroupMappingStubModel
    {
        public long Operation { get; set; }
        public string UserGroupUID { get; set; }
        public List<SiteUserGroupMappingStubModel> SiteUserGroupMapping { get; set; }
    }

    public class SiteUserGroupMappingStubModel
    {
        public string ParentUID { get; set; }
        public string SiteUID { get; set; }
        public List<UserGroupMappingUIDListStubModel> UserGroupMappingUIDList { get; set; }
    }

    // 권한
    public class UserGroupMappingUIDListStubModel
    {
        /// <summary>
        /// All four numeric members are ints. UID and ParentUID hold the referenced item and its
        /// parent as strings.
        /// </summary>
        public int ControlLevel { get; set; }
        public int DeviceType { get; set; }
        public int Type { get; set; }
        public string UID { get; set; }
        public string ParentUID { get; set; }
    }

    // EventList
    public class EventTypeListStubModel
    {
        public List<EventTypeStubModel> EventType { get; set; }
    }

    public class EventTypeStubModel
    {
        /// <summary>
        /// Because EventTypeStubModel is not nested, MetaInfo binds to the namespace-level
        /// MetaInfoStubModel with color, priority and related members.
        /// </summary>
        public MetaInfoStubModel MetaInfo { get; set; }
        public string description { get; set; }
        public string explanation { get; set; }
        public string extkey { get; set; }
        public long filter { get; set; }
        public string name { get; set; }
        public long source { get; set; }
        public long type { get; set; }
        public long value { get; set; }
    }

    public class MetaInfoStubModel
    {
        public string color { get; set; }
        public long display { get; set; }
        public long priority { get; set; }
        public bool relatedLocation { get; set; }
        public bool relatedWithLocation { get; set; }
        public string severity { get; set; }
        /// <summary>
        /// Keys keep their underscores, such as unit_type and used_event_action, since no renames
        /// are applied.
        /// </summary>
        public long unit_type { get; set; }
        public long used_event_action { get; set; }
        public long discardTimeSec { get; set; }
    }

    public class FileInfoStubModel
    {
        public string FileName { get; set; }
        /// <summary>
        /// FileSize is an int, so a size above 2147483647 bytes cannot be stored and fails
        /// conversion. SoundFileInfoStubModel uses the same limit.
        /// </summary>
        public int FileSize { get; set; }
        public string FileUniqueName { get; set; }
        public int Index { get; set; }
    }

    public class SoundFileInfoListStubModel
    {
        public List<SoundFileInfoStubModel> FileInfo { get; set; }
    }

    /// <summary>
    /// Mixes lower camel record keys with the PascalCase keys FileSize and FileName in one object,
    /// so both casings appear in the same JSON.
    /// </summary>
    public class SoundFileInfoStubModel
    {
        public string guid { get; set; }
        public string parentGuid { get; set; }
        public int type { get; set; }
        public bool deleted { get; set; }
        public int subType { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string domainGuid { get; set; }
        public int fileRevision { get; set; }
        public long createTime { get; set; }
        public int index { get; set; }
        public int FileSize { get; set; }
        public string FileName { get; set; }
    }


    public class ResultStubModel
    {
        /// <summary>
        /// The single RESULT int is the whole body.
        /// </summary>
        public int RESULT { get; set; }
    }

    public class EmailStubModel
    {
        public string Description { get; set; }
        /// <summary>
        /// Receivers are nested objects inside each email entry. IsCC is an int rather than a bool,
        /// so JSON must supply a number for it.
        /// </summary>
        public List<EmailReceiverStubModel> EMAILRECEIVER { get; set; }
        public string Name { get; set; }
        public string NameExt { get; set; }
        public string ParentUID { get; set; }
        public int SMTPPort { get; set; }
        public int SendInterval { get; set; }
        public string SenderAddress { get; set; }
        public string SenderID { get; set; }
        public string SenderName { get; set; }
        public string SenderPassword { get; set; }
        public string SenderServer { get; set; }
        public string Subject { get; set; }
        public int Type { get; set; }
        public string UID { get; set; }
        public int UseAuthentication { get; set; }
        public int UseSSL { get; set; }
        public int smtpport { get; set; }

        public class EmailReceiverStubModel
        {
            public string Address { get; set; }
            public string EmailUID { get; set; }
            public int IsCC { get; set; }
            public string UserUID { get; set; }
        }
    }

    public class EmailListStubModel
    {
        public List<EmailStubModel> EMAIL { get; set; }
    }

    /// <summary>
    /// Five action kinds arrive as arrays, while CgiAction is a single object, so its JSON must be
    /// an object, not a list. Every action carries a WorkflowUID string, and the b-prefixed members
    /// are ints.
    /// </summary>
    public class ActionListStubModel
    {
        public List<AlarmOutActionStubModel> AlarmOutAction { get; set; }
        public List<CameraActionStubModel> CameraAction { get; set; }
        public List<ConsoleActionStubModel> ConsoleAction { get; set; }
        public List<SystemManagerActionStubModel> SystemManagerAction { get; set; }
        public List<CmdActionStubModel> CmdAction { get; set; }
        public CgiActionStubModel CgiAction { get; set; }

        public class AlarmOutActionStubModel
        {
            public string TargetUID { get; set; }
            public string WorkflowUID { get; set; }
            public int bAlarmOutEnable { get; set; }
        }
        public class CameraActionStubModel
        {
            public int PTZGroup { get; set; }
            public int PTZSwing { get; set; }
            public int PTZTouring { get; set; }
            public int ShowThumbnail { get; set; }
            public string TargetUID { get; set; }
            public int UseTalk { get; set; }
            public string WorkflowUID { get; set; }
            public int bInstantViewer { get; set; }
            public int bInstantViewerRecord { get; set; }
            public int eventRecordTimeSec { get; set; }
            public int nPresetIndex { get; set; }
            public int bRecordingStop { get; set; }
        }
        public class ConsoleActionStubModel
        {
            public string WorkflowUID { get; set; }
            public int bPopUp { get; set; }
            public int bSound { get; set; }
            public string soundPath { get; set; }
            public string soundFileName { get; set; }   
            /// <summary>
            /// soundFileIndex and soundPlayType are uints, so negative JSON numbers cannot be
            /// stored and fail conversion.
            /// </summary>
            public uint soundFileIndex { get; set; }
            public uint soundPlayType { get; set; }
            public string layoutGuid { get; set; }
        }

        public class CmdActionStubModel
        {
            public string WorkflowUID { get; set; }
            public string TargetUID { get; set; }
            public int bCmd { get; set; }
        }

        public class CgiActionStubModel
        {
            public string WorkflowUID { get; set; }
            public int bCgi { get; set; }
        }
        public class SystemManagerActionStubModel
        {
            public string WorkflowUID { get; set; }
            public int bEmail { get; set; }
        }
    }

  
}
