/*
 * Turns JSON text from a management server into the program's domain objects: components,
 * channels, domains, schedules, event filters, user groups, failover history, push messages and
 * error codes. Every deserialization goes through Newtonsoft.Json with the one shared settings
 * object. ConvertComponents calls ConvertComponent for each element, and ConvertComponent uses the
 * private ConvertNetworkInformation and ConvertTimeZone helpers. ConvertComponent stores the
 * server OID in each object's temp parameters, and MatchComponentUuid and MatchChannelsUuid later
 * compare against that entry to copy server-assigned GUIDs onto the objects. Most converters
 * return null for empty input or a null deserialization result, while a few return an empty
 * collection or a default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Newtonsoft.Json;

using log = mediaserver.weldelor.log.Log;
using MSUnits = mediaserver.weldelor.units;
using mediaserver.weldelor.log;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;

using MSDataCenter = RENSATO.SSM.MediaServer.Library.DataCenter;

namespace DllSmClientMan
{
    partial class JsonParser : IDisposable
    {
        /// <summary>
        /// Shared by every DeserializeObject call in the class. Because NullValueHandling is
        /// Ignore, JSON nulls are skipped, so target members keep their defaults instead of being
        /// set to null. The field is public, so any change a caller makes to it affects all later
        /// conversions on this instance.
        /// </summary>
        public JsonSerializerSettings m_JsonSerializerSettings;

        /// <summary>
        /// Logger for the declaring type, looked up through reflection on the current method.
        /// MatchChannelsUuid, ConvertEventFilter and GetAllUserGroupInfo write their error output
        /// through it.
        /// </summary>
        log log = Logs.GET(MethodInfo.GetCurrentMethod().DeclaringType);

        #region Ctor
        /// <summary>
        /// The settings object is the only state the instance needs, so once constructed it can run
        /// any converter in any order.
        /// </summary>
        public JsonParser()
        {
            this.m_JsonSerializerSettings = new JsonSerializerSettings();
            this.m_JsonSerializerSettings.NullValueHandling = NullValueHandling.Ignore;
        } // Ctor        
        #endregion Ctor

        #region Data Converter
        /// <summary>
        /// Deserializes one minimal component record. If its oid equals the OID already stored in
        /// the component's temp parameters, the server's guid and createTime are copied onto the
        /// component. Returns true only on that match. It returns false when deserialization yields
        /// null, when the component has no OID entry, or when the OIDs differ. The ref parameter is
        /// never reassigned, so all changes land on the caller's existing object.
        /// </summary>
        public bool MatchComponentUuid(string json, ref BaseComponent component)
        {
            bool res = false;

            SmComponentMinimum jsonComponent = JsonConvert.DeserializeObject<SmComponentMinimum>(json, this.m_JsonSerializerSettings);
            if (jsonComponent != null)
            {
                // The ContainsKey check must come first, because the indexer would throw
                // KeyNotFoundException for a component that never received an OID. Components
                // built as media gateways by ConvertComponent keep their oid under PW instead, so
                // they never match here.
                if (component.m_lstTempParam.ContainsKey(MSDataCenter.TEMP_PARAM_KEY.OID) &&
                    component.m_lstTempParam[MSDataCenter.TEMP_PARAM_KEY.OID] == jsonComponent.oid)
                {
                    // Guid.Parse throws FormatException for a malformed guid, so a matching OID
                    // with a bad guid ends the call with an exception instead of returning false.
                    Guid componentUuid = Guid.Parse(jsonComponent.guid);
                    component.Uuid = componentUuid;

                    component.CreateTime = (long)jsonComponent.createTime;

                    res = true;
                }
            }

            return res;
        } // MatchComponentUuid
        /// <summary>
        /// Compares every local channel against every server channel, so the cost is channels times
        /// JSON entries. Each OID match sets the parent UUID, the server guid and the createTime.
        /// The result is true if at least one channel matched anywhere; a partial match still
        /// returns true. An empty JSON list matches nothing and returns false.
        /// </summary>
        public bool MatchChannelsUuid(string json, List<BaseChannel> channels, mediaserver.weldelor.objects.Unit parentUnit)
        {
            bool res = false;

            List<SmChannelMinimum> jsonChannels;
            jsonChannels = JsonConvert.DeserializeObject<List<SmChannelMinimum>>(json, this.m_JsonSerializerSettings);
            if (jsonChannels != null)
            {
                // 서버에서 가져온 Channel UUID들을 담기 위한 임시 변수
                Guid uuid;

                foreach (BaseChannel channel in channels)
                {
                    foreach (SmChannelMinimum oneJsonChannel in jsonChannels)
                    {
                        // The OID test sits inside the inner loop, so a channel without an OID
                        // logs one error per JSON entry. For example, three server channels give
                        // three identical log lines for that channel.
                        if (channel.m_lstTempParam.ContainsKey(MSDataCenter.TEMP_PARAM_KEY.OID))
                        {
                            if (channel.m_lstTempParam[MSDataCenter.TEMP_PARAM_KEY.OID] == oneJsonChannel.oid)
                            {
                                // The parent's UUID is read at match time, so the parent unit must
                                // already hold its final UUID before this call.
                                Guid parentUuid = parentUnit.Uuid;
                                channel.ParentUuid = parentUuid;

                                uuid = Guid.Parse(oneJsonChannel.guid);
                                channel.Uuid = uuid;

                                channel.CreateTime = (long)oneJsonChannel.createTime;

                                // Requires both the CAMERA channel type and an exact runtime type
                                // of CameraEx. Because GetType is compared for equality,
                                // subclasses of CameraEx do not pass.
                                if (channel.ChannelType == CHANNEL_TYPE.CAMERA && typeof(MSDataCenter.CameraEx) == channel.GetType())
                                {
                                    // Every video profile is re-pointed at the camera's new UUID.
                                    // This has to run after channel.Uuid is assigned above, or the
                                    // profiles would keep the old id.
                                    List<VideoProfileInfo> lPList = ((MSDataCenter.CameraEx)(object)channel).GetAllVideoProfileInfos();
                                    if (lPList != null)
                                    {
                                        foreach (VideoProfileInfo vpi in lPList)
                                        {
                                            vpi.m_nCamUuid = channel.Uuid;
                                        }
                                    }
                                }

                                res = true;
                            }
                        }
                        else
                        {
                            log.error(string.Format("MatchChannelsUuid Fail : OID is null, channel PeerAdderss({0}) Name({1}) ChannelType({2})", channel.PeerAddress, channel.Name, channel.ChannelType));
                        }
                    }
                }
            }

            return res;
        } // MatchChannelsUuid
        /// <summary>
        /// Appends the guid of every JSON entry to the caller's list without clearing it first, so
        /// earlier contents stay and duplicates can pile up over repeated calls. The method returns
        /// true whenever deserialization gives a non-null list, even an empty one.
        /// </summary>
        public bool ConvertChannelList(string json, ref List<Guid> lstChannelUuid)
        {
            bool res = false;

            List<SmChannelMinimum> jsonChannels;
            jsonChannels = JsonConvert.DeserializeObject<List<SmChannelMinimum>>(json, this.m_JsonSerializerSettings);
            if (jsonChannels != null)
            {
                res = true;

                // 서버에서 가져온 Channel UUID들을 담기 위한 임시 변수
                Guid uuid;
                foreach (SmChannelMinimum oneJsonChannel in jsonChannels)
                {
                    // Guid.Parse throws on a malformed guid. The entries added before the failing
                    // element stay in the caller's list.
                    uuid = Guid.Parse(oneJsonChannel.guid);
                    lstChannelUuid.Add(uuid);
                }
            }

            return res;
        } // ConvertChannelList

        /// <summary>
        /// Only the first element of the JSON array is used; any further servers are ignored.
        /// Returns null for an empty string, a null deserialization or an empty array.
        /// </summary>
        public Domain ConvertManagementServer(string json) 
        {
            bool bValidationCheck = true; 
            Domain channelServer = null;
            // Comparing IsNullOrEmpty against true with != means "json has content". Every
            // bValidationCheck test in this class follows the same pattern.
            if (string.IsNullOrEmpty(json) != bValidationCheck)
            {
                SmMgmtServer smServer;

                List<SmMgmtServer> lstServer = JsonConvert.DeserializeObject<List<SmMgmtServer>>(json, this.m_JsonSerializerSettings);
                if (lstServer != null)
                {
                    if (lstServer.Count > 0)
                    {
                        smServer = lstServer[0];

                        Guid tempUuid = Guid.Empty;
                        // The Domain is built with empty GUIDs and then gets its real Uuid from
                        // the server guid on the next line. Guid.Parse throws if that guid is
                        // malformed.
                        channelServer = new Domain(tempUuid, tempUuid);
                        channelServer.Uuid = Guid.Parse(smServer.guid);
                        channelServer.m_nEventDiscardDuration = (int)smServer.eventDiscardDuration;
                        channelServer.m_nLogExpireDay = (int)smServer.logExpireDay;
                        channelServer.Name = smServer.name;
                        channelServer.Name2 = smServer.nameExt;
                        // Password expiry is derived: any non-zero change period turns it on, for
                        // example a period of 90 gives true and 0 gives false.
                        channelServer.m_bExpirePassword = (smServer.passwordChangePeriod != 0);
                        channelServer.ChannelType = CHANNEL_TYPE.SERVER;
                        
                        // NetInfo is created only if the Domain constructor left it null, so the
                        // version write below never dereferences null.
                        if (channelServer.NetInfo == null)
                            channelServer.NetInfo = new NetworkInfo();
                        channelServer.NetInfo.m_strVersion = smServer.version;
                    }
                }
            }
            return channelServer;
        } // ConvertManagementServer
        /// <summary>
        /// Builds a component from one deserialized record and never returns null. Any failed check
        /// leaves the result null, and the method then throws. To pass, the record must be
        /// non-null, have a parseable guid, a non-empty oid and a networkInfo. A local recorder
        /// must also be standalone or carry a deviceId. State from a channel already registered in
        /// the global DataCenter under the same guid is carried over onto the new object.
        /// </summary>
        public BaseComponent ConvertComponent(SmComponent smComponent, mediaserver.weldelor.objects.Unit parentUnit)
        {
            bool bValidationCheck = true;
            BaseComponent channelComponent = null;

            Guid testUuid = Guid.Empty;

            if (smComponent != null &&
                Guid.TryParse(smComponent.guid, out testUuid) == bValidationCheck &&
                string.IsNullOrEmpty(smComponent.oid) == false)
            {
                // Only local recorders are filtered further. For example, a LOCALRECORDER that is
                // not STANDALONE and has an empty deviceId fails and ends in the exception below.
                // A MEDIAGATEWAY passes on the first clause whatever its recorder fields hold.
                if (ToChannelType(smComponent.type) != CHANNEL_TYPE.LOCALRECORDER ||
                    (RECORDER_TYPE)smComponent.recorderType == RECORDER_TYPE.STANDALONE ||
                    string.IsNullOrEmpty(smComponent.deviceId) == false)
                {
                    if (smComponent.networkInfo != null)
                    {
                        // The channel currently known to the global DataCenter under the incoming
                        // guid. The code handles a null result, and a non-null result later
                        // supplies status and temp parameters.
                        mediaserver.weldelor.objects.Unit existChannel = ((DataCenter)mediaserver.weldelor.units.Units.inst()).GetChannel(testUuid);

                        // Never null at this point because networkInfo was checked above. Every
                        // branch below attaches this same instance to the component.
                        NetworkInfo networkInfo = ConvertNetworkInformation(smComponent.networkInfo);

                        switch (ToChannelType(smComponent.type))
                        {
                            case CHANNEL_TYPE.MEDIAGATEWAY:
                                // Media gateways get server ports and failover settings. Because
                                // media.NetInfo is the shared networkInfo object, the DDNS and SSL
                                // writes below modify it directly. A null DDNS password is
                                // normalized to an empty string.
                                MediaGateway media = new MediaGateway(Guid.Parse(smComponent.guid), Guid.Empty);
                                media.ServerPort = smComponent.serverPort;
                                media.ServerSslPort = smComponent.serverSslPort;
                                media.UseFailOver = smComponent.useFailOver;
                                media.FailoverStatus = (FAILOVER_STATUS)smComponent.failOver;
                                media.NetInfo = networkInfo;
                                media.NetInfo.m_strDdnsPassword = string.IsNullOrEmpty(smComponent.ddnsPassword) ? "" : smComponent.ddnsPassword;
                                media.NetInfo.m_bUseDdns = smComponent.useDdns;
                                media.NetInfo.m_bUseSSL = smComponent.useSSL;
                                channelComponent = media;
                                break;
                            case CHANNEL_TYPE.LOCALRECORDER:
                                // Local recorders keep the recorder type from the record and copy
                                // the configurable flag and authority key.
                                Recorder recorder = new Recorder(Guid.Parse(smComponent.guid), Guid.Empty, (RECORDER_TYPE)smComponent.recorderType);
                                recorder.Configurable = smComponent.configurable;
                                recorder.UserAuthorityKey = smComponent.userAuthorityKey;
                                recorder.NetInfo = networkInfo;

                                SmAdditionalPasswordList additionalPasswordList = smComponent.additionalPasswordList;
                                // The three additional passwords go into fixed slots indexed by
                                // the ADDITIONAL_PASSWORD enum. Without a password list, the slots
                                // keep whatever NetworkInfo holds by default.
                                if (additionalPasswordList != null)
                                {
                                    recorder.NetInfo.m_arrAdditionalPassword[(int)ADDITIONAL_PASSWORD.WIRELESS_ROUTER] = additionalPasswordList.password1;
                                    recorder.NetInfo.m_arrAdditionalPassword[(int)ADDITIONAL_PASSWORD.FAIL_OVER] = additionalPasswordList.password2;
                                    recorder.NetInfo.m_arrAdditionalPassword[(int)ADDITIONAL_PASSWORD.DDNS] = additionalPasswordList.password3;
                                }

                                // The existing channel is cast to Recorder through object, so an
                                // existing entry with this guid that is not a Recorder makes the
                                // cast throw InvalidCastException. Otherwise, SSL status and
                                // MaxBestshot survive the rebuild.
                                if (existChannel != null)
                                {
                                    recorder.m_nSSLStatus = ((Recorder)(object)existChannel).m_nSSLStatus;
                                    recorder.MaxBestshot = ((Recorder)(object)existChannel).MaxBestshot;
                                }
                                channelComponent = recorder;
                                break;
                            default:
                                // Any other channel type becomes a plain BaseComponent that
                                // carries the converted channel type.
                                channelComponent = new BaseComponent(Guid.Parse(smComponent.guid), Guid.Empty, ToChannelType(smComponent.type));
                                channelComponent.NetInfo = networkInfo;
                                break;
                        }

                        // Capability field는 공백일 수 있다. (서버가 supportedCapability 값을 전송해 주지 않을 수 있기 때문)
                        ulong nCapability;
                        // The capability is read as hexadecimal. For example, "1F" gives 31 and
                        // "100" gives 256. The HexNumber style accepts no "0x" prefix, so "0x1F"
                        // fails to parse and, like an empty value, results in 0.
                        if (string.IsNullOrEmpty(smComponent.capability) == false && ulong.TryParse(smComponent.capability, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InstalledUICulture, out nCapability))
                            channelComponent.Capability = (ENTITY_CAPABILITY)nCapability;
                        else
                            channelComponent.Capability = (ENTITY_CAPABILITY)0;

                        // Capability field는 공백일 수 있다. (서버가 supportedCapability 값을 전송해 주지 않을 수 있기 때문)
                        ulong nCapability2;
                        // Same hexadecimal rule as above, applied to the second capability set.
                        if (string.IsNullOrEmpty(smComponent.capability2) == false && ulong.TryParse(smComponent.capability2, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InstalledUICulture, out nCapability2))
                            channelComponent.Capability2 = (ENTITY_CAPABILITY2)nCapability2;
                        else
                            channelComponent.Capability2 = (ENTITY_CAPABILITY2)0;

                        channelComponent.Disable = (bool)smComponent.disable;
                        // The Uuid is set again here so the assignment is uniform for all three
                        // branches, whatever each constructor did with the guid.
                        channelComponent.Uuid = Guid.Parse(smComponent.guid);
                        channelComponent.ParentUuid = parentUnit.Uuid;
                        channelComponent.Name = smComponent.name;
                        channelComponent.Name2 = smComponent.name2;

                        // A media gateway keeps its oid under the PW key, and every other type
                        // keeps it under OID. Only the OID entry is seen by MatchComponentUuid and
                        // MatchChannelsUuid.
                        if (ToChannelType(smComponent.type) == CHANNEL_TYPE.MEDIAGATEWAY)
                            channelComponent.m_lstTempParam.Add(MSDataCenter.TEMP_PARAM_KEY.PW, smComponent.oid);
                        else
                            channelComponent.m_lstTempParam.Add(MSDataCenter.TEMP_PARAM_KEY.OID, smComponent.oid);

                        channelComponent.PeerAddress = smComponent.peerAddress;

                        // Copies the parent's OID as PARENT_OID only when the parent has one. The
                        // ContainsKey guard avoids KeyNotFoundException from the indexer.
                        if (parentUnit.m_lstTempParam.ContainsKey(MSDataCenter.TEMP_PARAM_KEY.OID))
                            channelComponent.m_lstTempParam.Add(MSDataCenter.TEMP_PARAM_KEY.PARENT_OID, parentUnit.m_lstTempParam[MSDataCenter.TEMP_PARAM_KEY.OID]);

                        // A missing timeZone in the record gives a null m_TimeZone, because
                        // ConvertTimeZone returns null for null input.
                        channelComponent.m_TimeZone = ConvertTimeZone(smComponent.timeZone);

                        channelComponent.ChannelType = ToChannelType(smComponent.type);
                        channelComponent.CreateTime = (long)smComponent.createTime;
                        channelComponent.FailoverStatus = (FAILOVER_STATUS)smComponent.failOver;
                        Guid temp = Guid.Empty;
                        // The failover parent is assigned only when the string parses. An empty or
                        // malformed value leaves the property as the constructor set it.
                        if (Guid.TryParse(smComponent.failOverParentGuid, out temp))
                        {
                            channelComponent.FailOverParentGuid = temp;
                        }

                        channelComponent.m_strDeviceID = smComponent.deviceId;

                        // extendedData is itself a JSON object encoded as a string, so it gets a
                        // second deserialization into string pairs. An empty value yields an empty
                        // dictionary, so ExtendedData is not left null for missing data.
                        if (string.IsNullOrEmpty(smComponent.extendedData) == false)
                        {                            
                            channelComponent.ExtendedData = JsonConvert.DeserializeObject<Dictionary<string, string>>(smComponent.extendedData, this.m_JsonSerializerSettings);
                        }
                        else
                        {
                            channelComponent.ExtendedData = new Dictionary<string, string>();
                        }

                        // When the channel already exists, its status is kept, and its temp
                        // parameters replace the dictionary built above. That drops the OID, PW
                        // and PARENT_OID entries just added. The copy is a new dictionary, so
                        // later edits do not reach the existing channel. This step must stay after
                        // the Add calls, because moving it earlier would make Add throw
                        // ArgumentException for keys already present.
                        if (existChannel != null)
                        {
                            channelComponent.StatusEx = existChannel.StatusEx;
                            channelComponent.m_lstTempParam = new Dictionary<string, string>(existChannel.m_lstTempParam);
                        }
                    }
                }
            }

            // All validation failures end here with one generic exception, so a caller cannot tell
            // from the result which check failed.
            if (channelComponent == null)
                throw new Exception("Invalid component data received!");

            return channelComponent;
        } // ConvertComponent
        /// <summary>
        /// Overload for a single JSON object. If deserialization yields null, the other overload
        /// throws its invalid-data exception.
        /// </summary>
        public BaseComponent ConvertComponent(string json, mediaserver.weldelor.objects.Unit parentUnit)
        {
            SmComponent smComponent = JsonConvert.DeserializeObject<SmComponent>(json, this.m_JsonSerializerSettings);

            return ConvertComponent(smComponent, parentUnit);
        } // ConvertComponent

        /// <summary>
        /// Converts a JSON array element by element. Because ConvertComponent throws on an invalid
        /// element, one bad entry aborts the whole list and no partial result is returned. Returns
        /// null when the JSON deserializes to null.
        /// </summary>
        public List<BaseComponent> ConvertComponents(string json, mediaserver.weldelor.objects.Unit parentUnit)
        {
            List<BaseComponent> channelComponents = null;

            List<SmComponent> lstMgmtServer = JsonConvert.DeserializeObject<List<SmComponent>>(json, this.m_JsonSerializerSettings);
            if (lstMgmtServer != null)
            {
                channelComponents = new List<BaseComponent>();
                foreach (SmComponent smComponent in lstMgmtServer)
                {
                    BaseComponent channelComponent = ConvertComponent(smComponent, parentUnit);
                    if (channelComponent != null)
                        channelComponents.Add(channelComponent);
                }
            }

            return channelComponents;
        } // ConvertComponents
        /// <summary>
        /// CHANNEL_TYPE.UNKNOWN means no filter, so every entry is returned. Any other value keeps
        /// only entries whose numeric type equals (uint)nType.
        /// </summary>
        public List<Guid> ConvertComponentList(string json, CHANNEL_TYPE nType)
        {
            bool bValidationCheck = true;
            List<Guid> lstComponentUuid = null; // 1) JSON to Lst 부분이 실패하면, null 반환. 2) type에 해당하는 컴포넌트가 없을 시, Empty 리스트 반환

            if (string.IsNullOrEmpty(json) == bValidationCheck)
                return lstComponentUuid;

            List<SmComponentMinimum> lstMgmtServer = JsonConvert.DeserializeObject<List<SmComponentMinimum>>(json, this.m_JsonSerializerSettings);
            if (lstMgmtServer != null)
            {
                lstComponentUuid = new List<Guid>();

                foreach (SmComponentMinimum oneComponentMinimumList in lstMgmtServer)
                {
                    if (nType != CHANNEL_TYPE.UNKNOWN &&
                        oneComponentMinimumList.type != (uint)nType)
                        continue;

                    // Only entries that pass the filter are parsed, so a malformed guid throws
                    // FormatException only if its entry would have been kept.
                    Guid tempUuid = Guid.Parse(oneComponentMinimumList.guid);
                    lstComponentUuid.Add(tempUuid);
                }
            }

            return lstComponentUuid;
        } // ConvertComponentList
        /// <summary>
        /// Empty input gives a new empty dictionary. Non-empty input returns whatever the
        /// deserializer produces, so the JSON literal null gives null.
        /// </summary>
        public Dictionary<string, string> ConvertDictionaryList(string json)
        {
            bool bValidationCheck = true;
            if (string.IsNullOrEmpty(json) != bValidationCheck)
            {
                var parsedJson = JsonConvert.DeserializeObject<Dictionary<string, string>>(json, this.m_JsonSerializerSettings);
                return parsedJson;
            }
            else
            {
                return new Dictionary<string, string>();
            }
        } // ConvertDictionaryList
        /// <summary>
        /// Maps each event type to a tuple of (discard seconds, filter type, priority, category,
        /// name). Any exception is logged, and the dictionary is returned with the entries added so
        /// far. This covers invalid JSON, a null list making foreach throw, or a repeated type
        /// making Add throw. For example, types 3, 5, 3 return entries for 3 and 5 only.
        /// </summary>
        public Dictionary<uint, Tuple<uint, uint, uint, uint, string>> ConvertEventFilter(string json)
        {
            Dictionary<uint, Tuple<uint, uint, uint, uint, string>> eventFilteringDictionary = new Dictionary<uint, Tuple<uint, uint, uint, uint, string>>();
            try
            {
                List<SmInterestingEvent> smInterestingEvents = JsonConvert.DeserializeObject<List<SmInterestingEvent>>(json, this.m_JsonSerializerSettings);

                foreach (SmInterestingEvent smEvent in smInterestingEvents)
                {
                    eventFilteringDictionary.Add(smEvent.type,
                        new Tuple<uint, uint, uint, uint, string>(
                            smEvent.discardTimeSec,
                            smEvent.filterType,
                            smEvent.priority,
                            smEvent.category,
                            smEvent.name));
                }
            }
            catch (Exception ex)
            {
                log.exception(ex);
            }

            return eventFilteringDictionary;
        } // ConvertEventFilter
        /// <summary>
        /// Returns the parsed UID, or Guid.Empty when the result is null, the UID is empty or the
        /// UID is malformed. On failure, TryParse sets its out value to Guid.Empty, so the result
        /// is the same in every failure case.
        /// </summary>
        public Guid ConvertComponentRegisterResult(string json)
        {
            bool bValidationCheck = true;

            SmComponentRegisterResult smComponentRegisteredResult = JsonConvert.DeserializeObject<SmComponentRegisterResult>(json, this.m_JsonSerializerSettings);
            if (smComponentRegisteredResult != null)
            {
                if (string.IsNullOrEmpty(smComponentRegisteredResult.UID) != bValidationCheck)
                {
                    Guid uuid = Guid.Empty;
                    Guid.TryParse(smComponentRegisteredResult.UID, out uuid);

                    return uuid;
                }
            }

            return Guid.Empty;
        } // ConvertComponentRegisterResult
        /// <summary>
        /// Builds one ScheduleInfo per ordinary schedule, with the holiday schedule first in the
        /// list when present. Returns null for empty input or a null deserialization. CUSTOM_DAY
        /// entries create nothing new; they add date details to an already listed schedule with the
        /// same UUID.
        /// </summary>
        public List<ScheduleInfo> ConvertSchedule(string json)
        {
            bool bValidationCheck = true;

            List<ScheduleInfo> scheduleInfos = null;

            if (string.IsNullOrEmpty(json) != bValidationCheck)
            {
                SmScheduleList scheduleList = JsonConvert.DeserializeObject<SmScheduleList>(json, this.m_JsonSerializerSettings);
                if (scheduleList != null)
                {
                    scheduleInfos = new List<ScheduleInfo>();

                    if (scheduleList.HolidaySchedule != null)
                    {
                        ScheduleInfo scheduleInfo = new ScheduleInfo();
                        // An empty UID or ParentUID becomes Guid.Empty, but a non-empty malformed
                        // value makes Guid.Parse throw and ends the conversion.
                        scheduleInfo.Uuid = string.IsNullOrEmpty(scheduleList.HolidaySchedule.UID) != bValidationCheck ? Guid.Parse(scheduleList.HolidaySchedule.UID) : Guid.Empty;
                        scheduleInfo.ParentUuid = string.IsNullOrEmpty(scheduleList.HolidaySchedule.ParentUID) != bValidationCheck ? Guid.Parse(scheduleList.HolidaySchedule.ParentUID) : Guid.Empty;
                        scheduleInfo.Name = scheduleList.HolidaySchedule.Name;
                        scheduleInfo.Description = scheduleList.HolidaySchedule.Description;
                        scheduleInfo.m_nTimeCycle = (ScheduleInfo.TIME_CYCLE)scheduleList.HolidaySchedule.ScheduleType;
                        scheduleInfo.m_bUseHolidaySchedule = scheduleList.HolidaySchedule.UseHoliday;
                        
                        // The true flag marks the holiday conversion for ConvertScheduleDateInfo.
                        // The holiday's ScheduleObject is passed without the null check the
                        // ordinary schedules get.
                        ConvertScheduleDateInfo(true, scheduleInfo, scheduleList.HolidaySchedule.ScheduleObject, scheduleInfo.m_nTimeCycle);

                        scheduleInfos.Add(scheduleInfo);
                    }

                    if (scheduleList.Schedule != null)
                    {
                        foreach (SmSchedule data in scheduleList.Schedule)
                        {
                            Guid scheduleUuid = string.IsNullOrEmpty(data.UID) != bValidationCheck ? Guid.Parse(data.UID) : Guid.Empty;
                            // A CUSTOM_DAY entry only merges into a schedule already in the list,
                            // so it must come after its target in the JSON array. If it comes
                            // earlier, its dates are dropped. The merge uses the target's own time
                            // cycle, not CUSTOM_DAY. A CUSTOM_DAY entry with an empty UID matches
                            // every listed schedule whose Uuid is also Guid.Empty.
                            if ((ScheduleInfo.TIME_CYCLE)data.ScheduleType == ScheduleInfo.TIME_CYCLE.CUSTOM_DAY)
                            {
                                foreach(ScheduleInfo sch in scheduleInfos)
                                {
                                    if (scheduleUuid == sch.Uuid)
                                    {
                                        List<SmScheduleObject> lSmSchDTL = data.ScheduleObject;
                                        
                                        if (lSmSchDTL != null)
                                            ConvertScheduleDateInfo(false, sch, lSmSchDTL, sch.m_nTimeCycle);
                                    }
                                }
                            }
                            else
                            {
                                ScheduleInfo scheduleInfo = new ScheduleInfo();
                                scheduleInfo.Uuid = scheduleUuid;
                                scheduleInfo.ParentUuid = string.IsNullOrEmpty(data.ParentUID) != bValidationCheck ? Guid.Parse(data.ParentUID) : Guid.Empty;
                                scheduleInfo.Name = data.Name;
                                scheduleInfo.Description = data.Description;
                                scheduleInfo.m_nTimeCycle = (ScheduleInfo.TIME_CYCLE)data.ScheduleType;
                                scheduleInfo.m_bUseHolidaySchedule = data.UseHoliday;

                                List<SmScheduleObject> scheduleInfo2 = data.ScheduleObject;
                                if (scheduleInfo2 != null)
                                    ConvertScheduleDateInfo(false, scheduleInfo, scheduleInfo2, scheduleInfo.m_nTimeCycle);

                                scheduleInfos.Add(scheduleInfo);
                            }
                        }
                    }
                }
            }            

            return scheduleInfos;
        } // ConvertSchedule
        /// <summary>
        /// Returns the session id from the login response, or null for empty input or a null
        /// deserialization. A response without a SessionId also yields null.
        /// </summary>
        public string ConverLoginSession(string json)
        {
            bool bValidationCheck = true;
            string sessionOid = null;

            if (string.IsNullOrEmpty(json) != bValidationCheck)
            {
                SmLoginResponse loginResponse = JsonConvert.DeserializeObject<SmLoginResponse>(json, this.m_JsonSerializerSettings);
                if (loginResponse != null)
                {
                    sessionOid = loginResponse.SessionId;
                }
            }            

            return sessionOid;
        } // ConverLoginSession

        /// <summary>
        /// Returns null for empty input, a null result or a missing FileInfo array. Each file gets
        /// a unique name made of index, revision and file name. For example, index 2, revision 5
        /// and "a.wav" give "2_5_a.wav".
        /// </summary>
        public List<TalkFileInfo> ConvertTalkFileInfoList(string json)
        {
            bool bValidationCheck = true;

            List<TalkFileInfo> talkFileInfo = null;

            if (string.IsNullOrEmpty(json) != bValidationCheck)
            {
                SmFileInfoList fileInfoList = JsonConvert.DeserializeObject<SmFileInfoList>(json, this.m_JsonSerializerSettings);
                if (fileInfoList != null && fileInfoList.FileInfo != null)
                {
                    talkFileInfo = new List<TalkFileInfo>();

                    foreach (SmFileInfo data in fileInfoList.FileInfo)
                    {
                        TalkFileInfo talkInfo = new TalkFileInfo();
                        // The index, revision and size are narrowed to int when stored.
                        talkInfo.m_nIndex = (int)data.Index;
                        talkInfo.m_nRev = (int)data.fileRevision;
                        talkInfo.m_nFileSize = (int)data.FileSize;
                        talkInfo.m_strFileName = data.FileName;
                        talkInfo.m_strUniqueName = string.Format("{0}_{1}_{2}", data.Index, data.fileRevision, data.FileName);

                        talkFileInfo.Add(talkInfo);
                    }
                }
            }

            return talkFileInfo;
        } // ConvertTalkFileInfoList

        /// <summary>
        /// Copies a push message with its events and their sub-events into the client model. The
        /// code calls Add directly on mobileEvents and sub_events, so both lists must already exist
        /// when the objects are created. Returns null for empty input or a null deserialization.
        /// </summary>
        public MobilePushMessage ConvertMobilePushMessage(string json)
        {
            bool isValidChkCheck = true;

            MobilePushMessage eventQueueItem = null;

            if (string.IsNullOrEmpty(json) != isValidChkCheck)
            {
                SmMobilePushMessage mobilePushMessage = JsonConvert.DeserializeObject<SmMobilePushMessage>(json, this.m_JsonSerializerSettings);
                if(mobilePushMessage != null)
                {
                    eventQueueItem = new MobilePushMessage();

                    eventQueueItem.push_type = mobilePushMessage.push_type;
                    eventQueueItem.model = mobilePushMessage.model;
                    eventQueueItem.deviceId = mobilePushMessage.deviceId;
                    eventQueueItem.event_time = mobilePushMessage.event_time;

                    if (mobilePushMessage.@event != null)
                    {
                        foreach(SmMobileEvent mobileEvent in mobilePushMessage.@event)
                        {
                            MobilePushMessage.MobileEvent mobileEventItem = new MobilePushMessage.MobileEvent();
                            mobileEventItem.rule_name = mobileEvent.rule_name;
                            mobileEventItem.time = mobileEvent.time;

                            if (mobileEvent.sub_events != null)
                            {
                                foreach (SmMobileSubEvent subEvent in mobileEvent.sub_events)
                                {
                                    MobilePushMessage.MobileSubEvent mobileSubEventItem = new MobilePushMessage.MobileSubEvent();

                                    mobileSubEventItem.event_type = subEvent.event_type;
                                    // Copying into a new list keeps the result independent of the
                                    // deserialized object. A null channel array makes the List
                                    // constructor throw ArgumentNullException.
                                    mobileSubEventItem.channel = new List<long>(subEvent.channel);

                                    mobileEventItem.sub_events.Add(mobileSubEventItem);
                                }
                            }

                            eventQueueItem.mobileEvents.Add(mobileEventItem);
                        }
                    }
                }
            }

            return eventQueueItem;
        } // ConvertMobilePushMessage

        /// <summary>
        /// Each tuple is ordered (channel, site, component). An entry is kept only if all three
        /// GUIDs parse. Because &amp;&amp; short-circuits, a failed channel guid stops the later
        /// parses for that entry. Returns null for empty input or a null deserialization.
        /// </summary>
        public List<Tuple<Guid, Guid, Guid>> ConvertUserGroupChannelUuidList(string json)
        {
            bool bValidationCheck = true;

            List<Tuple<Guid, Guid, Guid>> uuidList = null;

            if (string.IsNullOrEmpty(json) != bValidationCheck)
            {
                List<SmUserGroupChannelInfo> dataList = JsonConvert.DeserializeObject<List<SmUserGroupChannelInfo>>(json, this.m_JsonSerializerSettings);
                if (dataList != null)
                {
                    // Group uuid 리스트
                    uuidList = new List<Tuple<Guid, Guid, Guid>>();

                    Guid channelUuid;
                    Guid unitUuid;
                    Guid itemUuid;
                    foreach (SmUserGroupChannelInfo data in dataList)
                    {
                        channelUuid = new Guid();
                        unitUuid = new Guid();
                        itemUuid = new Guid();

                        if (Guid.TryParse(data.channelGuid, out channelUuid) &&
                            Guid.TryParse(data.siteGuid, out unitUuid) &&
                            Guid.TryParse(data.componentGuid, out itemUuid))
                        {
                            uuidList.Add(new Tuple<Guid, Guid, Guid>(channelUuid, unitUuid, itemUuid));
                        }
                    }
                }
            }

            return uuidList;
        } // ConvertUserGroupChannelUuidList

        /// <summary>
        /// Each record becomes a FailoverInfo with both times divided by 1000. Each of the three
        /// GUIDs is assigned only when it parses, so a malformed one leaves that field at its
        /// default. Returns null for empty input or a null deserialization.
        /// </summary>
        public RENSATO.SSM.MediaServer.Library.DataCenter.FailoverHistory ConvertFailoverHistory(string json)
        {
            bool bValidationCheck = true;

            RENSATO.SSM.MediaServer.Library.DataCenter.FailoverHistory failoverHistory = null;

            if (string.IsNullOrEmpty(json) != bValidationCheck)
            {
                List<SmFailoverHistory> dataList = JsonConvert.DeserializeObject<List<SmFailoverHistory>>(json, this.m_JsonSerializerSettings);
                if (dataList != null)
                {
                    failoverHistory = new RENSATO.SSM.MediaServer.Library.DataCenter.FailoverHistory();

                    RENSATO.SSM.MediaServer.Library.DataCenter.FailoverHistory.FailoverInfo info;
                    Guid uuid;
                    foreach (SmFailoverHistory data in dataList)
                    {
                        info = new RENSATO.SSM.MediaServer.Library.DataCenter.FailoverHistory.FailoverInfo();
                        info.failbackTime = (data.failBackTime / 1000);
                        info.failoverTime = (data.failOverTime / 1000);

                        uuid = new Guid();
                        if (Guid.TryParse(data.unitGuid, out uuid))
                            info.uuid = uuid;

                        uuid = new Guid();
                        if (Guid.TryParse(data.failOverParentGuid, out uuid))
                            info.parentUuid = uuid;

                        uuid = new Guid();
                        if (Guid.TryParse(data.failOverServerGuid, out uuid))
                            info.serverUuid = uuid;

                        // The code adds straight to lstFailoverInfo, so the FailoverHistory
                        // constructor must create that list.
                        failoverHistory.lstFailoverInfo.Add (info);
                    }
                }
            }

            return failoverHistory;
        } // ConvertFailoverHistory

        /// <summary>
        /// Maps each group GUID to its permission bits. Entries with malformed or empty GUIDs are
        /// skipped, and for repeated GUIDs the first occurrence wins. Duplicates are counted and
        /// cause one log line with the whole JSON. For example, A, B, A keeps A's first permission,
        /// counts one duplicate and logs once.
        /// </summary>
        public Dictionary<Guid, ulong> GetAllUserGroupInfo(string json)
        {
            bool bValidationCheck = true;

            Dictionary<Guid, ulong> dicGroup = null;

            if (string.IsNullOrEmpty(json) != bValidationCheck)
            {
                List<SmUserGroup> dataList = JsonConvert.DeserializeObject<List<SmUserGroup>>(json, this.m_JsonSerializerSettings);
                if (dataList != null)
                {
                    // Group uuid + permission 딕셔너리
                    dicGroup = new Dictionary<Guid, ulong>();

                    uint dupCnt = 0;
                    foreach (SmUserGroup data in dataList)
                    {
                        Guid uuid = new Guid();
                        if (!(Guid.TryParse(data.guid, out uuid) && uuid != Guid.Empty)) continue;

                        if (dicGroup.ContainsKey(uuid) == false)
                            dicGroup.Add(uuid, data.permission);
                        else
                            dupCnt++;
                    }
                    if (dupCnt > 0) log.errorf("[GetAllUserGroupInfo] Exist Duplicated Uuid, Json -> {0}", json);
                }
            }

            return dicGroup;
        } // GetAllUserGroupInfo

        /// <summary>
        /// Follows the same rules as GetAllUserGroupInfo: malformed or empty source GUIDs are
        /// skipped and the first priority wins for repeated GUIDs. Here, duplicates are dropped
        /// without a log entry.
        /// </summary>
        public Dictionary<Guid, ulong> ConvertEventSourceFilter(string json)
        {
            bool bValidationCheck = true;

            Dictionary<Guid, ulong> dicSourceFilter = null;

            if (string.IsNullOrEmpty(json) != bValidationCheck)
            {
                List<SmEventSourceFilter> dataList = JsonConvert.DeserializeObject<List<SmEventSourceFilter>>(json, this.m_JsonSerializerSettings);
                if (dataList != null)
                {
                    // Source uuid + filter Priority 딕셔너리
                    dicSourceFilter = new Dictionary<Guid, ulong>();

                    foreach (SmEventSourceFilter data in dataList)
                    {
                        Guid uuid = new Guid();
                        if (!(Guid.TryParse(data.sourceGuid, out uuid) && uuid != Guid.Empty)) continue;

                        if (dicSourceFilter.ContainsKey(uuid) == false)
                            dicSourceFilter.Add(uuid, data.filterPriority);
                    }
                }
            }

            return dicSourceFilter;
        } // ConvertEventSourceFilter

        /// <summary>
        /// Everything not recognized falls back to INCORRECT_ID_OR_PASSWORD: empty input, a null
        /// result, a missing code or an unknown code. Codes are matched by substring in the order
        /// 701, 704, 705, so the first match wins. For example, "E704" gives
        /// USER_PASSWORD_MIN_LENGTH, and a code containing both 701 and 705 gives USER_ID_REGEX.
        /// </summary>
        public RES_CODE ConvertExceptionInfo(string json)
        {
            bool bValidationCheck = true;

            RES_CODE errorCode = RES_CODE.INCORRECT_ID_OR_PASSWORD;
            
            if (string.IsNullOrEmpty(json) != bValidationCheck)
            {
                SmExceptionInfo exceptionInfo = JsonConvert.DeserializeObject<SmExceptionInfo>(json, this.m_JsonSerializerSettings);
                if (exceptionInfo != null)
                {
                    if(exceptionInfo.code != null)
                    {
                        if (exceptionInfo.code.Contains("701")) // USER_ID_REGEX
                        {
                            errorCode = RES_CODE.USER_ID_REGEX;
                        }
                        else if (exceptionInfo.code.Contains("704")) // USER_PASSWORD_MIN_LENGTH
                        {
                            errorCode = RES_CODE.USER_PASSWORD_MIN_LENGTH;
                        }
                        else if (exceptionInfo.code.Contains("705")) // USER_PASSWORD_MAX_LENGTH
                        {
                            errorCode = RES_CODE.USER_PASSWORD_MAX_LENGTH;
                        }
                        else
                        {
                            errorCode = RES_CODE.INCORRECT_ID_OR_PASSWORD;
                        }
                    }
                    else
                    {
                        errorCode = RES_CODE.INCORRECT_ID_OR_PASSWORD;
                    }
                }
            }

            return errorCode;
        } // ConvertExceptionInfo
        #endregion Data Converter

        #region Component
        /// <summary>
        /// Maps the five profile fields onto their PROFILE_TYPE keys, each narrowed to ushort.
        /// Returns null for null input. All five keys are always added on non-null input.
        /// </summary>
        private Dictionary<PROFILE_TYPE, ushort> ConvertProfileList(SmProfile smProfileList)
        {
            Dictionary<PROFILE_TYPE, ushort> dicProfileList = null;
            if (smProfileList != null)
            {
                dicProfileList = new Dictionary<PROFILE_TYPE, ushort>();

                dicProfileList.Add(PROFILE_TYPE.VIDEO_HIGH_QUALITY, (ushort)smProfileList.high);
                dicProfileList.Add(PROFILE_TYPE.VIDEO_MIDDLE_QUALITY, (ushort)smProfileList.medium);
                dicProfileList.Add(PROFILE_TYPE.VIDEO_LOW_QUALITY, (ushort)smProfileList.low);
                dicProfileList.Add(PROFILE_TYPE.VIDEO_RECORD, (ushort)smProfileList.record);
                dicProfileList.Add(PROFILE_TYPE.VIDEO_RECORD_LOW_QUALITY, (ushort)smProfileList.recordLow);
            }

            return dicProfileList;
        }
        /// <summary>
        /// Returns null for null input; otherwise addressList and portList are dereferenced without
        /// checks, so both must be present. Addresses are set only when non-empty, and ports only
        /// when non-zero, because ulong.MinValue is 0. The other fields are copied as they are.
        /// </summary>
        private NetworkInfo ConvertNetworkInformation(SmNetworkInformation smNetInfo)
        {
            bool bValidationCheck = true;

            NetworkInfo networkInfo = null;
            if(smNetInfo != null)
            {
                networkInfo = new NetworkInfo();

                // Addresses
                if (string.IsNullOrEmpty(smNetInfo.addressList.http) != bValidationCheck)
                    networkInfo.SetAddress(ADDRESS_TYPE.HTTP, smNetInfo.addressList.http);

                if (string.IsNullOrEmpty(smNetInfo.addressList.https) != bValidationCheck)
                    networkInfo.SetAddress(ADDRESS_TYPE.HTTPS, smNetInfo.addressList.https);

                if (string.IsNullOrEmpty(smNetInfo.addressList.tcp) != bValidationCheck)
                    networkInfo.SetAddress(ADDRESS_TYPE.TCP, smNetInfo.addressList.tcp);

                if (string.IsNullOrEmpty(smNetInfo.addressList.rtsp) != bValidationCheck)
                    networkInfo.SetAddress(ADDRESS_TYPE.RTSP, smNetInfo.addressList.rtsp);

                if (string.IsNullOrEmpty(smNetInfo.addressList.wan) != bValidationCheck)
                    networkInfo.SetAddress(ADDRESS_TYPE.WAN, smNetInfo.addressList.wan);

                // Others
                networkInfo.m_nConnectType = (CONNECT_TYPE)smNetInfo.addressType;
                networkInfo.m_strDdnsID = smNetInfo.ddnsID;
                networkInfo.m_nDevProtocolType = (DEVICE_PROTOCOL_TYPE)smNetInfo.devProtocolType;
                networkInfo.m_strID = smNetInfo.id;
                networkInfo.m_strMacAddress = smNetInfo.macAddress;
                networkInfo.m_nMedProtocolType = (MEDIA_PROTOCOL_TYPE)smNetInfo.medProtocolType;
                networkInfo.m_strModelName = smNetInfo.modelName;
                networkInfo.m_strModelType = smNetInfo.modelType;
                networkInfo.m_strPassword = smNetInfo.password;

                // Ports
                ulong port;
                // Each port is narrowed to ushort. Under C#'s default unchecked arithmetic, values
                // above 65535 keep only their low 16 bits, so 65616 becomes 80.
                port = smNetInfo.portList.httpPort;
                if (port != ulong.MinValue)
                    networkInfo.SetPort(ADDRESS_TYPE.HTTP, (ushort)port);

                port = smNetInfo.portList.httpsPort;
                if (port != ulong.MinValue)
                    networkInfo.SetPort(ADDRESS_TYPE.HTTPS, (ushort)port);

                port = smNetInfo.portList.tcpPort;
                if(port != ulong.MinValue)
                    networkInfo.SetPort(ADDRESS_TYPE.TCP, (ushort)port);

                port = smNetInfo.portList.rtspPort;
                if (port != ulong.MinValue)
                    networkInfo.SetPort(ADDRESS_TYPE.RTSP, (ushort)port);

                port = smNetInfo.portList.wanPort;
                if (port != ulong.MinValue)
                    networkInfo.SetPort(ADDRESS_TYPE.WAN, (ushort)port);

                networkInfo.m_strVendorName = smNetInfo.vendorName;
                networkInfo.m_strVersion = smNetInfo.version;
            }
            return networkInfo;
        }
        /// <summary>
        /// Builds a TimeZoneInfo2 from the server's offsets and DST rules. Returns null for null
        /// input. gmt becomes Bias and bias becomes DaylightBias. The DST start fills DaylightDate
        /// and the DST end fills StandardDate, both stamped with the current local year.
        /// </summary>
        private TimeZoneInfo2 ConvertTimeZone(SmTimeZone smTimeZone)
        {
            bool bValidationCheck = true;

            TimeZoneInfo2 timeZoneInfo = null;
            if(smTimeZone != null)
            {
                TimeZoneInfo2.TIME_ZONE_INFORMATION tzi = new TimeZoneInfo2.TIME_ZONE_INFORMATION();
                tzi.DaylightBias = (int)smTimeZone.bias;

                System.DateTime st = System.DateTime.Now;

                // The DST string is read by position: two digits of month, one digit of day, one
                // digit of weekday and two digits of hour. For example, "032002" gives month 3,
                // day 2, weekday 0 and hour 2. A string shorter than six characters makes
                // Substring throw ArgumentOutOfRangeException, and non-digits make ushort.Parse
                // throw FormatException.
                if (string.IsNullOrEmpty(smTimeZone.startDst) != bValidationCheck)
                {
                    TimeZoneInfo2.SYSTEMTIME startT = new TimeZoneInfo2.SYSTEMTIME();
                    startT.wYear = (ushort)st.Year;
                    startT.wMonth = ushort.Parse(smTimeZone.startDst.Substring(0, 2));
                    var wDay = ushort.Parse(smTimeZone.startDst.Substring(2, 1));
                    startT.wDayOfWeek = ushort.Parse(smTimeZone.startDst.Substring(3, 1));
                    startT.wHour = ushort.Parse(smTimeZone.startDst.Substring(4, 2));
                    startT.wDay = wDay;
                    tzi.DaylightDate = startT;
                }

                // The DST end uses the same six-character layout as the start.
                if (string.IsNullOrEmpty(smTimeZone.endDst) != bValidationCheck)
                {
                    TimeZoneInfo2.SYSTEMTIME endT = new TimeZoneInfo2.SYSTEMTIME();
                    endT.wYear = (ushort)st.Year;
                    endT.wMonth = ushort.Parse(smTimeZone.endDst.Substring(0, 2));
                    var wDay = ushort.Parse(smTimeZone.endDst.Substring(2, 1));
                    endT.wDayOfWeek = ushort.Parse(smTimeZone.endDst.Substring(3, 1));
                    endT.wHour = ushort.Parse(smTimeZone.endDst.Substring(4, 2));
                    endT.wDay = wDay;
                    tzi.StandardDate = endT;
                }

                tzi.Bias = (int)smTimeZone.gmt;

                timeZoneInfo = new TimeZoneInfo2(tzi);
            }

            return timeZoneInfo;
        }
        #endregion Component

        #region IDisposable Support
        /// <summary>
        /// Holds nothing to release, so both the disposing and finalizer paths are no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        // 삭제 가능한 패턴을 올바르게 구현하기 위해 추가된 코드입니다.
        public void Dispose()
        {
            // Calls Dispose(true) first and then suppresses finalization, so no finalizer call
            // repeats the cleanup.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Support
    }
}
