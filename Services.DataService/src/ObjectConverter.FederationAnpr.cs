/*
 * Maps between the service's internal data structures and the web-service stub models in both
 * directions, mostly one static method per pair that builds a new target object field by field and
 * returns it. The two methods with a ref parameter instead write into an object the caller
 * supplies. The methods share no state and need no call order; the static logger and Random are
 * set up once, before the class is first used. Lists are walked with foreach, so output keeps
 * input order, and a null list throws when iterated unless it is checked first, as in the
 * model-to-data tile conversion.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RENSATO.SSM.Libraries.DataStructure;
using Library.Logger;
using MQClient;
using Newtonsoft.Json;
using Services.DataService.WebService;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;

namespace Services.DataService
{
    public partial class ObjectConverter
    {
        private static readonly Logger logger = LogConfig.GET(typeof(ObjectConverter));

        /// <summary>
        /// The Random is seeded with Environment.TickCount, the milliseconds since the system
        /// started, so two instances created within the same tick would produce the same sequence;
        /// one shared instance serves the whole class.
        /// </summary>
        private static int seed = Environment.TickCount;
        private static Random random = new Random(seed);

        #region FederationEvent

        /// <summary>
        /// Copies the event code, name and status across, and casts the numeric Source to LOG_TYPE;
        /// an enum cast does not check that the value names a defined member, so an unknown source
        /// passes through as a bare number.
        /// </summary>
        public static FederationEventInfo ConvertFederationEvent(FederationEventFilterStubModel federationEventFilterStubModel)
        {
            var info = new FederationEventInfo();
            info.fedevent_code = federationEventFilterStubModel.EventCode;
            info.fedevent_description = federationEventFilterStubModel.Name;
            info.fedevent_status = federationEventFilterStubModel.Status;
            info.fedevent_type = (LOG_TYPE)federationEventFilterStubModel.Source;
            return info;
        }

        /// <summary>
        /// Each element must really be a FederationEventInfo, otherwise the cast throws
        /// InvalidCastException and no partial list is returned; every converted item is appended,
        /// so the result has the same length and order as the input, and an empty input gives an
        /// empty list.
        /// </summary>
        public static List<FederationEventFilterStubModel> ConvertFederationEventList(List<BaseObj> list)
        {
            var listfederationFilterStub = new List<FederationEventFilterStubModel>();
            foreach (var baseObj in list)
            {
                var federationEventInfo = (FederationEventInfo) baseObj;
                var federationEventFilterStubModel = ConvertFederationEvent(federationEventInfo);
                listfederationFilterStub.Add(federationEventFilterStubModel);
            }
            return listfederationFilterStub;
        }

        #endregion

        #region MediaGatewayMapping

        /// <summary>
        /// Builds one mapping whose TargetID is the new media gateway, with one entry per moved
        /// device: MappingID is the device and MappingPID the gateway it left. For example, device
        /// 1 leaving gateway A and device 2 leaving gateway B, both for gateway C, give TargetID C
        /// and entries (1, A) and (2, B). Every Guid becomes its standard hyphenated string form.
        /// </summary>
        public static MediaGatewayMappingStubModel ConvertMediaGatewayMapping(ChangeMediagatewayInfo changeMediagatewayInfo)
        {
            var mediaGatewayMappingStubModel = new MediaGatewayMappingStubModel();
            mediaGatewayMappingStubModel.TargetID = changeMediagatewayInfo.m_NewMediagatewayUuid.ToString();
            mediaGatewayMappingStubModel.Mapping = new List<MediaGatewayMappingStubModel.MappingStubModel>();
            // ltDevice must not be null; an empty list yields a mapping with TargetID set and no
            // entries.
            foreach (ChangeMediagatewayInfo.DeviceInfo deviceInfo in changeMediagatewayInfo.ltDevice)
            {
                var mappingModel = new MediaGatewayMappingStubModel.MappingStubModel();
                mappingModel.MappingID = deviceInfo.m_DeviceUuid.ToString();
                mappingModel.MappingPID = deviceInfo.m_OldMediagatewayUuid.ToString();
                mediaGatewayMappingStubModel.Mapping.Add(mappingModel);
            }
            return mediaGatewayMappingStubModel;
        }
        #endregion

        #region TilePatternData

        /// <summary>
        /// 拼图配置convert
        /// </summary>
        /// <param name="tilePatternData"></param>
        /// <returns></returns>
        public static TilePatternDataModel ConvertTilePatternData(TilePatternData tilePatternData)
        {
            // Copies the grid size and each tile's span and top-left coordinates unchanged; unlike
            // the reverse conversion, m_lstTileRect is iterated without a null check, so it must
            // exist.
            var tilePatternDataModel = new TilePatternDataModel();
            // The enum goes out as its numeric value; the reverse overload casts the same number
            // back to CONFIGURATION_TYPE.
            tilePatternDataModel.type = (uint)tilePatternData.ConfigType;
            tilePatternDataModel.name = tilePatternData.Name;
            tilePatternDataModel.guid = tilePatternData.Uuid.ToString();
            tilePatternDataModel.parentGuid = tilePatternData.ParentUuid.ToString();
            tilePatternDataModel.createTime = tilePatternData.m_nCreateTime;
            tilePatternDataModel.totalColumns = tilePatternData.m_nTotalColums;
            tilePatternDataModel.totalRows = tilePatternData.m_nTotalRows;
            tilePatternDataModel.tileRectList = new List<TileRectListStubModel>();
            foreach (var tileRect in tilePatternData.m_lstTileRect)
            {
                var model = new TileRectListStubModel();
                model.columnSpan = tileRect.m_nColumnSpan;
                model.rowSpan = tileRect.m_nRowSpan;
                model.coordinateX = tileRect.m_nX;
                model.coordinateY = tileRect.m_nY;
                tilePatternDataModel.tileRectList.Add(model);
            }
            return tilePatternDataModel;
        }

        /// <summary>
        /// The model's type is copied back into ConfigType, the reverse of the conversion above.
        /// </summary>
        public static TilePatternData ConvertTilePatternData(TilePatternDataModel tilePatternDataModel)
        {
            var tilePatternData = new TilePatternData();
            tilePatternData.ConfigType = (CONFIGURATION_TYPE)tilePatternDataModel.type;
            tilePatternData.Name = tilePatternDataModel.name;
            // new Guid throws ArgumentNullException for null and FormatException for text that is
            // not a GUID, so guid and parentGuid must both be present and well formed; there is no
            // Guid.Empty fallback here, unlike the ANPR event conversion.
            tilePatternData.Uuid = new Guid(tilePatternDataModel.guid);
            tilePatternData.ParentUuid = new Guid(tilePatternDataModel.parentGuid);

            tilePatternData.m_nCreateTime = tilePatternDataModel.createTime;
            tilePatternData.m_nTotalColums = (int)tilePatternDataModel.totalColumns;
            tilePatternData.m_nTotalRows = (int)tilePatternDataModel.totalRows;          
            tilePatternData.m_lstTileRect = new List<TilePatternData.TileRect>();
            // A missing tile list leaves m_lstTileRect as an empty list rather than null, so later
            // code can iterate it without a check.
            if(tilePatternDataModel.tileRectList != null)
            {
                foreach (var model in tilePatternDataModel.tileRectList)
                {
                    var tileRect = new TilePatternData.TileRect();
                    tileRect.m_nRowSpan = (int)model.rowSpan;
                    tileRect.m_nColumnSpan = (int)model.columnSpan;
                    tileRect.m_nX = (int)model.coordinateX;
                    tileRect.m_nY = (int)model.coordinateY;

                    tilePatternData.m_lstTileRect.Add(tileRect);
                }
            }       
            return tilePatternData;
        }
        #endregion

        #region ClusteringInfo

        /************************
         * ClusteringInfo
         * *********************/
        public static ClusteringInfoStubModel ConvertClusteringInfo(ClusteringInfo clusteringInfo)
        {
            ClusteringInfoStubModel clusteringInfoStubModel = new ClusteringInfoStubModel();
            clusteringInfoStubModel.clusterPassword = clusteringInfo.clusterPassword;
            clusteringInfoStubModel.domainGuid = clusteringInfo.domainGuid;
            // The stub names the main server serverGuid; the reverse overload maps serverGuid back
            // to mainServerGuid, so a round trip keeps all four values.
            clusteringInfoStubModel.serverGuid = clusteringInfo.mainServerGuid;
            clusteringInfoStubModel.masterGuid = clusteringInfo.masterGuid;
            return clusteringInfoStubModel;
        }

        public static ClusteringInfo ConvertClusteringInfo(ClusteringInfoStubModel clusteringInfoStubModel)
        {
            ClusteringInfo clusteringInfo = new ClusteringInfo();
            clusteringInfo.clusterPassword = clusteringInfoStubModel.clusterPassword;
            clusteringInfo.domainGuid = clusteringInfoStubModel.domainGuid;
            clusteringInfo.mainServerGuid = clusteringInfoStubModel.serverGuid;
            clusteringInfo.masterGuid = clusteringInfoStubModel.masterGuid;
            return clusteringInfo;
        }

        public static NtpLastSyncTime ConvertNtpLastSyncTime(NtpSyncTimeStubModel ntpSyncTimeStubModel)
        {
            NtpLastSyncTime ntpLastSyncTime = new NtpLastSyncTime();
            ntpLastSyncTime.lastSyncTime = ntpSyncTimeStubModel.ntpLastSync;
            return ntpLastSyncTime;
        }

        public static ServerTimeInfo ConvertServerTime(ServerTimeStubModel serverTimeStubModel)
        {
            ServerTimeInfo serverTimeInfo = new ServerTimeInfo();
            string serverTime = serverTimeStubModel.serverTime;
            // A null serverTime leaves serverTime on the result at its default value instead of
            // failing.
            if (serverTime != null)
            {
                // Expects year-month-day and hour:minute:second separated by a single space;
                // splitting on ' ', then '-' and ':', gives six integers in that order, and
                // milliseconds are fixed at 0. A missing part throws IndexOutOfRangeException and
                // a non-numeric part throws FormatException.
                string[] temp = serverTime.Split(' ');
                string[] date = temp[0].Split('-');
                string[] time = temp[1].Split(':');
                serverTimeInfo.serverTime = new SYSTEM_TIME(int.Parse(date[0]), int.Parse(date[1]), int.Parse(date[2]),
                    int.Parse(time[0]), int.Parse(time[1]), int.Parse(time[2]), 0);
            }
            return serverTimeInfo;        
        }

        public static List<RENSATO.SSM.Libraries.DataStructure.Control.ChannelFailOverPriority> ConvertFailoverpriority(List<ChannelFailoverPriorityStubModel> channelFailoverPriorityStubModel)
        {
            List<ChannelFailOverPriority> channelFailOverPriorities = new List<ChannelFailOverPriority>();
            // Copies guid, failover priority and device id for each entry into a new list in the
            // same order; an empty input gives an empty list and a null input throws.
            foreach (ChannelFailoverPriorityStubModel model in channelFailoverPriorityStubModel)
            {
                ChannelFailOverPriority channelPriorityTemp = new ChannelFailOverPriority();
                channelPriorityTemp.guid = model.guid;
                channelPriorityTemp.failOverPriority = model.failOverPriority;
                channelPriorityTemp.deviceId = model.deviceId;
                channelFailOverPriorities.Add(channelPriorityTemp);
            }

            return channelFailOverPriorities;
        }

        /// <summary>
        /// license Purchase
        /// </summary>
        /// <param name="licensePurchaseRequest">LicenseRequest</param>
        /// <returns>List of LicensePurchaseStubModel</returns>
        public static List<LicensePurchaseStubModel> ConvertLicensePurchase(LicenseRequest licensePurchaseRequest)
        {
            List<LicensePurchaseStubModel> list = new List<LicensePurchaseStubModel>();
            return list;
        }

        #endregion

        #region VehicleInfo

        /// <summary>
        /// StubModel -> Vehicle
        /// </summary>
        /// <param name="vehicleInfo"></param>
        /// <returns></returns>
        public static RENSATO.SSM.Libraries.DataStructure.Control.VehicleInfo ConvertToVehicle(VehicleInfoStubModel vehicleInfo)
        {
            RENSATO.SSM.Libraries.DataStructure.Control.VehicleInfo vehicle = new RENSATO.SSM.Libraries.DataStructure.Control.VehicleInfo();

            // Every field has the same name on both sides; no value is validated, trimmed or
            // defaulted on the way.
            vehicle.plateNumber = vehicleInfo.plateNumber;
            vehicle.name = vehicleInfo.name;
            vehicle.phoneNumber = vehicleInfo.phoneNumber;
            vehicle.plateCategory = vehicleInfo.plateCategory;
            vehicle.address1 = vehicleInfo.address1;
            vehicle.address2 = vehicleInfo.address2;
            vehicle.color = vehicleInfo.color;
            vehicle.carType = vehicleInfo.carType;
            vehicle.createDate = vehicleInfo.createDate;
            vehicle.expireDate = vehicleInfo.expireDate;
            vehicle.description = vehicleInfo.description;
            return vehicle;
        }

        /// <summary>
        /// StubModel -> VehicleHistory
        /// </summary>
        /// <param name="vehicleHistoryInfo"></param>
        /// <returns></returns>
        public static RENSATO.SSM.Libraries.DataStructure.Control.VehicleHistoryInfo ConvertToVehicleHistory(VehicleHistoryInfoStubModel vehicleHistoryInfo)
        {
            RENSATO.SSM.Libraries.DataStructure.Control.VehicleHistoryInfo vehicleHis = new RENSATO.SSM.Libraries.DataStructure.Control.VehicleHistoryInfo();

            // Only account changes name, becoming useraccount; every other field is copied under
            // the same name.
            vehicleHis.guid = vehicleHistoryInfo.guid;
            vehicleHis.useraccount = vehicleHistoryInfo.account;
            vehicleHis.status = vehicleHistoryInfo.status;
            vehicleHis.editDate = vehicleHistoryInfo.editDate;
            vehicleHis.plateNumber = vehicleHistoryInfo.plateNumber;
            vehicleHis.digit = vehicleHistoryInfo.digit;
            vehicleHis.name = vehicleHistoryInfo.name;
            vehicleHis.address1 = vehicleHistoryInfo.address1;
            vehicleHis.address2 = vehicleHistoryInfo.address2;
            vehicleHis.phoneNumber = vehicleHistoryInfo.phoneNumber;
            vehicleHis.carType = vehicleHistoryInfo.carType;
            vehicleHis.color = vehicleHistoryInfo.color;
            vehicleHis.plateNumberCreateDate = vehicleHistoryInfo.plateNumberCreateDate;
            vehicleHis.expireDate = vehicleHistoryInfo.expireDate;
            vehicleHis.description = vehicleHistoryInfo.description;
            return vehicleHis;
        }

        #endregion

        #region AnprEvent & AnprParkingList

        /// <summary>
        /// Copies the camera list and time range, then fills only the criterion chosen by
        /// searchType: plate number, a one-element registration type list, building and house
        /// number as Address1 and Address2, or residence time. The other criteria keep the model's
        /// initial values, and a searchType outside these four sends only cameras and times.
        /// </summary>
        public static AnprQueryStubModel ConverAnprQuery(AnprQuery anprQuery)
        {
            AnprQueryStubModel aqm = new AnprQueryStubModel();
            foreach (Guid v in anprQuery.cameraList)
            {
                // Nothing here creates SourceID or its ID list, so the model must provide both
                // when it is constructed; otherwise this line throws NullReferenceException.
                aqm.SourceID.ID.Add(v.ToString());
            }
            aqm.StartTime = anprQuery.startTime;
            aqm.EndTime = anprQuery.endTime;
            if (anprQuery.searchType == ANPR_SEARCH_TYPE.PLATE_NUMBER)  // plate number
            {
                aqm.PlateNumber = anprQuery.plateNumber;
            }
            else if (anprQuery.searchType == ANPR_SEARCH_TYPE.REGISTRATION_TYPE)   // registration type
            {
                aqm.Type = new AnprQueryStubModel.AnprType();
                aqm.Type.ID = new List<int>();
                // The registration type is sent as its int value inside a new single-item list.
                aqm.Type.ID.Add((int)anprQuery.registeredType);
            }
            else if (anprQuery.searchType == ANPR_SEARCH_TYPE.ADDRESS)  // address
            {
                aqm.Address1 = anprQuery.buildingNumber;
                aqm.Address2 = anprQuery.houseNumber;
            }
            else if (anprQuery.searchType == ANPR_SEARCH_TYPE.LENGTH_OF_RESIDENCE) // length of residence
            {
                aqm.ResidenceTime = anprQuery.residenceTime;
            }
            return aqm;
        }

        /// <summary>
        /// StubModel -> Event
        /// </summary>
        /// <param name="anprEventModel"></param>
        /// <returns></returns>
        public static AnprEvent ConvertAnprEvent(AnprEventModel anprEventModel)
        {
            AnprEvent anprEvent = new AnprEvent();

            anprEvent.carColor = anprEventModel.carColor;
            anprEvent.carType = anprEventModel.carType;
            anprEvent.confirmDescription = anprEventModel.confirmDescription;
            // confirmType is nullable on the model; when it is absent the event keeps its default
            // confirm type instead of failing on Value.
            if (anprEventModel.confirmType != null)
                anprEvent.confirmType = (ANPR_CONFIRM_TYPE)anprEventModel.confirmType.Value;
            anprEvent.confirmTime = anprEventModel.confirmTime;
            anprEvent.detectionTime = anprEventModel.detectionTime;
            anprEvent.digit = anprEventModel.digit;
            anprEvent.direction = anprEventModel.direction;
            anprEvent.expireDate = anprEventModel.expireDate;
            // The result of TryParse is ignored: a null or malformed id leaves Guid.Empty in the
            // field and the conversion goes on. The targets must be fields, because out cannot
            // take a property.
            Guid.TryParse(anprEventModel.guid, out anprEvent.guid);
            anprEvent.logCategory = anprEventModel.logCategory;
            anprEvent.logType = anprEventModel.logType;
            anprEvent.occurrenceTime = anprEventModel.occurrenceTime;
            anprEvent.ownerAddress1 = anprEventModel.ownerAddress1;
            anprEvent.ownerAddress2 = anprEventModel.ownerAddress2;
            anprEvent.ownerName = anprEventModel.ownerName;
            anprEvent.parameter = anprEventModel.parameter;
            anprEvent.phoneNumber = anprEventModel.phoneNumber;
            anprEvent.plateNumber = anprEventModel.plateNumber;
            anprEvent.plateNumberCreateTime = anprEventModel.plateNumberCreateTime;
            anprEvent.residenceTime = anprEventModel.residenceTime;
            anprEvent.sourceName = anprEventModel.sourceName;
            // The source and user ids below use the same lenient parsing, each falling back to
            // Guid.Empty on its own.
            Guid.TryParse(anprEventModel.sourceParentSystemUuid, out anprEvent.sourceParentSystemUuid);
            Guid.TryParse(anprEventModel.sourcePid, out anprEvent.sourcePid);
            Guid.TryParse(anprEventModel.sourceSystemUuid, out anprEvent.sourceSystemUuid);
            Guid.TryParse(anprEventModel.sourceUid, out anprEvent.sourceUid);
            Guid.TryParse(anprEventModel.userGroupUid, out anprEvent.userGroupUid);
            Guid.TryParse(anprEventModel.userId, out anprEvent.userId);
            Guid.TryParse(anprEventModel.userUid, out anprEvent.userUid);

            return anprEvent;
        }

        /// <summary>
        /// Event -> StubModel
        /// </summary>
        /// <param name="anprLogUpdateModel"></param>
        /// <param name="anprLogUpdate"></param>
        public static void ConvertAnprEvent(AnprEventModel anprLogUpdateModel, ref AnprEvent anprLogUpdate)
        {
            // The event is only read, never replaced, despite the ref; only plate number, id,
            // owner addresses, confirmation description, source system id and confirm type are
            // written, so the model's other fields keep their values.
            anprLogUpdateModel.plateNumber = anprLogUpdate.plateNumber;
            anprLogUpdateModel.guid = anprLogUpdate.guid.ToString();
            anprLogUpdateModel.ownerAddress1 = anprLogUpdate.ownerAddress1;
            anprLogUpdateModel.ownerAddress2 = anprLogUpdate.ownerAddress2;
            anprLogUpdateModel.confirmDescription = anprLogUpdate.confirmDescription;
            anprLogUpdateModel.sourceSystemUuid = anprLogUpdate.sourceSystemUuid.ToString();  
            // A confirm type of zero counts as unset, so the model's existing confirmType is kept;
            // any other value goes out as its int.
            if (anprLogUpdate.confirmType != 0)
                anprLogUpdateModel.confirmType = (int)anprLogUpdate.confirmType;
        }

        /// <summary>
        /// convert parking list
        /// </summary>
        /// <param name="anprModel"></param>
        /// <param name="parkinglist"></param>
        public static void ConvertToAnprParkingList(AnprParkingListModel anprModel, ref AnprParkingList parkinglist)
        {
            // Appends to the caller's UnregisteredVehicleList without clearing it, so two calls
            // with the same model add every vehicle twice; the list must already exist, and the
            // ref parameter itself is never reassigned.
            foreach (var anpr in anprModel.AnprParkingList)
            {
                AnprParkingList.UnregisteredVehicleInfo temp = new AnprParkingList.UnregisteredVehicleInfo();

                // Only these fields are copied, each under the same name; a vehicle entry gets no
                // source ids beyond sourceUid.
                temp.guid = anpr.guid;
                temp.sourceUid = anpr.sourceUid;
                temp.logType = anpr.logType;
                temp.logCategory = anpr.logCategory;
                temp.detectionTime = anpr.detectionTime;
                temp.plateNumber = anpr.plateNumber;
                temp.digit = anpr.digit;
                temp.ownerName = anpr.ownerName;
                temp.ownerAddress1 = anpr.ownerAddress1;
                temp.ownerAddress2 = anpr.ownerAddress2;
                temp.phoneNumber = anpr.phoneNumber;
                temp.carType = anpr.carType;
                temp.carColor = anpr.carColor;
                temp.confirmTime = anpr.confirmTime;
                temp.confirmDescription = anpr.confirmDescription;

                parkinglist.UnregisteredVehicleList.Add(temp);
            }
        }

        #endregion
    }
}
