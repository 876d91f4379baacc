/*
 * Maps web-service stub models for a video wall and its parts into the library's channel data
 * structures: the wall itself, its monitors, layouts, sequences, spots and a shared base-unit
 * block. Every converter builds a fresh target with empty GUIDs and then copies fields one by one,
 * so nothing is shared between calls and no call order is needed. Most text fields map null to an
 * empty string and null GUID text to Guid.Empty, while nested lists and AdditionalInfoList
 * key/value pairs fill the child collections and the few extra settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;

namespace Services.DataService
{
    public partial class ObjectConverter
    {
        /// <summary>
        /// Builds a VideoWall from a component stub. A null GUID string becomes Guid.Empty, but a
        /// non-null string that is not a valid GUID, including "", makes new Guid throw, so callers
        /// must pass well-formed or null ids.
        /// </summary>
        public static VideoWall ConvertStubModelToVideoWall(WebService.SvmComponentStubModel component)
        {
            var videowall = new RENSATO.SSM.Libraries.DataStructure.Channels.VideoWall(Guid.Empty, Guid.Empty);                     
            videowall.Uuid      	= (component.guid != null) ? new Guid(component.guid) : Guid.Empty;
            videowall.ParentUuid        = (component.parentGuid != null) ? new Guid(component.parentGuid) : Guid.Empty;
            videowall.ChannelType       = (CHANNEL_TYPE)((uint)component.type);
            videowall.Name 	        = (component.name != null) ? component.name : "";
            videowall.Name2             = (component.name2 != null) ? component.name2 : "";
            videowall.Description 	= (component.description != null) ? component.description : "";
            videowall.Order 	        = (ulong)component.ordering;
            videowall.PeerAddress 	= (component.peerAddress != null) ? component.peerAddress : "";
            videowall.Disable 		= component.disable;
            videowall.Extension 	= component.extension;
            videowall.ExtUuid 	        = (component.externalId != null) ? component.externalId : "";
            // A stored INVALID failover status is replaced by OFF, so the wall never carries
            // INVALID; any other integer is cast straight to FAILOVER_STATUS.
            videowall.FailoverStatus    = (FAILOVER_STATUS)((component.failOverStatus == (int)FAILOVER_STATUS.INVALID)?(int)FAILOVER_STATUS.OFF:component.failOverStatus);
            // Unlike the other GUID fields, this one also treats "" as absent, so an empty
            // failover parent yields Guid.Empty instead of a parse exception.
            videowall.FailOverParentGuid = (component.failOverParentGUID != null && component.failOverParentGUID != "") ? Guid.Parse(component.failOverParentGUID) : Guid.Empty;
            ulong ihex;
            // Capability arrives as hex text without a "0x" prefix, e.g. "1A" parses to 26. If the
            // text is null or not hex, TryParse returns false and Capability keeps whatever value
            // the constructor gave it.
            if (ulong.TryParse(component.capability, NumberStyles.HexNumber, CultureInfo.InstalledUICulture, out ihex))
            {
                videowall.Capability = (ENTITY_CAPABILITY)ihex;   
            }
            ulong ihex2;
            // Same hex parsing for the second capability word; a failed parse leaves Capability2
            // at its constructed value.
            if (ulong.TryParse(component.capability2, NumberStyles.HexNumber, CultureInfo.InstalledUICulture, out ihex2))
            {
                videowall.Capability2 = (ENTITY_CAPABILITY2)ihex2;
            }
            // Network details are delegated to ConvertNetworkInfo, so the wall's NetInfo depends
            // entirely on that helper's handling of the stub's networkInfo.
            videowall.NetInfo           = ConvertNetworkInfo(component.networkInfo);
            
            videowall.m_UserGroupUuid = (component.userGroupGuid != null) ? new Guid(component.userGroupGuid) : Guid.Empty;
            videowall.m_nLicenseChannel = (uint)component.licenseChannel;
            videowall.m_nWallType = (WALL_TYPE)((int)component.wallType);
            // The row count is read from the stub field named lowCount, paired with columnCount
            // below to give the wall's grid size.
            videowall.m_nRow = (uint)component.lowCount;
            videowall.m_nColumn = (uint)component.columnCount;
            videowall.m_strWallPattern = (component.wallPattern != null) ? component.wallPattern : "";
            videowall.m_nMaxPortCnt = (uint)component.maxPortCnt;
            // The last wall mode is stored as an id and a separate type; both come straight from
            // the stub with no check that they agree.
            videowall.m_LastWallModeUuid = (component.lastWallModeGuid != null) ? new Guid(component.lastWallModeGuid) : Guid.Empty;
            videowall.m_LastWallModeType = (WALLMODE)((int)component.lastWallModeType);        
            videowall.m_strWallOsdflag = (component.wallOsdFlag != null) ? component.wallOsdFlag : "";
            videowall.m_nOsdEventDiscardTime = (uint)component.osdEventDiscardTime;
            videowall.m_nOsdTextSize = (uint)component.osdTextSize;
            videowall.m_nOsdIconSize = (uint)component.osdIconSize;
            videowall.m_nMapTileSize = (uint)component.mapTileSize;
            return videowall;
        }

        /// <summary>
        /// Builds a WallMonitor from a channel stub: the common channel fields first, then the
        /// decoder link, monitor and source indexes, and source info. It does exactly the same
        /// mapping as ConvertWallMonitor at the end of this file.
        /// </summary>
        public static WallMonitor ConvertStubModelToWallMonitor(WebService.SvmChannelStubModel channel)
        {
            var wallMonitor = new WallMonitor(Guid.Empty, Guid.Empty);
            wallMonitor.Uuid = (channel.guid != null) ? new Guid(channel.guid) : Guid.Empty;
            wallMonitor.ParentUuid = (channel.parentGuid != null) ? new Guid(channel.parentGuid) : Guid.Empty;
            wallMonitor.ChannelType = (CHANNEL_TYPE)((uint)channel.type);
            wallMonitor.Name = (channel.name != null) ? channel.name : "";
            wallMonitor.Name2 = (channel.name2 != null) ? channel.name2 : "";
            wallMonitor.Description = (channel.description != null) ? channel.description : "";
            wallMonitor.Order = (ulong)channel.ordering;
            wallMonitor.PeerAddress = (channel.peerAddress != null) ? channel.peerAddress : "";
            wallMonitor.Disable = channel.disable;
            wallMonitor.Extension = channel.extension;
            wallMonitor.ExtUuid = (channel.externalId != null) ? channel.externalId : "";
            ulong ihex;
            // Hex capability parsing as in the wall converter; unparsable text leaves the
            // constructed default.
            if (ulong.TryParse(channel.capability, NumberStyles.HexNumber, CultureInfo.InstalledUICulture, out ihex))
                wallMonitor.Capability = (ENTITY_CAPABILITY)ihex;
            ulong ihex2;
            if (ulong.TryParse(channel.capability2, NumberStyles.HexNumber, CultureInfo.InstalledUICulture, out ihex2))
                wallMonitor.Capability2 = (ENTITY_CAPABILITY2)ihex2;

            wallMonitor.ChannelSubType = (CHANNEL_SUB_TYPE)(channel.subType);
            // The decoder GUID and the decoder's own monitor GUID tie this wall monitor to a
            // physical output; either one may be Guid.Empty when the stub sends null.
            wallMonitor.m_DecoderUuid = (channel.decoderGuid != null) ? new Guid(channel.decoderGuid) : Guid.Empty;
            wallMonitor.m_DecoderMonitorUuid = (channel.decoderMonitorGuid != null) ? new Guid(channel.decoderMonitorGuid) : Guid.Empty;
            wallMonitor.m_nDecoderMonitorIndex = (uint)channel.decoderMonitorIndex;
            wallMonitor.m_nWallMonitorIndex = (uint)channel.wallMonitorIndex;
            wallMonitor.m_nSourceIndex = (uint)channel.sourceIndex;
            wallMonitor.m_strSourceName = (channel.sourceName != null) ? channel.sourceName : "";
            wallMonitor.m_nMonitorSourceType = (SVM_DEVICE_TYPE)((int)channel.monitorSourceType);
            return wallMonitor;
        }

        /// <summary>
        /// Builds a WallLayout whose parent is the wall. UID and ParentUID have no null guard here,
        /// so both must be valid GUID strings or new Guid throws.
        /// </summary>
        public static WallLayout ConvertStubModelToWallLayout(WebService.WallLayoutStubModel layoutModel)
        {
            var wallLayout = new WallLayout(Guid.Empty, Guid.Empty);
            wallLayout.Uuid = new Guid(layoutModel.UID);
            wallLayout.ParentUuid = new Guid(layoutModel.ParentUID);
            // The wall id is copied from ParentUuid, so a layout always points at the wall that
            // owns it.
            wallLayout.m_WallUuid = wallLayout.ParentUuid;
            wallLayout.Name = layoutModel.Name;
            wallLayout.Description = layoutModel.Description;
            wallLayout.m_nWallLayoutType = (WALL_LAYOUT_TYPE)(int)layoutModel.LayoutType;
            wallLayout.m_strWallPattern = layoutModel.Pattern;

            // Extra settings come as key/value pairs. Keys match exactly and are case-sensitive,
            // unknown keys are ignored, and if a key repeats the last pair wins.
            if (layoutModel.AdditionalInfoList != null)
            {
                foreach (var pair in layoutModel.AdditionalInfoList)
                {
                    if (pair.Key == "usergroup_id")
                    {
                        // The value must be a valid GUID string; a null or malformed value throws
                        // here and aborts the whole conversion.
                        wallLayout.m_UserGroupUuid = new Guid(pair.Value);
                    }
                    else if (pair.Key == "row")
                    {
                        // uint.TryParse writes 0 on failure, so a non-numeric or negative "row"
                        // value sets m_nRow to 0 rather than leaving it untouched.
                        uint.TryParse(pair.Value, out wallLayout.m_nRow);
                    }
                    else if (pair.Key == "column")
                    {
                        // Same rule as for rows: an unparsable "column" value stores 0.
                        uint.TryParse(pair.Value, out wallLayout.m_nCol);
                    }
                }
            }

            if (layoutModel.LayoutItemList != null)
            {
                foreach (var stubItem in layoutModel.LayoutItemList)
                {
                    // Every stub item becomes one WallLayoutItem appended in list order, whatever
                    // its type.
                    var layoutItem = new WallLayout.WallLayoutItem();
                    layoutItem.m_nMonitorItemType = (MONITOR_ITEM_TYPE)((int)stubItem.ItemType);
                    // An item GUID of null or "" becomes Guid.Empty, so blank ids are tolerated
                    // here.
                    layoutItem.m_MonitorItemUuid = (stubItem.itemGuid != null) && (stubItem.itemGuid != "") ? new Guid(stubItem.itemGuid) : Guid.Empty;
                    layoutItem.m_nWallMonitorIndex = (uint)stubItem.ItemIndex;
                    // A fresh rectangle list is created for every item, so items of any type other
                    // than LAYOUT end up with an empty but non-null tile list.
                    layoutItem.PatternData.m_lstTileRect = new List<TilePatternData.TileRect>();

                    layoutItem.PatternData.m_nTotalRows = (int)stubItem.totalRows;
                    layoutItem.PatternData.m_nTotalColums = (int)stubItem.totalColumns;
                    layoutItem.Name = (stubItem.name != null) ? stubItem.name : "";
                    layoutItem.Description = (stubItem.description != null) ? stubItem.description : "";

                    // A LAYOUT item describes a tiled camera layout rather than a single
                    // referenced item, so its item GUID is cleared and its cameras and tiles are
                    // filled from the stub instead.
                    if (layoutItem.m_nMonitorItemType == MONITOR_ITEM_TYPE.LAYOUT)
                    {
                        layoutItem.m_MonitorItemUuid = Guid.Empty;
                        if (stubItem.layoutChannel != null)
                        {
                            foreach (var cameraData in stubItem.layoutChannel)
                            {
                                // A blank or null camera id becomes Guid.Empty, which leaves that
                                // channel slot explicitly empty.
                                var camUuid = (cameraData.CamUID != null) && (cameraData.CamUID != "") ? new Guid(cameraData.CamUID) : Guid.Empty;
                                // Channel numbers are 1-based: channel 1 writes slot 0 and channel
                                // 4 writes slot 3. Channel 0 is skipped, so such an entry never
                                // reaches the array.
                                if (cameraData.Channel != 0)
                                    layoutItem.m_arrCamUuid[cameraData.Channel - 1] = camUuid;
                            }
                        }

                        // Tile rectangles are read only for LAYOUT items; each keeps its grid
                        // origin and row/column spans in stub order.
                        if (stubItem.tileRectList != null)
                        {
                            foreach (var stubRect in stubItem.tileRectList)
                            {
                                var rect = new TilePatternData.TileRect();
                                rect.m_nX = (int)stubRect.coordinateX;
                                rect.m_nY = (int)stubRect.coordinateY;
                                rect.m_nRowSpan = (int)stubRect.rowSpan;
                                rect.m_nColumnSpan = (int)stubRect.columnSpan;
                                layoutItem.PatternData.m_lstTileRect.Add(rect);
                            }
                        }
                    }

                    wallLayout.m_lstWallLayoutItem.Add(layoutItem);
                }
            }
            return wallLayout;
        }

        /// <summary>
        /// Builds a WallSequence, a timed list of wall layouts. UID and ParentUID are not
        /// null-guarded, so both must be valid GUID strings.
        /// </summary>
        public static WallSequence ConvertStubModelToWallSequence(WebService.SequenceStubModel sequenceStubModel)
        {
            var sequence = new WallSequence(Guid.Empty, Guid.Empty);
            sequence.Uuid = new Guid(sequenceStubModel.UID);
            sequence.ParentUuid = new Guid(sequenceStubModel.ParentUID);
            sequence.m_WallUuid = sequence.ParentUuid;
            sequence.Name = sequenceStubModel.Name;
            sequence.Description = sequenceStubModel.Description;

            if (sequenceStubModel.SequenceItemList != null)
            {
                // Items are appended in the stub's list order; m_nOrder is copied as given, not
                // used to sort.
                foreach (var item in sequenceStubModel.SequenceItemList)
                {
                    var sequenceItem = new WallSequence.WallSequenceItem();
                    // A null layout id becomes Guid.Empty, but "" would throw, since only null is
                    // checked.
                    sequenceItem.m_WallLayoutUuid = (item.WallLayoutID != null) ? new Guid(item.WallLayoutID) : Guid.Empty;
                    sequenceItem.m_nDuration = (uint)item.Duration;
                    sequenceItem.m_nOrder = (uint)item.Order;

                    sequence.m_lstWallSequenceItem.Add(sequenceItem);
                }
            }

            // Only "usergroup_id" is read for sequences; any other key is ignored.
            if (sequenceStubModel.AdditionalInfoList != null)
            {
                foreach (var pair in sequenceStubModel.AdditionalInfoList)
                {
                    if (pair.Key == "usergroup_id")
                    {
                        sequence.m_UserGroupUuid = new Guid(pair.Value);
                    }
                }
            }

            return sequence;
        }

        /// <summary>
        /// Builds a WallSpot, a set of events that switch the wall to a layout. UID and ParentUID
        /// must be valid GUID strings, as they have no null guard.
        /// </summary>
        public static WallSpot ConvertStubModelToWallSpot(WebService.SpotStubModel spotStubModel)
        {
            var spot = new WallSpot(Guid.Empty, Guid.Empty);
            spot.Uuid = new Guid(spotStubModel.UID);
            spot.ParentUuid = new Guid(spotStubModel.ParentUID);
            spot.m_WallUuid = spot.ParentUuid;
            spot.Name = spotStubModel.Name;
            spot.Description = spotStubModel.Description;

            if (spotStubModel.SpotEventList != null)
            {
                foreach (var eventItem in spotStubModel.SpotEventList)
                {
                    var spotEvent = new WallSpot.WallSpotEvent();
                    // WallLayoutID names the wall layout to show, and TargetID is stored as the
                    // monitor layout for the event.
                    spotEvent.m_nWallLayoutUuid = (eventItem.WallLayoutID != null) ? new Guid(eventItem.WallLayoutID) : Guid.Empty;
                    spotEvent.m_MonitorLayoutUuid = (eventItem.TargetID != null) ? new Guid(eventItem.TargetID) : Guid.Empty;
                    spotEvent.m_EventSenderUuid = (eventItem.SenderID != null) ? new Guid(eventItem.SenderID) : Guid.Empty;
                    spotEvent.m_nEventSenderType = (SPOT_EVENT_SENDER_TYPE)((int)eventItem.SenderType);
                    // EventFlag is parsed as plain decimal, unlike the hex capability fields. A
                    // failed or null parse stores 0.
                    ulong.TryParse(eventItem.EventFlag, out spotEvent.m_nEventFlag);

                    spot.m_lstWallSpotEvent.Add(spotEvent);
                }
            }

            if (spotStubModel.AdditionalInfoList != null)
            {
                foreach (var pair in spotStubModel.AdditionalInfoList)
                {
                    if (pair.Key == "usergroup_id")
                    {
                        spot.m_UserGroupUuid = new Guid(pair.Value);
                    }
                    else if (pair.Key == "reset_time")
                    {
                        // An unparsable "reset_time" value stores 0, because TryParse writes its
                        // out field even on failure.
                        uint.TryParse(pair.Value, out spot.m_nResetTime);
                    }
                }
            }

            return spot;
        }

        /// <summary>
        /// Builds a MonitorSpot. It has the same shape as the wall spot, but each event targets
        /// only a monitor layout, read from MonitorLayoutID rather than TargetID, and there is no
        /// wall layout or reset time.
        /// </summary>
        public static MonitorSpot ConvertStubModelToMonitorSpot(WebService.SpotStubModel spotStubModel)
        {
            var spot = new MonitorSpot(Guid.Empty, Guid.Empty);
            spot.Uuid = new Guid(spotStubModel.UID);
            spot.ParentUuid = new Guid(spotStubModel.ParentUID);
            spot.m_WallUuid = spot.ParentUuid;
            spot.Name = spotStubModel.Name;
            spot.Description = spotStubModel.Description;

            if (spotStubModel.SpotEventList != null)
            {
                foreach (var eventItem in spotStubModel.SpotEventList)
                {
                    var spotEvent = new MonitorSpot.MonitorSpotEvent();
                    spotEvent.m_MonitorLayoutUuid = (eventItem.MonitorLayoutID != null) ? new Guid(eventItem.MonitorLayoutID) : Guid.Empty;
                    spotEvent.m_EventSenderUuid = (eventItem.SenderID != null) ? new Guid(eventItem.SenderID) : Guid.Empty;
                    spotEvent.m_nEventSenderType = (SPOT_EVENT_SENDER_TYPE)((int)eventItem.SenderType);
                    // Decimal flag parse; a failure leaves the flag at 0.
                    ulong.TryParse(eventItem.EventFlag, out spotEvent.m_nEventFlag);

                    spot.m_lstMonitorSpotEvent.Add(spotEvent);
                }
            }

            if (spotStubModel.AdditionalInfoList != null)
            {
                foreach (var pair in spotStubModel.AdditionalInfoList)
                {
                    if (pair.Key == "usergroup_id")
                    {
                        spot.m_UserGroupUuid = new Guid(pair.Value);
                    }
                }
            }

            return spot;
        }

        /// <summary>
        /// Builds a TileSpot. Here an event's TargetID is a camera, and a separate item list gives
        /// the monitors the spot uses.
        /// </summary>
        public static TileSpot ConvertStubModelToTileSpot(WebService.SpotStubModel spotStubModel)
        {
            var spot = new TileSpot(Guid.Empty, Guid.Empty);
            spot.Uuid = new Guid(spotStubModel.UID);
            spot.ParentUuid = new Guid(spotStubModel.ParentUID);
            spot.m_WallUuid = spot.ParentUuid;
            spot.Name = spotStubModel.Name;
            spot.Description = spotStubModel.Description;

            if (spotStubModel.SpotEventList != null)
            {
                foreach (var eventItem in spotStubModel.SpotEventList)
                {
                    var spotEvent = new TileSpot.TileSpotEvent();
                    // For tile spots TargetID is read as the camera GUID, not a layout GUID as in
                    // the wall spot.
                    spotEvent.m_CameraUuid = (eventItem.TargetID != null) ? new Guid(eventItem.TargetID) : Guid.Empty;
                    spotEvent.m_EventSenderUuid = (eventItem.SenderID != null) ? new Guid(eventItem.SenderID) : Guid.Empty;
                    spotEvent.m_nEventSenderType = (SPOT_EVENT_SENDER_TYPE)((int)eventItem.SenderType);
                    ulong.TryParse(eventItem.EventFlag, out spotEvent.m_nEventFlag);

                    spot.m_lstTileSpotEvent.Add(spotEvent);
                }
            }

            if (spotStubModel.SpotItemList != null)
            {
                // Each spot item records a monitor number and its order, appended in stub order;
                // the local is named spotEvent but holds a TileSpotItem.
                foreach (var spotItem in spotStubModel.SpotItemList)
                {
                    var spotEvent = new TileSpot.TileSpotItem();
                    spotEvent.m_nMonitorNumber = (uint)spotItem.MonitorNum;
                    spotEvent.m_nOrder = (int)spotItem.Order;

                    spot.m_lstTileSpotItem.Add(spotEvent);
                }
            }

            if (spotStubModel.AdditionalInfoList != null)
            {
                foreach (var pair in spotStubModel.AdditionalInfoList)
                {
                    if (pair.Key == "usergroup_id")
                    {
                        spot.m_UserGroupUuid = new Guid(pair.Value);
                    }
                    else if (pair.Key == "tile_pattern_id")
                    {
                        // The pattern id is read as text. A failed parse leaves id at 0, so the
                        // layout pattern becomes LAYOUT_PATTERN value 0.
                        uint id = 0;
                        uint.TryParse(pair.Value, out id);
                        spot.m_nLayoutPattern = (LAYOUT_PATTERN)((int)id);
                    }
                }
            }

            return spot;
        }

        /// <summary>
        /// Builds a MonitorSequence. Unlike WallSequence, it null-guards the id, parent, name and
        /// description, so a missing one gives Guid.Empty or "" instead of throwing.
        /// </summary>
        public static MonitorSequence ConvertStubModelToMonitorSequence(WebService.SequenceStubModel sequenceStubModel)
        {
            var sequence = new MonitorSequence(Guid.Empty, Guid.Empty);
            sequence.Uuid = (sequenceStubModel.UID != null) ? new Guid(sequenceStubModel.UID) : Guid.Empty;
            sequence.ParentUuid = (sequenceStubModel.ParentUID != null) ? new Guid(sequenceStubModel.ParentUID) : Guid.Empty;
            sequence.m_WallUuid = sequence.ParentUuid;
            sequence.Name = (sequenceStubModel.Name != null) ? sequenceStubModel.Name : "";
            sequence.Description = (sequenceStubModel.Description != null) ? sequenceStubModel.Description : "";

            if (sequenceStubModel.SequenceItemList != null)
            {
                foreach (var item in sequenceStubModel.SequenceItemList)
                {
                    var sequenceItem = new MonitorSequence.MonitorSequenceItem();
                    // Each step references a monitor layout with its duration and order; a null
                    // layout id becomes Guid.Empty.
                    sequenceItem.m_MonitorLayoutUuid = (item.MonitorLayoutID != null) ? new Guid(item.MonitorLayoutID) : Guid.Empty;
                    sequenceItem.m_nDuration = (uint)item.Duration;
                    sequenceItem.m_nOrder = (uint)item.Order;

                    sequence.m_lstMonitorSequenceItem.Add(sequenceItem);
                }
            }

            if (sequenceStubModel.AdditionalInfoList != null)
            {
                foreach (var pair in sequenceStubModel.AdditionalInfoList)
                {
                    if (pair.Key == "usergroup_id")
                    {
                        sequence.m_UserGroupUuid = new Guid(pair.Value);
                    }
                }
            }

            return sequence;
        }

        /// <summary>
        /// Fills only the common channel fields of an existing Vmg from a server stub, with the
        /// same null-to-default and hex-capability rules as the other converters. Other fields of
        /// the object are left as they were.
        /// </summary>
        private static void ConvertBaseUnitData(ref RENSATO.SSM.Libraries.DataStructure.Channels.Vmg baseunit,
            WebService.SvmServerStubModel server)
        {
            baseunit.Uuid = (server.guid != null) ? new Guid(server.guid) : Guid.Empty;
            baseunit.ParentUuid = (server.parentGuid != null) ? new Guid(server.parentGuid) : Guid.Empty;
            baseunit.ChannelType = (CHANNEL_TYPE)((uint)server.type);
            baseunit.Name = (server.name != null) ? server.name : "";
            baseunit.Name2 = (server.name2 != null) ? server.name2 : "";
            baseunit.Description = (server.description != null) ? server.description : "";
            baseunit.Order = (ulong)server.ordering;
            baseunit.PeerAddress = (server.peerAddress != null) ? server.peerAddress : "";
            baseunit.Disable = server.disable;
            baseunit.Extension = server.extension;
            baseunit.ExtUuid = (server.externalId != null) ? server.externalId : "";
            ulong ihex;
            if (ulong.TryParse(server.capability, NumberStyles.HexNumber, CultureInfo.InstalledUICulture, out ihex))
                baseunit.Capability = (ENTITY_CAPABILITY)ihex;
            ulong ihex2;
            if (ulong.TryParse(server.capability2, NumberStyles.HexNumber, CultureInfo.InstalledUICulture, out ihex2))
                baseunit.Capability2 = (ENTITY_CAPABILITY2)ihex2;
        }

        /// <summary>
        /// property의 WallMonitor Data를 생성합니다.
        /// </summary>
        public static WallMonitor ConvertWallMonitor(WebService.SvmChannelStubModel channel)
        {
            // Produces the same WallMonitor mapping as ConvertStubModelToWallMonitor: common
            // channel fields, then the decoder, index and source fields.
            var wallMonitor = new WallMonitor(Guid.Empty, Guid.Empty);
            wallMonitor.Uuid = (channel.guid != null) ? new Guid(channel.guid) : Guid.Empty;
            wallMonitor.ParentUuid = (channel.parentGuid != null) ? new Guid(channel.parentGuid) : Guid.Empty;
            wallMonitor.ChannelType = (CHANNEL_TYPE)((uint)channel.type);
            wallMonitor.Name = (channel.name != null) ? channel.name : "";
            wallMonitor.Name2 = (channel.name2 != null) ? channel.name2 : "";
            wallMonitor.Description = (channel.description != null) ? channel.description : "";
            wallMonitor.Order = (ulong)channel.ordering;
            wallMonitor.PeerAddress = (channel.peerAddress != null) ? channel.peerAddress : "";
            wallMonitor.Disable = channel.disable;
            wallMonitor.Extension = channel.extension;
            wallMonitor.ExtUuid = (channel.externalId != null) ? channel.externalId : "";
            ulong ihex;
            if (ulong.TryParse(channel.capability, NumberStyles.HexNumber, CultureInfo.InstalledUICulture, out ihex))
                wallMonitor.Capability = (ENTITY_CAPABILITY)ihex;
            ulong ihex2;
            if (ulong.TryParse(channel.capability2, NumberStyles.HexNumber, CultureInfo.InstalledUICulture, out ihex2))
                wallMonitor.Capability2 = (ENTITY_CAPABILITY2)ihex2;

            // The sub-type integer is cast directly, so any value the stub sends is stored even if
            // CHANNEL_SUB_TYPE does not name it.
            wallMonitor.ChannelSubType = (CHANNEL_SUB_TYPE)(channel.subType);
            wallMonitor.m_DecoderUuid = (channel.decoderGuid != null) ? new Guid(channel.decoderGuid) : Guid.Empty;
            wallMonitor.m_DecoderMonitorUuid = (channel.decoderMonitorGuid != null) ? new Guid(channel.decoderMonitorGuid) : Guid.Empty;
            wallMonitor.m_nDecoderMonitorIndex = (uint)channel.decoderMonitorIndex;
            wallMonitor.m_nWallMonitorIndex = (uint)channel.wallMonitorIndex;
            wallMonitor.m_nSourceIndex = (uint)channel.sourceIndex;
            wallMonitor.m_strSourceName = (channel.sourceName != null) ? channel.sourceName : "";
            // The source type comes from monitorSourceType cast through int; no range check is
            // made against SVM_DEVICE_TYPE.
            wallMonitor.m_nMonitorSourceType = (SVM_DEVICE_TYPE)((int)channel.monitorSourceType);
            return wallMonitor;
        }
    }
}
