/*
 * Carries one page of unregistered-vehicle records together with paging counters. The record list
 * starts empty, but metaInfo has no initializer and stays null until assigned, so callers must
 * check it before reading its counts.
 */
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class AnprParkingList : BaseObj
    {
        public class UnregisteredVehicleInfo
        {
            public string guid;
            public string sourceUid;
            public int logType;
            public int logCategory;
            /// <summary>
            /// detectionTime and confirmTime are plain longs, and no unit or epoch is fixed in this
            /// class.
            /// </summary>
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
        };
        public class MetaInfo
        {
            public int CurrentCount;
            public int CurrentPage;
            public int TotalCount;
            public int TotalPage;
        }
        /// <summary>
        /// This is an auto-property with no initializer, unlike the record list below.
        /// </summary>
        public MetaInfo metaInfo { get; set; }
        public List<UnregisteredVehicleInfo> UnregisteredVehicleList = new List<UnregisteredVehicleInfo>();
    }   
}
