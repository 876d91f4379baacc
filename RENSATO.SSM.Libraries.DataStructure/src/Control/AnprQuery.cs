/*
 * Defines a search request for ANPR events and the event records it returns. AnprQuery holds the
 * filter: camera Guids, search type, time span, registration type, residence time, and plate and
 * address parts. The matching AnprEvent items go in anprEventList. Every string field in AnprEvent
 * starts as empty and every Guid as Guid.Empty, so none of them is null until another value is
 * assigned.
 */
using RENSATO.SSM.Libraries.DataStructure.Json;
using System;
using System.Collections.Generic;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    public class AnprQuery : BaseObj
    {
        public List<Guid> cameraList = new List<Guid>();
        public ANPR_SEARCH_TYPE searchType;
        public long startTime;
        public long endTime;
        /// <summary>
        /// An unset query filters on NOT_REGISTERED with a residence time of 0 rather than leaving
        /// these fields at their type defaults.
        /// </summary>
        public ANPR_VEHICLE_REGISTERED_TYPE registeredType = ANPR_VEHICLE_REGISTERED_TYPE.NOT_REGISTERED;
        public int residenceTime = 0;               
        public string plateNumber = string.Empty;
        public string buildingNumber = string.Empty;
        public string houseNumber = string.Empty;
        public List<AnprEvent> anprEventList = new List<AnprEvent>();

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The copy and the original share the same
        /// cameraList and anprEventList objects, so adding to either list through one is seen
        /// through the other.
        /// </summary>
        public AnprQuery Copy(){
            return (AnprQuery)this.MemberwiseClone();
        }
    }

    public class AnprEvent : BaseObj
    {
        public ANPR_CONFIRM_TYPE confirmType;
        public long confirmTime;
        public long detectionTime;
        public int direction;
        public int logCategory;
        public int logType;
        public long occurrenceTime;
        public long plateNumberCreateTime;
        public long residenceTime;
        public bool doorOpen;

        public string carColor = string.Empty;
        public string carType = @"";
        public string confirmDescription = string.Empty;
        public string digit = string.Empty;
        public string expireDate = string.Empty;
        public Guid guid = Guid.Empty;
        public string ownerAddress1 = string.Empty;
        public string ownerAddress2 = string.Empty;
        public string ownerName = string.Empty;
        public string parameter = string.Empty;
        public string phoneNumber = string.Empty;
        public string plateNumber = string.Empty;
        public string sourceName = string.Empty;
        public Guid sourceParentSystemUuid = Guid.Empty;
        public Guid sourcePid = Guid.Empty;
        public Guid sourceSystemUuid = Guid.Empty;
        public Guid sourceUid = Guid.Empty;
        public Guid userGroupUid = Guid.Empty;
        public Guid userId = Guid.Empty;
        public Guid userUid = Guid.Empty;
    }
}
