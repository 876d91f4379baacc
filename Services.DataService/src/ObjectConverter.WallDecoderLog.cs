/*
 * Converts between the web-service stub models and the library's wall layout, sequence, spot,
 * decoder, monitor, video wall and log objects. Inbound methods start from an object built with
 * empty GUIDs, copy scalar fields, turn GUID strings into Guid values with Guid.Parse, and then
 * walk optional item and AdditionalInfo lists, matching each key by exact, case-sensitive string.
 * The outbound convert overloads hand the stub model by ref to ConvertBaseUnit before setting
 * type-specific fields, and the monitor and wall overloads also attach a freshly generated oid
 * from the class's random instance. The log builders produce LogMessageStubModel objects whose
 * Operation value differs for a new log (161), a confirmation (163) and a transfer (32).
 */
#region Using Directives

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using Services.DataService.WebService;
using System;
using System.Collections.Generic;
using System.Globalization;
using static RENSATO.SSM.Libraries.DataStructure.Control.Log;
using Guid = System.Guid;

#endregion

namespace Services.DataService
{
    public partial class ObjectConverter
    {
        #region Wall Layout

        /// <summary>
        /// Builds a WallLayout from its stub, header fields first, then AdditionalInfo keys, then
        /// one WallLayoutItem per stub item, kept in the stub's list order. Null or empty UID and
        /// ParentUID become Guid.Empty, and null text fields become "", so a sparse stub still
        /// converts.
        /// </summary>
        public static WallLayout ConvertWallLayout(WallLayoutStubModel layoutModel)
        {
            WallLayout wallLayout = new WallLayout(Guid.Empty, Guid.Empty);

            wallLayout.Uuid = (layoutModel.UID != null && layoutModel.UID != "") ? Guid.Parse(layoutModel.UID) : Guid.Empty;
            wallLayout.ParentUuid = (layoutModel.ParentUID != null && layoutModel.ParentUID != "") ? Guid.Parse(layoutModel.ParentUID) : Guid.Empty;
            // The wall GUID is taken from the parent GUID, so a layout's parent is treated as its
            // wall and both fields always hold the same value.
            wallLayout.m_WallUuid = wallLayout.ParentUuid;

            wallLayout.Name = layoutModel.Name != null ? layoutModel.Name : "";
            wallLayout.Description = layoutModel.Description != null ? layoutModel.Description : "";
            // LayoutType is cast straight to the enum without a range check, so an undefined
            // number is kept as is.
            wallLayout.m_nWallLayoutType = (WALL_LAYOUT_TYPE)layoutModel.LayoutType;
            wallLayout.m_strWallPattern = layoutModel.Pattern != null ? layoutModel.Pattern : "";

            if (layoutModel.AdditionalInfoList != null)
            {
                // Keys not listed below are ignored, and a repeated key overwrites the earlier
                // value because the last match wins.
                foreach (AdditionalInfoStubModel additionalInfo in layoutModel.AdditionalInfoList)
                {
                    if (additionalInfo.Key == "usergroup_id")
                    {
                        // usergroup_id and lastosduuid go through Guid.Parse, so a malformed value
                        // throws and aborts the whole conversion. The numeric keys use TryParse
                        // instead.
                        wallLayout.m_UserGroupUuid = Guid.Parse(additionalInfo.Value);
                    }
                    else if (additionalInfo.Key == "row")
                    {
                        // TryParse writes 0 into the field when parsing fails, so a value of "abc"
                        // sets m_nRow to 0 rather than keeping an earlier value.
                        UInt32.TryParse(additionalInfo.Value, out wallLayout.m_nRow);
                    }
                    else if (additionalInfo.Key == "column")
                    {
                        UInt32.TryParse(additionalInfo.Value, out wallLayout.m_nCol);
                    }
                    else if (additionalInfo.Key == "maxUsedCnt")
                    {
                        // maxUsedCnt is parsed as a signed Int32, unlike row and column, so "-1"
                        // is accepted here and stored as -1.
                        Int32.TryParse(additionalInfo.Value, out wallLayout.m_iUsedCnt);
                    }
                    else if (additionalInfo.Key == "lastosduuid")
                    {
                        wallLayout.m_sLastOsdUuid = Guid.Parse(additionalInfo.Value);
                    }
                }
            }

            if(layoutModel.LayoutItemList != null)
            {
                foreach(WallLayoutItemStubModel itemModel in layoutModel.LayoutItemList)
                {
                    WallLayout.WallLayoutItem item = new WallLayout.WallLayoutItem();

                    item.m_nMonitorItemType = (MONITOR_ITEM_TYPE)itemModel.ItemType;
                    // Only null and "" map to Guid.Empty; any other text must be a valid GUID or
                    // Guid.Parse throws.
                    item.m_MonitorItemUuid = (itemModel.itemGuid!=null && itemModel.itemGuid!="")? Guid.Parse(itemModel.itemGuid) : Guid.Empty;
                    item.m_nWallMonitorIndex = (uint)itemModel.ItemIndex;


                    // VisualID, AlarmText and DisplayTime are copied without null substitution, so
                    // a null in the stub stays null on the item.
                    item.VisualID = itemModel.visualId;
                    item.AlarmText = itemModel.alarmText;
                    item.DisplayTime = itemModel.displayTime;

                    wallLayout.m_lstWallLayoutItem.Add(item);
                }
            }

            return wallLayout;
        }

        /// <summary>
        /// Converts a wall sequence stub. UID, ParentUID and every item's WallLayoutID are passed
        /// to Guid.Parse without a null check, so each must be a valid GUID string or the call
        /// throws.
        /// </summary>
        public static WallSequence ConvertWallLayoutSeq(SequenceStubModel sequenceStubModel)
        {
            WallSequence wallSequence = new WallSequence(Guid.Empty, Guid.Empty);

            wallSequence.Uuid = Guid.Parse(sequenceStubModel.UID);
            wallSequence.ParentUuid = Guid.Parse(sequenceStubModel.ParentUID);
            // As for layouts, the owning wall is taken to be the sequence's parent.
            wallSequence.m_WallUuid = wallSequence.ParentUuid;
            wallSequence.Name = sequenceStubModel.Name;
            wallSequence.Description = sequenceStubModel.Description;

            if (sequenceStubModel.SequenceItemList != null)
            {
                foreach (SequenceItemStubModel sequenceItemModel in sequenceStubModel.SequenceItemList)
                {
                    WallSequence.WallSequenceItem wallSequenceItem = new WallSequence.WallSequenceItem();

                    // Each step refers to a wall layout by GUID and carries its own duration and
                    // order. The steps are appended in list order and are not sorted by m_nOrder
                    // here.
                    wallSequenceItem.m_WallLayoutUuid = Guid.Parse(sequenceItemModel.WallLayoutID);
                    wallSequenceItem.m_nDuration = (uint)sequenceItemModel.Duration;
                    wallSequenceItem.m_nOrder = (uint)sequenceItemModel.Order;

                    wallSequence.m_lstWallSequenceItem.Add(wallSequenceItem);
                }
            }

            if (sequenceStubModel.AdditionalInfoList != null)
            {
                foreach (AdditionalInfoStubModel additionalInfo in sequenceStubModel.AdditionalInfoList)
                {
                    // usergroup_id is the only AdditionalInfo key read for sequences. If it
                    // appears twice, the last value wins.
                    if (additionalInfo.Key == "usergroup_id")
                    {
                        wallSequence.m_UserGroupUuid = Guid.Parse(additionalInfo.Value);
                    }
                }
            }
            return wallSequence;
        }
        /// <summary>
        /// Mirrors ConvertWallLayoutSeq, except that each step is read from MonitorLayoutID into a
        /// MonitorSequenceItem. The same Guid.Parse preconditions apply to UID, ParentUID and every
        /// step's layout ID.
        /// </summary>
        public static MonitorSequence ConvertMonitorLayoutSeq(SequenceStubModel sequenceStubModel)
        {
            MonitorSequence monitorSequence = new MonitorSequence(Guid.Empty, Guid.Empty);

            monitorSequence.Uuid = Guid.Parse(sequenceStubModel.UID);
            monitorSequence.ParentUuid = Guid.Parse(sequenceStubModel.ParentUID);
            monitorSequence.m_WallUuid = monitorSequence.ParentUuid;
            monitorSequence.Name = sequenceStubModel.Name;
            monitorSequence.Description = sequenceStubModel.Description;

            if (sequenceStubModel.SequenceItemList != null)
            {
                foreach (SequenceItemStubModel sequenceItemModel in sequenceStubModel.SequenceItemList)
                {
                    MonitorSequence.MonitorSequenceItem monitorSequenceItem = new MonitorSequence.MonitorSequenceItem();

                    monitorSequenceItem.m_MonitorLayoutUuid = Guid.Parse(sequenceItemModel.MonitorLayoutID);
                    monitorSequenceItem.m_nDuration = (uint)sequenceItemModel.Duration;
                    monitorSequenceItem.m_nOrder = (uint)sequenceItemModel.Order;

                    monitorSequence.m_lstMonitorSequenceItem.Add(monitorSequenceItem);
                }
            }
            if (sequenceStubModel.AdditionalInfoList != null)
            {
                foreach (AdditionalInfoStubModel additionalInfo in sequenceStubModel.AdditionalInfoList)
                {
                    if (additionalInfo.Key == "usergroup_id")
                    {
                        monitorSequence.m_UserGroupUuid = Guid.Parse(additionalInfo.Value);
                    }
                }
            }

            return monitorSequence;
        }
        #endregion

        #region Spot

        /// <summary>
        /// Converts a wall spot stub. Every event needs valid WallLayoutID, TargetID and SenderID
        /// GUID strings, because each goes through Guid.Parse. Besides usergroup_id, the
        /// AdditionalInfo key reset_time is read.
        /// </summary>
        public static WallSpot ConvertWallSpot(SpotStubModel spotStubModel)
        {
            WallSpot wallSpot = new WallSpot(Guid.Empty, Guid.Empty);

            wallSpot.Uuid = Guid.Parse(spotStubModel.UID);
            wallSpot.ParentUuid = Guid.Parse(spotStubModel.ParentUID);
            wallSpot.m_WallUuid = wallSpot.ParentUuid;
            wallSpot.Name = spotStubModel.Name;
            wallSpot.Description = spotStubModel.Description;

            if (spotStubModel.SpotEventList != null)
            {
                foreach (SpotEventStubModel spotEventModel in spotStubModel.SpotEventList)
                {
                    WallSpot.WallSpotEvent wallSpotEvent = new WallSpot.WallSpotEvent();

                    wallSpotEvent.m_nWallLayoutUuid = Guid.Parse(spotEventModel.WallLayoutID);
                    // For wall spots, TargetID holds the monitor layout GUID. ConvertTileSpot
                    // reads the same stub field as a camera GUID.
                    wallSpotEvent.m_MonitorLayoutUuid = Guid.Parse(spotEventModel.TargetID);
                    wallSpotEvent.m_EventSenderUuid = Guid.Parse(spotEventModel.SenderID);
                    wallSpotEvent.m_nEventSenderType = (SPOT_EVENT_SENDER_TYPE)spotEventModel.SenderType;
                    // EventFlag is parsed as a decimal UInt64. A flag that does not parse leaves
                    // m_nEventFlag at 0, so "12" becomes 12 but "0xC" becomes 0.
                    UInt64.TryParse(spotEventModel.EventFlag, out wallSpotEvent.m_nEventFlag);

                    wallSpot.m_lstWallSpotEvent.Add(wallSpotEvent);
                }
            }

            if (spotStubModel.AdditionalInfoList != null)
            {
                foreach (AdditionalInfoStubModel additionalInfo in spotStubModel.AdditionalInfoList)
                {
                    if (additionalInfo.Key == "usergroup_id")
                    {
                        wallSpot.m_UserGroupUuid = Guid.Parse(additionalInfo.Value);
                    }
                    else if (additionalInfo.Key == "reset_time")
                    {
                        // A reset_time that does not parse sets m_nResetTime to 0.
                        UInt32.TryParse(additionalInfo.Value, out wallSpot.m_nResetTime);
                    }
                }
            }

            return wallSpot;
        }
        /// <summary>
        /// Same shape as ConvertWallSpot, but each event carries only a monitor layout, taken from
        /// MonitorLayoutID rather than WallLayoutID or TargetID. usergroup_id is the only
        /// AdditionalInfo key read.
        /// </summary>
        public static MonitorSpot ConvertMonitorSpot(SpotStubModel spotStubModel)
        {
            MonitorSpot monitorSpot = new MonitorSpot(Guid.Empty, Guid.Empty);

            monitorSpot.Uuid = Guid.Parse(spotStubModel.UID);
            monitorSpot.ParentUuid = Guid.Parse(spotStubModel.ParentUID);
            monitorSpot.m_WallUuid = monitorSpot.ParentUuid;
            monitorSpot.Name = spotStubModel.Name;
            monitorSpot.Description = spotStubModel.Description;

            if (spotStubModel.SpotEventList != null)
            {
                foreach (SpotEventStubModel spotEventModel in spotStubModel.SpotEventList)
                {
                    MonitorSpot.MonitorSpotEvent monitorSpotEvent = new MonitorSpot.MonitorSpotEvent();

                    monitorSpotEvent.m_MonitorLayoutUuid = Guid.Parse(spotEventModel.MonitorLayoutID);
                    monitorSpotEvent.m_EventSenderUuid = Guid.Parse(spotEventModel.SenderID);
                    monitorSpotEvent.m_nEventSenderType = (SPOT_EVENT_SENDER_TYPE)spotEventModel.SenderType;
                    UInt64.TryParse(spotEventModel.EventFlag, out monitorSpotEvent.m_nEventFlag);

                    monitorSpot.m_lstMonitorSpotEvent.Add(monitorSpotEvent);
                }
            }

            if (spotStubModel.AdditionalInfoList != null)
            {
                foreach (AdditionalInfoStubModel additionalInfo in spotStubModel.AdditionalInfoList)
                {
                    if (additionalInfo.Key == "usergroup_id")
                    {
                        monitorSpot.m_UserGroupUuid = Guid.Parse(additionalInfo.Value);
                    }
                }
            }

            return monitorSpot;
        }
        /// <summary>
        /// Converts a tile spot. Unlike the other spots, it reads three lists: events whose
        /// TargetID is a camera GUID, items that pair a monitor number with an order, and
        /// AdditionalInfo, which supplies the user group and the tile pattern.
        /// </summary>
        public static TileSpot ConvertTileSpot(SpotStubModel spotStubModel)
        {
            TileSpot tileSpot = new TileSpot(Guid.Empty, Guid.Empty);

            tileSpot.Uuid = Guid.Parse(spotStubModel.UID);
            tileSpot.ParentUuid = Guid.Parse(spotStubModel.ParentUID);
            tileSpot.m_WallUuid = tileSpot.ParentUuid;
            tileSpot.Name = spotStubModel.Name;
            tileSpot.Description = spotStubModel.Description;

            if (spotStubModel.SpotEventList != null)
            {
                foreach (SpotEventStubModel spotEventModel in spotStubModel.SpotEventList)
                {
                    TileSpot.TileSpotEvent tileSpotEvent = new TileSpot.TileSpotEvent();

                    tileSpotEvent.m_CameraUuid = Guid.Parse(spotEventModel.TargetID);
                    tileSpotEvent.m_EventSenderUuid = Guid.Parse(spotEventModel.SenderID);
                    tileSpotEvent.m_nEventSenderType = (SPOT_EVENT_SENDER_TYPE)spotEventModel.SenderType;
                    UInt64.TryParse(spotEventModel.EventFlag, out tileSpotEvent.m_nEventFlag);

                    tileSpot.m_lstTileSpotEvent.Add(tileSpotEvent);
                }
            }

            if (spotStubModel.SpotItemList != null)
            {
                foreach (SpotItemStubModel spotItemModel in spotStubModel.SpotItemList)
                {
                    TileSpot.TileSpotItem tileSpotItem = new TileSpot.TileSpotItem();

                    tileSpotItem.m_nMonitorNumber = (uint)spotItemModel.MonitorNum;
                    // Order is stored as a signed int here, while the monitor number is a uint.
                    tileSpotItem.m_nOrder = (int)spotItemModel.Order;

                    tileSpot.m_lstTileSpotItem.Add(tileSpotItem);
                }
            }

            if (spotStubModel.AdditionalInfoList != null)
            {
                foreach (AdditionalInfoStubModel additionalInfo in spotStubModel.AdditionalInfoList)
                {
                    if (additionalInfo.Key == "usergroup_id")
                    {
                        tileSpot.m_UserGroupUuid = Guid.Parse(additionalInfo.Value);
                    }
                    else if (additionalInfo.Key == "tile_pattern_id")
                    {
                        // If the value does not parse, TryParse leaves 0, so the pattern falls
                        // back to LAYOUT_PATTERN value 0. For example, "4" gives
                        // (LAYOUT_PATTERN)4, and "x" gives (LAYOUT_PATTERN)0.
                        UInt32 nPatternID = 0;

                        UInt32.TryParse(additionalInfo.Value, out nPatternID);
                        tileSpot.m_nLayoutPattern = (LAYOUT_PATTERN)nPatternID;
                    }
                }
            }

            return tileSpot;
        }
        #endregion

        #region Svm Component

        /// <summary>
        /// Maps a component stub onto a DecoderServer field by field. guid, parentGuid and
        /// userGroupGuid are checked only for null, so an empty string still reaches Guid.Parse and
        /// throws. failOverParentGUID treats both null and "" as Guid.Empty.
        /// </summary>
        public static DecoderServer ConvertDecoderServer(SvmComponentStubModel component)
        {
            DecoderServer decoderServer = new DecoderServer();

            decoderServer.Uuid = (component.guid != null ? Guid.Parse(component.guid) : Guid.Empty);
            decoderServer.ParentUuid = (component.parentGuid != null ? Guid.Parse(component.parentGuid) : Guid.Empty);
            decoderServer.ChannelType = (CHANNEL_TYPE)component.type;
            decoderServer.Name = (component.name != null ? component.name : "");
            decoderServer.Name2 = (component.name2 != null ? component.name2 : "");
            decoderServer.Description = (component.description != null ? component.description : "");
            // ordering is cast to ulong without a range check.
            decoderServer.Order = (ulong)component.ordering;
            decoderServer.PeerAddress = (component.peerAddress != null ? component.peerAddress : "");
            decoderServer.Disable = component.disable;
            decoderServer.Extension = component.extension;
            decoderServer.ExtUuid = (component.externalId != null ? component.externalId : "");
            decoderServer.CreateTime = component.createTime;
            // Stub status 2 is folded into 0 before the cast, and every other value passes through
            // unchanged. So 2 gives (FAILOVER_STATUS)0, and 1 gives (FAILOVER_STATUS)1.
            decoderServer.FailoverStatus = (FAILOVER_STATUS)(component.failOverStatus == 2 ? 0 : component.failOverStatus);
            decoderServer.FailOverParentGuid = component.failOverParentGUID != null && component.failOverParentGUID != "" ? Guid.Parse(component.failOverParentGUID) : Guid.Empty;

            UInt64 capability = 0;
            // The capability strings are hexadecimal without a prefix, so "1F" becomes 31 while
            // "0x1F", null or "" fail. On failure the Capability property is not assigned, and the
            // DecoderServer keeps whatever value it was constructed with.
            if (UInt64.TryParse(component.capability, NumberStyles.HexNumber, System.Globalization.CultureInfo.InstalledUICulture, out capability))
                decoderServer.Capability = (ENTITY_CAPABILITY)capability;


            UInt64 capability2 = 0;
            if (UInt64.TryParse(component.capability2, NumberStyles.HexNumber, System.Globalization.CultureInfo.InstalledUICulture, out capability2))
                decoderServer.Capability2 = (RENSATO.SSM.Libraries.DataStructure.ENTITY_CAPABILITY2)capability2;

            // Network info is converted by ConvertNetworkInfo, which this class also calls in the
            // reverse direction when building a wall model.
            decoderServer.NetInfo = ConvertNetworkInfo(component.networkInfo);
            // The remaining decoder settings are plain casts or copies with no range checks. Only
            // pcSpec gets a null-to-"" substitution.
            decoderServer.m_nActiveMonitorCnt = (int)component.activeMonitorCnt;
            decoderServer.m_UserGroupUuid = (component.userGroupGuid != null) ? Guid.Parse(component.userGroupGuid) : Guid.Empty;
            decoderServer.m_strPCSpec = (component.pcSpec != null ? component.pcSpec : "");
            decoderServer.m_nDecoderType = (DECODER_TYPE)component.decoderType;
            decoderServer.m_nMaxMonitorCnt = (int)component.maxMonitorCnt;
            decoderServer.m_nDisplayOSD = (DISPLAY_OSD_TYPE)component.displayOSD;
            decoderServer.m_nTilePatternCap = (int)component.tilePatternCap;
            decoderServer.m_nUseIFrame = (int)component.useIFrame;
            decoderServer.m_nUseLowResolution = (int)component.useLowResolution;
            decoderServer.m_nVideoBuffer = (int)component.videoBuffer;
            decoderServer.m_bCudaDecoderCap = component.cudaDecoderCap;
            decoderServer.m_bUseCudaDecoder = component.useCudaDecoder;
            decoderServer.m_nCudaDecoderChannel = (int)component.cudaDecoderChannel;
            decoderServer.m_bQsvDecoderCap = component.qsvDecoderCap;
            decoderServer.m_bUseQsvDecoder = component.useQsvDecoder;
            decoderServer.m_nHighProfileTileWidth = (uint)component.highProfileTileWidth;
            decoderServer.m_nHighProfileTileHeight = (uint)component.highProfileTileHeight;
            return decoderServer;
        }

        /// <summary>
        /// Builds the channel stub for a decoder monitor. It writes decoderGuid,
        /// decoderMonitorIndex and activated, the same three monitor fields that
        /// ConvertDecoderMonitor reads back.
        /// </summary>
        public static SvmChannelStubModel convert(DecoderMonitor decoderMonitor)
        {
            SvmChannelStubModel model = new SvmChannelStubModel();

            // model is passed by ref, so ConvertBaseUnit can fill it in, or replace it, before the
            // monitor-specific fields are added.
            ConvertBaseUnit(ref model, decoderMonitor);
            model.decoderGuid = decoderMonitor.m_DecoderServerUuid.ToString(); ;
            model.decoderMonitorIndex = decoderMonitor.m_nDecoderMonitorIndex;
            model.activated = decoderMonitor.m_bActivated;

            // Builds an oid by appending 20 characters picked through random from the hex digits in
            // possible, so a new oid is produced on every call.
            string possible = "ABCDEF0123456789";
            // Because += is used, the characters are appended to any oid already on model. A null
            // oid is treated as empty by string concatenation, so the result is 20 characters in
            // that case.
            char[] chars = possible.ToCharArray();
            for (int i = 0; i < 20; i++)
            {
                model.oid += chars[random.Next(0, chars.Length - 1)];
            }
            return model;
        }

        /// <summary>
        /// Inverse of convert(DecoderMonitor). It rebuilds the base channel fields and the decoder
        /// link from the stub. guid, parentGuid and decoderGuid map null to Guid.Empty, but any
        /// non-null text must be a valid GUID.
        /// </summary>
        public static DecoderMonitor ConvertDecoderMonitor(SvmChannelStubModel channel)
        {
            DecoderMonitor decoderMonitor = new DecoderMonitor(Guid.Empty, Guid.Empty);

            decoderMonitor.Uuid = (channel.guid != null ? Guid.Parse(channel.guid) : Guid.Empty);
            decoderMonitor.ParentUuid = (channel.parentGuid != null ? Guid.Parse(channel.parentGuid) : Guid.Empty);
            decoderMonitor.ChannelType = (CHANNEL_TYPE)channel.type;
            decoderMonitor.Name = (channel.name != null ? channel.name : "");
            decoderMonitor.Name2 = (channel.name2 != null ? channel.name2 : "");
            decoderMonitor.Description = (channel.description != null ? channel.description : "");
            decoderMonitor.Order = (ulong)channel.ordering;
            decoderMonitor.PeerAddress = (channel.peerAddress != null ? channel.peerAddress : "");
            decoderMonitor.Disable = channel.disable;
            decoderMonitor.Extension = channel.extension;
            decoderMonitor.ExtUuid = (channel.externalId != null ? channel.externalId : "");

            UInt64 capability = 0;
            // Uses the same hexadecimal capability parsing as ConvertDecoderServer. On failure the
            // capability properties stay as constructed.
            if (UInt64.TryParse(channel.capability, NumberStyles.HexNumber, System.Globalization.CultureInfo.InstalledUICulture, out capability))
                decoderMonitor.Capability = (ENTITY_CAPABILITY)capability;

            UInt64 capability2 = 0;
            if (UInt64.TryParse(channel.capability2, NumberStyles.HexNumber, System.Globalization.CultureInfo.InstalledUICulture, out capability2))
                decoderMonitor.Capability2 = (RENSATO.SSM.Libraries.DataStructure.ENTITY_CAPABILITY2)capability2;

            // The sub type is cast without validation, so any number the stub carries is kept.
            decoderMonitor.ChannelSubType = (RENSATO.SSM.Libraries.DataStructure.Channels.CHANNEL_SUB_TYPE)channel.subType;
            decoderMonitor.m_DecoderServerUuid = (channel.decoderGuid != null ? Guid.Parse(channel.decoderGuid) : Guid.Empty);
            decoderMonitor.m_nDecoderMonitorIndex = (uint)channel.decoderMonitorIndex;
            decoderMonitor.m_bActivated = channel.activated;

            return decoderMonitor;
        }


        /// <summary>
        /// Builds the channel stub for a wall monitor. It links the monitor to its decoder and
        /// decoder monitor by GUID strings in Guid.ToString's default format, which Guid.Parse
        /// accepts when the stub is read back. It also copies the source index, name and type.
        /// Unlike the other two convert overloads, it sets no oid.
        /// </summary>
        public static SvmChannelStubModel convert(WallMonitor wallMonitor)
        {
            SvmChannelStubModel model = new SvmChannelStubModel();

            ConvertBaseUnit(ref model, wallMonitor);
            model.decoderGuid = wallMonitor.m_DecoderUuid.ToString();
            model.decoderMonitorIndex = wallMonitor.m_nDecoderMonitorIndex;
            model.wallMonitorIndex = wallMonitor.m_nWallMonitorIndex;
            model.decoderMonitorGuid = wallMonitor.m_DecoderMonitorUuid.ToString();

            model.sourceIndex = wallMonitor.m_nSourceIndex;
            model.sourceName = wallMonitor.m_strSourceName;
            model.monitorSourceType = (int)wallMonitor.m_nMonitorSourceType;

            return model;
        }

        /// <summary>
        /// Builds the component stub for a video wall. Base fields come from ConvertBaseUnit,
        /// network info from ConvertNetworkInfo, and the grid, OSD and display settings are copied
        /// one for one.
        /// </summary>
        public static SvmComponentStubModel convert(RENSATO.SSM.Libraries.DataStructure.Channels.VideoWall wall)
        {
            SvmComponentStubModel wallModel = new SvmComponentStubModel();

            ConvertBaseUnit(ref wallModel, wall);

            wallModel.networkInfo = ConvertNetworkInfo(wall.NetInfo);
            wallModel.userGroupGuid = wall.m_UserGroupUuid.ToString();
            wallModel.licenseChannel = wall.m_nLicenseChannel;
            wallModel.wallType = (int)wall.m_nWallType;
            wallModel.lowCount = wall.m_nRow;
            // The wall's row count is written to the stub field lowCount.
            wallModel.columnCount = wall.m_nColumn;
            wallModel.wallPattern = wall.m_strWallPattern;
            wallModel.maxPortCnt = wall.m_nMaxPortCnt;
            wallModel.lastWallModeGuid = wall.m_LastWallModeUuid.ToString();
            wallModel.lastWallModeType = (int)wall.m_LastWallModeType;
            wallModel.wallOsdFlag = wall.m_strWallOsdflag;
            wallModel.osdEventDiscardTime = wall.m_nOsdEventDiscardTime;
            wallModel.showDecoderStatus = wall.m_nShowDecoderStatus;
            wallModel.showMonitorName = wall.m_nShowMonitorName;
            wallModel.showCameraOsd = wall.m_nShowCameraOsd;
            wallModel.showNoVideoOsd = wall.m_nShowNoVideoOsd;
            wallModel.showIntelOsd = wall.m_nShowIntelOsd;
            wallModel.osdTextSize = wall.m_nOsdTextSize;
            wallModel.osdIconSize = wall.m_nOsdIconSize;
            wallModel.mapTileSize = wall.m_nMapTileSize;

            // Generates the oid with the same 20-character loop as convert(DecoderMonitor),
            // appending to any oid already on the model. Two calls for the same wall therefore
            // give different oids.
            string possible = "ABCDEF0123456789";
            char[] chars = possible.ToCharArray();
            for (int i = 0; i < 20; i++)
            {
                wallModel.oid += chars[random.Next(0, chars.Length - 1)];
            }

            return wallModel;
        }

        #endregion

        #region MessageQueue
        /// <summary>
        /// Packs a newly raised log event into a message with Operation 161. The source and its
        /// parent device are sent as GUID strings, and the device GUID is repeated as
        /// MetaInfo.ElementID. Context is always "occur".
        /// </summary>
        public static LogMessageStubModel ConvertLogMessage(UInt64 log_type, UInt64 sourceType, Guid uid, Guid device_uid, string class_name, string user_id, string keyword, string description, string local_time, UInt64 log_status, string strLogMsg = "")
        {
            LogMessageStubModel logMessage = new LogMessageStubModel();
            logMessage.Operation = 161;
            logMessage.Type = (int)log_type;
            logMessage.SourceType = (int)sourceType;
            logMessage.SourceID = uid.ToString();
            logMessage.SourceParentID = device_uid.ToString();
            logMessage.Classification = class_name;
            logMessage.ResultKeyword = keyword;
            logMessage.ResultDescription = description;
            Int64 LocalTime = 0;
            // local_time must be a decimal integer string. If it does not parse, for example
            // "abc", OccurrenceTime becomes 0 and no error is reported.
            Int64.TryParse(local_time, out LocalTime);
            logMessage.OccurrenceTime = LocalTime;
            logMessage.Status = (int)log_status;
            logMessage.MetaInfo = new LogMessageStubModel.MetaInfoStubModel();
            logMessage.MetaInfo.Message = strLogMsg;
            logMessage.MetaInfo.ElementID = device_uid.ToString();
            logMessage.Context = "occur";
            
            // Only the exact empty string suppresses the userID parameter. A null user_id is not
            // equal to "", so it still produces a parameter with a null value. When no parameter
            // is added, Parameter stays null rather than becoming an empty list.
            if(user_id != "")
            {
                logMessage.Parameter = new List<LogMessageStubModel.ParameterStubModel>();
                LogMessageStubModel.ParameterStubModel param = new LogMessageStubModel.ParameterStubModel();
                param.Key = "userID";
                param.Value = user_id;

                logMessage.Parameter.Add(param);
            }

            return logMessage;
        }
        /// <summary>
        /// Builds the confirmation message (Operation 163) from a stored Log. It carries the log
        /// ID, system GUID, both timestamps and the sub type. It also copies any key/value
        /// parameters held in an MQ_Event attached as the log's extra info.
        /// </summary>
        public static LogMessageStubModel ConvertConfirmLogMessage(Log logInfo)
        {
            LogMessageStubModel logMessage = new LogMessageStubModel();
            logMessage.Operation = 163;
            logMessage.ID = logInfo.m_nLogID;
            logMessage.SystemUuid = logInfo.m_systemUuid.ToString();
            logMessage.Type = (int)logInfo.m_nType;
            logMessage.SourceType = (int)logInfo.m_nSourceType;
            logMessage.SourceID = logInfo.Uuid.ToString();
            logMessage.SourceParentID = logInfo.m_DeviceUuid.ToString();
            logMessage.Classification = logInfo.m_strName;
            // A non-zero numeric keyword takes priority and is sent as its decimal text, so 5
            // becomes "5". With 0, the text keyword is used only if it is non-empty; otherwise
            // ResultKeyword is not set at all.
            if (logInfo.m_nKeyword == 0 )
            {
                if (logInfo.m_strKeyword != null && logInfo.m_strKeyword.Length > 0)
                {
                    logMessage.ResultKeyword = logInfo.m_strKeyword;
                }
            }
            else
            {
                logMessage.ResultKeyword = logInfo.m_nKeyword.ToString();
            }
            logMessage.ResultDescription = logInfo.m_strDescription;
            // Both times are converted to UTC before CommUtil.ConvertDateTimeToTimeT is called,
            // and the result is narrowed to int.
            logMessage.DetectionTime = (int)CommUtil.ConvertDateTimeToTimeT(logInfo.m_tTime.ToUniversalTime());
            logMessage.OccurrenceTime = (int)CommUtil.ConvertDateTimeToTimeT(logInfo.m_tLocalTime.ToUniversalTime());
            logMessage.Status = (int)logInfo.m_nStatus;
            logMessage.SubType = (int)logInfo.m_nSubLogType;

            logMessage.MetaInfo = new LogMessageStubModel.MetaInfoStubModel();

            logMessage.MetaInfo.ElementID = logInfo.m_DeviceUuid.ToString();

            // Any EventContext other than OCCUR, START or END falls back to "occur", so the
            // context string is never empty.
            logMessage.Context = logInfo.EventContext == EVENT_CONTEXT.OCCUR ? "occur" :
                                    logInfo.EventContext == EVENT_CONTEXT.START ? "start" :
                                    logInfo.EventContext == EVENT_CONTEXT.END ? "end" : "occur";

            // The as cast yields null when the extra info is missing or of another type, and
            // parameter copying is then skipped.
            MQ_Event mqInfo = logInfo.m_evtExtraInfo as MQ_Event;
            if (mqInfo != null)
            {
                if (mqInfo.Parameter != null && mqInfo.Parameter.Count > 0)
                {
                    logMessage.Parameter = new List<LogMessageStubModel.ParameterStubModel>();

                    foreach(string key in mqInfo.Parameter.Keys)
                    {
                        LogMessageStubModel.ParameterStubModel paramModel = new LogMessageStubModel.ParameterStubModel();
                        paramModel.Key = key;
                        string val;
                        // Every key being iterated exists in the dictionary, so TryGetValue always
                        // finds it. The copied entries follow the dictionary's enumeration order.
                        mqInfo.Parameter.TryGetValue(key, out val);
                        paramModel.Value = val;
                        logMessage.Parameter.Add(paramModel);
                    }
                }
            }
            
            return logMessage;
        }
        /// <summary>
        /// Builds the transfer message with Operation 32, which carries only the log ID. Its
        /// ResultDescription is filled from the log's keyword text, not its description. No other
        /// fields are set.
        /// </summary>
        public static LogMessageStubModel ConvertTransferLogMessage(Log logInfo)
        {
            LogMessageStubModel logMessage = new LogMessageStubModel();
            logMessage.Operation = 32;
            logMessage.ID = logInfo.m_nLogID;
            logMessage.ResultDescription = logInfo.m_strKeyword;

            return logMessage;
        }
        #endregion
    }
}
