/*
 * Declares data holders for vehicle plate records, their edit history, plate event queries, paged
 * query results and gate settings. None of these types holds logic; each one only carries values.
 * AnprQueryStubModel is the request shape: its nested SourceID and Type lists narrow a search, and
 * two members are kept out of its JSON. AnprQueryResultModel pairs one AnprMetaInfoModel page
 * summary with a list of AnprEventModel entries. AnprParkingListModel has the same paged layout,
 * but it lists UnregisteredVehicleModel entries and has its own nested MetaInfo.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Services.DataService.WebService
{
    public class VehicleInfoStubModel
    {
        public string plateNumber;
        public int plateCategory;
        public string name;
        public string phoneNumber;
        public string address1;                       
        public string address2;
        public string carType;
        public string color;
        /// <summary>
        /// createDate is a DateTime while expireDate is kept as text, so only createDate is read as
        /// a date value.
        /// </summary>
        public DateTime createDate;
        public string expireDate;
        public string description;
    }

    /// <summary>
    /// Repeats every field of VehicleInfoStubModel, with createDate renamed to
    /// plateNumberCreateDate, and adds guid, account, status, editDate and digit.
    /// </summary>
    public class VehicleHistoryInfoStubModel
    {
        public string guid;
        public string account;
        public string status;
        /// <summary>
        /// editDate is a long, unlike plateNumberCreateDate below, which is a DateTime, so the two
        /// dates are held in different forms.
        /// </summary>
        public long editDate;
        public string plateNumber;
        public string digit;
        public string name;
        public string address1;
        public string address2;
        public string phoneNumber;
        public string carType;
        public string color;
        public DateTime plateNumberCreateDate;
        public string expireDate;
        public string description;
        public int plateCategory;
    }

    public class AnprQueryStubModel
    {
        public class AnprType
        {
            /// <summary>
            /// ID starts as null, unlike AnprSourceID.ID, which starts as an empty list, so a
            /// caller must create this list before adding to it.
            /// </summary>
            public List<int> ID;
        }

        public class AnprSourceID
        {
            public List<string> ID = new List<string>();
        }

        /// <summary>
        /// JsonIgnore keeps ServerAddress and ServerPort out of the serialized JSON, so they stay
        /// on the object in memory but never appear in the body.
        /// </summary>
        [JsonIgnore]
        public string ServerAddress;
        [JsonIgnore]
        public ushort ServerPort;
        /// <summary>
        /// Page and ResidenceTime are nullable, so under Newtonsoft's default settings an unset
        /// value is written as null rather than 0.
        /// </summary>
        public int? Page;
        public long StartTime;
        public long EndTime;
        public string PlateNumber;
        public string Address1;
        public string Address2;
        public int? ResidenceTime;
        /// <summary>
        /// A new query already has NumPerPage at 0 and a SourceID with an empty ID list, while Type
        /// stays null until it is assigned.
        /// </summary>
        public int NumPerPage = 0;
        public AnprSourceID SourceID = new AnprSourceID();
        public AnprType Type = null;
    }

    public class AnprQueryResultModel
    {
        public AnprMetaInfoModel MetaInfo;
        /// <summary>
        /// The list starts empty, so a result read from JSON that lacks this key still gives an
        /// empty list instead of null.
        /// </summary>
        public List<AnprEventModel> AnprEventList = new List<AnprEventModel>();
    }

    public class AnprEventModel
    {
        public string carColor;
        public string carType;
        public string confirmDescription;
        /// <summary>
        /// confirmType is the only nullable value in this event, so it can be null, while
        /// confirmTime, a plain long, falls back to 0.
        /// </summary>
        public int? confirmType;
        public long confirmTime;
        public long detectionTime;
        public string digit;
        public int direction;
        public string expireDate;
        public string guid;
        public int logCategory;
        public int logType;
        public long occurrenceTime;
        public string ownerAddress1;
        public string ownerAddress2;
        public string ownerName;
        public string parameter;
        public string phoneNumber;
        public string plateNumber;
        public long plateNumberCreateTime;
        public long residenceTime;
        public string sourceName;
        public string sourceParentSystemUuid;
        public string sourcePid;
        public string sourceSystemUuid;
        public string sourceUid;
        public string userGroupUid;
        public string userId;
        public string userUid;
    }

    public class AnprMetaInfoModel
    {
        /// <summary>
        /// All four counters start at 0, so a meta block missing from the JSON reads as zero items
        /// and zero pages.
        /// </summary>
        public int CurrentCount = 0;
        public int CurrentPage = 0;
        public int TotalCount = 0;
        public int TotalPage = 0;
    }

    /// <summary>
    /// Holds the settings for one guid: a direction, a linked gateGuid, a gatePolicy code, and
    /// whether a sign board at signBoardIp is used.
    /// </summary>
    public class AnprConfigStubModel
    {
        public string guid;
        public int direction;
        public string gateGuid;
        public string signBoardIp;
        public bool useSignBoard;
        public int gatePolicy;
    }

    /// <summary>
    /// Every field here also appears in AnprEventModel with the same name and type, so this type is
    /// a narrower view of an event record.
    /// </summary>
    public class UnregisteredVehicleModel
    {
        public string guid;
        public string sourceUid;
        public int logType;
        public int logCategory;
        public long detectionTime;
        public string plateNumber;
        public string digit;
        public string ownerName;
        public string ownerAddress1;
        public string ownerAddress2;
        public string phoneNumber;
        public string carType;
        public string carColor;
        public long confirmTime;
        public string confirmDescription;
    }

    public class AnprParkingListModel
    {
        /// <summary>
        /// Carries the same four counters as AnprMetaInfoModel, but as a separate nested type, so
        /// the two cannot be assigned to each other.
        /// </summary>
        public class MetaInfo
        {
            public int CurrentCount;
            public int CurrentPage;
            public int TotalCount;
            public int TotalPage;
        }

        /// <summary>
        /// Both members are auto-properties with no initializer, so they stay null when the JSON
        /// lacks them.
        /// </summary>
        public List<UnregisteredVehicleModel> AnprParkingList { get; set; }
        public MetaInfo metaInfo { get; set; }
    }
}
