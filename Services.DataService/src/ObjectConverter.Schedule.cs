/*
 * Maps schedule-related domain objects to and from the stub models used by the web service: record
 * schedules, time schedules with holiday dates, layout tables and event types. The convert
 * overloads turn domain objects into list models. The EventTable overload emits one entry per
 * event, and each other overload wraps its one object as a single entry. The Convert…List methods
 * go the other way, walking an incoming list model and rebuilding domain objects. Schedule parsing
 * runs ConvertScheduleList → SelectSchedule or SelectHolidayScheduleDate → SelectScheduleObject,
 * which fills the ScheduleInfo passed by reference. The encodings the convert methods write must
 * stay matched with what the parsing methods read back: SubType offsets, the four-digit interval
 * string and HH:mm:ss times.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.Libraries.DataStructure;
using Newtonsoft.Json;
using Services.DataService.WebService;
using Library.Logger;

namespace Services.DataService
{
    public partial class ObjectConverter
    {
        #region [Record Schedule]
        /// <summary>
        /// Wraps one RecordSchedule in a list model holding exactly that entry. Each slot of
        /// m_nRecordScheduleGuidArray becomes a mapping whose EventType is the slot index, so a
        /// three-slot array yields EventTypes 0, 1 and 2 in that order.
        /// </summary>
        public static RecordScheduleListStubModel convert(RecordSchedule recordSchedule)
        {
            RecordScheduleListStubModel recordScheduleListStubModel = new RecordScheduleListStubModel();
            recordScheduleListStubModel.RecordingSchedule = new List<RecordScheduleStubModel>();
            RecordScheduleStubModel recordScheduleModel = new RecordScheduleStubModel();
            recordScheduleModel.UID = recordSchedule.Uuid.ToString();
            recordScheduleModel.ParentUID = recordSchedule.ParentUuid.ToString();
            recordScheduleModel.Name = recordSchedule.Name;
            recordScheduleModel.Description = recordSchedule.Description;
            recordScheduleModel.Type = (uint)recordSchedule.ConfigType;
            recordScheduleModel.Revision = recordSchedule.m_nRevisionNumber;
            recordScheduleModel.RecordingScheduleMapping = new List<RecordSchedultMappingData>();
            for (int i = 0; i < recordSchedule.m_nRecordScheduleGuidArray.Length; ++i)
            {
                RecordSchedultMappingData data = new RecordSchedultMappingData();
                data.EventType = i;
                data.ScheduleUID = recordSchedule.m_nRecordScheduleGuidArray[i].ToString();
                recordScheduleModel.RecordingScheduleMapping.Add(data);
            }
            recordScheduleListStubModel.RecordingSchedule.Add(recordScheduleModel);
            return recordScheduleListStubModel;
        }

        /// <summary>
        /// Rebuilds a RecordSchedule from one stub. A null or empty UID string becomes Guid.Empty,
        /// while a non-empty string that is not a GUID makes the Guid constructor throw
        /// FormatException. ConfigType is not read from the model.
        /// </summary>
        public static RecordSchedule ConvertRecordSchedule(RecordScheduleStubModel recordScheduleModel)
        {
            RecordSchedule recordSchedule = new RecordSchedule(System.Guid.Empty, System.Guid.Empty);
            recordSchedule.Uuid = (null != recordScheduleModel.UID && "" != recordScheduleModel.UID) ? new System.Guid(recordScheduleModel.UID) : System.Guid.Empty;
            recordSchedule.ParentUuid = (null != recordScheduleModel.ParentUID && "" != recordScheduleModel.ParentUID) ? new System.Guid(recordScheduleModel.ParentUID) : System.Guid.Empty;
            recordSchedule.Name = recordScheduleModel.Name;
            recordSchedule.Description = recordScheduleModel.Description;
            recordSchedule.m_nRevisionNumber = (uint)recordScheduleModel.Revision;

            // EventType is used directly as an array index, so it must fall inside the array built
            // by the RecordSchedule constructor, or IndexOutOfRangeException is thrown. A later
            // duplicate EventType overwrites an earlier one, and slots with no mapping keep their
            // constructed value.
            if (null != recordScheduleModel.RecordingScheduleMapping)
            {
                foreach (RecordSchedultMappingData data in recordScheduleModel.RecordingScheduleMapping)
                {
                    System.Guid guid = (null != data.ScheduleUID && "" != data.ScheduleUID) ? new System.Guid(data.ScheduleUID) : System.Guid.Empty;
                    recordSchedule.m_nRecordScheduleGuidArray[data.EventType] = guid;
                }
            }
            return recordSchedule;
        }

        /// <summary>
        /// Converts the entries in order through ConvertRecordSchedule. Unlike the schedule list,
        /// entries whose UID is empty are kept.
        /// </summary>
        public static List<RecordSchedule> ConvertRecordScheduleList(RecordScheduleListStubModel recordScheduleListStubModel)
        {
            List<RecordSchedule> recordScheduleList = new List<RecordSchedule>();
            foreach (RecordScheduleStubModel data in recordScheduleListStubModel.RecordingSchedule)
            {
                RecordSchedule recordSchedule = ConvertRecordSchedule(data);
                recordScheduleList.Add(recordSchedule);
            }
            return recordScheduleList;
        }
        #endregion




        #region [Schedule]

        /// <summary>
        /// Produces one Schedule entry. When the schedule has holiday dates or a HOLIDAY time
        /// cycle, it also produces a separate HolidaySchedule with the same UID, name and
        /// description. ConvertScheduleList reverses this by copying the holiday dates back into
        /// the HOLIDAY-cycle schedule.
        /// </summary>
        public static ScheduleListStubModel convert(ScheduleInfo schedule)
        {
            ScheduleListStubModel scheduleListModel = new ScheduleListStubModel();
            ScheduleStubModel scheduleModel;
            if (schedule.m_lstScheduleDay.Count > 0 || schedule.m_nTimeCycle == ScheduleInfo.TIME_CYCLE.HOLIDAY)
            {
                scheduleListModel.HolidaySchedule = new ScheduleStubModel();
                scheduleListModel.HolidaySchedule.UID = schedule.Uuid.ToString();
                scheduleListModel.HolidaySchedule.ParentUID = schedule.ParentUuid.ToString();
                scheduleListModel.HolidaySchedule.Name = schedule.Name;
                scheduleListModel.HolidaySchedule.Description = schedule.Description;
                scheduleListModel.HolidaySchedule.Type = (uint)schedule.ConfigType;
                // The holiday part is always tagged HOLIDAY with UseHoliday false, whatever the
                // schedule's own cycle and flag are.
                scheduleListModel.HolidaySchedule.ScheduleType = (int)ScheduleInfo.TIME_CYCLE.HOLIDAY;
                scheduleListModel.HolidaySchedule.UseHoliday = false;
                // With a HOLIDAY cycle but no date entries, ScheduleObject stays null rather than
                // becoming an empty list.
                if (schedule.m_lstScheduleDay.Count > 0)
                {
                    scheduleListModel.HolidaySchedule.ScheduleObject = new List<ScheduleObjectStubModel>();
                    foreach (ScheduleInfo.ScheduleDateInfo dateInfo in schedule.m_lstScheduleDay)
                    {
                        ScheduleObjectStubModel ScheduleObjectModel = new ScheduleObjectStubModel();
                        // SubType is stored one higher than the date type. SelectScheduleObject
                        // subtracts 1 again when the holiday part's ScheduleType is HOLIDAY.
                        ScheduleObjectModel.SubType = dateInfo.m_nType + 1;
                        if (dateInfo.m_nType == (uint)ScheduleInfo.ScheduleDateType.SPECIFIC_DATE)
                        {
                            // Specific dates keep only year, month and day in yyyy-MM-dd form; the
                            // time of day is dropped.
                            ScheduleObjectModel.StartTime = dateInfo.m_nHolidayDate.ToString("yyyy-MM-dd");
                        }
                        else if (dateInfo.m_nType == (uint)ScheduleInfo.ScheduleDateType.INTERVAL_DATE)
                        {
                            // Interval dates are packed into a four-character string: a two-digit
                            // month, then one digit for week and one for day of week, so month 3,
                            // week 2, day 5 gives "0325". The reader takes characters 0–1, 2 and
                            // 3, so week and day of week must each be a single digit.
                            ScheduleObjectModel.StartTime = string.Format("{0:d02}{1}{2}",
                                dateInfo.m_nMonth, dateInfo.m_nWeek, dateInfo.m_nDayofWeek);
                        }
                        // Entries of any other date type are still added, with only SubType set.
                        scheduleListModel.HolidaySchedule.ScheduleObject.Add(ScheduleObjectModel);
                    }
                }
            }
            scheduleListModel.Schedule = new List<ScheduleStubModel>();
            scheduleModel = new ScheduleStubModel();
            scheduleModel = new ScheduleStubModel();
            scheduleModel.UID = schedule.Uuid.ToString();
            scheduleModel.ParentUID = schedule.ParentUuid.ToString();
            scheduleModel.Name = schedule.Name;
            scheduleModel.Description = schedule.Description;
            scheduleModel.Type = (uint)schedule.ConfigType;
            // ScheduleType carries the raw TIME_CYCLE value, which SelectSchedule casts straight
            // back.
            scheduleModel.ScheduleType = (int)schedule.m_nTimeCycle;
            scheduleModel.UseHoliday = schedule.m_bUseHolidaySchedule;
            scheduleModel.ScheduleObject = new List<ScheduleObjectStubModel>();
            // Items from every daily list are flattened into one ScheduleObject list, with SubType
            // recording which list each came from.
            for (int j = 0; j < schedule.m_lstSchedule.Count; j++)
            {
                ScheduleInfo.DailySchedule dailySchedule = schedule.m_lstSchedule[j];
                foreach (ScheduleInfo.DailySchedule.DailyScheduleItem dailyItem in dailySchedule.m_lstSchedule)
                {
                    ScheduleObjectStubModel ScheduleObjectModel = new ScheduleObjectStubModel();
                    // HOLIDAY cycles tag items 3 and NONE tags them 0. Other cycles use the day
                    // index j, so an item in the fifth list gets 4. On reading, only an ADVANCED
                    // cycle uses SubType as the day index; every other cycle files items into day
                    // list 0.
                    if (schedule.m_nTimeCycle == ScheduleInfo.TIME_CYCLE.HOLIDAY)
                    {
                        ScheduleObjectModel.SubType = 3;
                    }
                    else if (schedule.m_nTimeCycle == ScheduleInfo.TIME_CYCLE.NONE)
                    {
                        ScheduleObjectModel.SubType = 0;
                    }
                    else
                    {
                        ScheduleObjectModel.SubType = (uint)j;
                    }
                    String strTime = "";
                    // Times are written as 24-hour HH:mm:ss with no date, matching how
                    // SelectScheduleObject pins parsed times to 1970-01-01.
                    strTime = string.Format("{0:HH:mm:ss}", dailyItem.StartTime);
                    ScheduleObjectModel.StartTime = strTime;
                    strTime = string.Format("{0:HH:mm:ss}", dailyItem.EndTime);
                    ScheduleObjectModel.EndTime = strTime;
                    scheduleModel.ScheduleObject.Add(ScheduleObjectModel);
                }
            }
            scheduleListModel.Schedule.Add(scheduleModel);
            return scheduleListModel;
        }
 
        /// <summary>
        /// Rebuilds ScheduleInfo objects from a list model. Each Schedule entry goes through
        /// SelectSchedule and is kept only if its UID gave a non-empty GUID; the holiday dates, if
        /// any, are merged in afterwards.
        /// </summary>
        public static List<ScheduleInfo> ConvertScheduleList(ScheduleListStubModel scheduleListModel)
        {
            List<ScheduleInfo> scheduleList = new List<ScheduleInfo>();
            ScheduleInfo holidayScheduleDate = new ScheduleInfo(System.Guid.Empty, System.Guid.Empty);
            ScheduleInfo schedule = new ScheduleInfo(System.Guid.Empty, System.Guid.Empty);
            if (null != scheduleListModel.Schedule)
            {
                foreach (ScheduleStubModel scheduleModel in scheduleListModel.Schedule)
                {
                    schedule = new ScheduleInfo(System.Guid.Empty, System.Guid.Empty);
                    SelectSchedule(scheduleModel, ref schedule);
                    if (schedule.Uuid != System.Guid.Empty)
                    {
                        scheduleList.Add(schedule);
                    }
                }
            }
            if (null != scheduleListModel.HolidaySchedule)
            {
                holidayScheduleDate = SelectHolidayScheduleDate(scheduleListModel.HolidaySchedule);
            }
            // The holiday dates replace the date list of only the first schedule whose cycle is
            // HOLIDAY. If no schedule has that cycle, the holiday dates are dropped.
            if (holidayScheduleDate.Uuid != System.Guid.Empty)
            {
                for (int i = 0; i < scheduleList.Count; i++)
                {
                    ScheduleInfo scheduleInfo = scheduleList[i];
                    if (scheduleInfo.m_nTimeCycle == ScheduleInfo.TIME_CYCLE.HOLIDAY)
                    {
                        // Clear comes before AddRange so that the schedule ends up holding exactly
                        // the holiday dates.
                        scheduleInfo.m_lstScheduleDay.Clear();
                        scheduleInfo.m_lstScheduleDay.AddRange(holidayScheduleDate.m_lstScheduleDay);
                        break;
                    }
                }
            }
            return scheduleList;
        }

        /// <summary>
        /// Fills a freshly constructed ScheduleInfo from one stub. Seven empty day lists are
        /// appended first so items have lists to be filed into. Header fields are then copied, with
        /// null name and description replaced by "".
        /// </summary>
        private static void SelectSchedule(ScheduleStubModel scheduleModel, ref ScheduleInfo schedule)
        {
            uint subType;
            for (int j = 0; j < 7; j++)
            {
                ScheduleInfo.DailySchedule items = new ScheduleInfo.DailySchedule();
                schedule.m_lstSchedule.Add(items);
            }
            // Day index 0 is where items land for every cycle except ADVANCED.
            subType = 0;
            schedule.Uuid = (null != scheduleModel.UID && "" != scheduleModel.UID) ? new System.Guid(scheduleModel.UID) : System.Guid.Empty;
            schedule.ParentUuid = (null != scheduleModel.ParentUID && "" != scheduleModel.ParentUID) ? new System.Guid(scheduleModel.ParentUID) : System.Guid.Empty;
            schedule.Name = (null != scheduleModel.Name) ? scheduleModel.Name : "";
            schedule.Description = (null != scheduleModel.Description) ? scheduleModel.Description : "";
            // The enum cast takes the integer without checking it against the TIME_CYCLE members.
            schedule.m_nTimeCycle = (ScheduleInfo.TIME_CYCLE)scheduleModel.ScheduleType;
            schedule.m_bUseHolidaySchedule = scheduleModel.UseHoliday;
            if (null != scheduleModel.ScheduleObject)
            {
                foreach (ScheduleObjectStubModel scheduleObjectModel in scheduleModel.ScheduleObject)
                {
                    // bHolidayDate is false here, so every object is read as a start/end time pair
                    // and filed into a day list.
                    SelectScheduleObject(scheduleObjectModel, ref schedule, false, subType, (uint)schedule.m_nTimeCycle);
                }
            }
        }

        /// <summary>
        /// Parses the HolidaySchedule part into a separate ScheduleInfo that only carries date
        /// entries. The caller tests its Uuid to decide whether to merge, then copies its
        /// m_lstScheduleDay.
        /// </summary>
        private static ScheduleInfo SelectHolidayScheduleDate(ScheduleStubModel scheduleModel)
        {
            ScheduleInfo holidayScheduleDate = new ScheduleInfo(System.Guid.Empty, System.Guid.Empty);
            holidayScheduleDate.m_nTimeCycle = ScheduleInfo.TIME_CYCLE.HOLIDAY;
            // Date type defaults to SPECIFIC_DATE, which applies whenever the model's ScheduleType
            // is not HOLIDAY.
            uint subType = (uint)ScheduleInfo.ScheduleDateType.SPECIFIC_DATE;
            holidayScheduleDate.Uuid = (null != scheduleModel.UID && "" != scheduleModel.UID) ? new System.Guid(scheduleModel.UID) : System.Guid.Empty;
            holidayScheduleDate.ParentUuid = (null != scheduleModel.ParentUID && "" != scheduleModel.ParentUID) ? new System.Guid(scheduleModel.ParentUID) : System.Guid.Empty;
            holidayScheduleDate.Name = (null != scheduleModel.Name) ? scheduleModel.Name : "";
            holidayScheduleDate.Description = (null != scheduleModel.Description) ? scheduleModel.Description : "";
            // This replaces the HOLIDAY cycle set above with the model's own ScheduleType. Only
            // when that value is HOLIDAY does SelectScheduleObject take each object's date type
            // from SubType − 1; otherwise every object is read as a specific date.
            holidayScheduleDate.m_nTimeCycle = (ScheduleInfo.TIME_CYCLE)scheduleModel.ScheduleType;
            if (null != scheduleModel.ScheduleObject)
            {
                foreach (ScheduleObjectStubModel scheduleObjectModel in scheduleModel.ScheduleObject)
                {
                    SelectScheduleObject(scheduleObjectModel, ref holidayScheduleDate, true, subType, (uint)holidayScheduleDate.m_nTimeCycle);
                }
            }
            return holidayScheduleDate;
        }

        /// <summary>
        /// Turns one ScheduleObject into one of two things on the ScheduleInfo passed by reference.
        /// With bHolidayDate false it becomes a timed item in a day list; with bHolidayDate true it
        /// becomes a holiday date entry. dayIndex and dateType both start at the caller's value,
        /// and the time cycle decides which of them, if either, is taken from the model's SubType.
        /// </summary>
        private static void SelectScheduleObject(ScheduleObjectStubModel scheduleObjectModel, ref ScheduleInfo schedule, bool bHolidayDate, uint nSubType, uint nTimeCycle)
        {
            ScheduleInfo.DailySchedule.DailyScheduleItem item = new ScheduleInfo.DailySchedule.DailyScheduleItem();
            ScheduleInfo.ScheduleDateInfo holidayScheduleDateItem = new ScheduleInfo.ScheduleDateInfo();
            uint dayIndex = nSubType;
            uint dateType = nSubType;
            uint modelSubtype = (uint)scheduleObjectModel.SubType;
            if (nTimeCycle == (uint)ScheduleInfo.TIME_CYCLE.NONE)
            {
                // Do nothing
            }
            else if (nTimeCycle == (uint)ScheduleInfo.TIME_CYCLE.ADVANCED)
            {
                // ADVANCED cycles file items by the SubType written by convert, so SubType 4 goes
                // to day list 4.
                dayIndex = modelSubtype;
            }
            else if (nTimeCycle == (uint)ScheduleInfo.TIME_CYCLE.HOLIDAY && bHolidayDate)
            {
                // Undoes the +1 applied by convert, so SubType 2 becomes date type 1.
                dateType = modelSubtype - 1;
            }

            // DateTime.Parse uses the current culture and throws on null or malformed text, and
            // nothing here catches it. Only hour, minute and second are kept, placed on
            // 1970-01-01.
            if (!bHolidayDate)
            {
                item = new ScheduleInfo.DailySchedule.DailyScheduleItem();
                DateTime time = System.DateTime.Parse(scheduleObjectModel.StartTime);
                item.StartTime = new System.DateTime(1970, 1, 1, time.Hour, time.Minute, time.Second);
            }
            else
            {
                if (dateType == (uint)ScheduleInfo.ScheduleDateType.SPECIFIC_DATE)
                {
                    holidayScheduleDateItem = new ScheduleInfo.ScheduleDateInfo();
                    // A null StartTime skips parsing, but the entry is still added with its date
                    // left as constructed.
                    try
                    {
                        if (null != scheduleObjectModel.StartTime)
                        {
                            holidayScheduleDateItem.m_nHolidayDate = System.DateTime.Parse(scheduleObjectModel.StartTime);
                        }
                    }
                    catch (System.FormatException e1)
                    {
                        logger.Error("[EXCEPTION]DataService.SelectScheduleObject() Parse 2- " + e1.Message + "\nData - " + scheduleObjectModel.StartTime);

                        // The second attempt uses the fixed pattern M/dd/yyyy hh:mm:ss in the
                        // invariant culture. If it also fails, the error is logged and the entry
                        // is still added with its date left as constructed.
                        try
                        {
                            holidayScheduleDateItem.m_nHolidayDate = System.DateTime.ParseExact(scheduleObjectModel.StartTime, "M/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture);
                        }
                        catch (System.FormatException e2)
                        {
                            logger.Error("[EXCEPTION]DataService.SelectScheduleObject() Parse 1 - " + e2.Message + "\nData - " + scheduleObjectModel.StartTime);
                        }
                    }

                    holidayScheduleDateItem.m_nType = dateType;
                    schedule.m_lstScheduleDay.Add(holidayScheduleDateItem);
                }
                else if (dateType == (uint)ScheduleInfo.ScheduleDateType.INTERVAL_DATE)
                {
                    // Reads back the four-character interval string written by convert. StartTime
                    // shorter than four characters makes Substring throw, and non-digit characters
                    // make uint.Parse throw. Date types other than specific and interval add
                    // nothing.
                    string strInterval = scheduleObjectModel.StartTime;
                    holidayScheduleDateItem = new ScheduleInfo.ScheduleDateInfo();
                    holidayScheduleDateItem.m_nMonth = uint.Parse(strInterval.Substring(0, 2));
                    holidayScheduleDateItem.m_nWeek = uint.Parse(strInterval.Substring(2, 1));
                    holidayScheduleDateItem.m_nDayofWeek = uint.Parse(strInterval.Substring(3, 1));
                    holidayScheduleDateItem.m_nType = dateType;
                    schedule.m_lstScheduleDay.Add(holidayScheduleDateItem);
                }
            }

            if (!bHolidayDate)
            {
                // The end time is parsed the same way as the start. Items whose day index is not
                // below the number of day lists are dropped without notice.
                DateTime time = System.DateTime.Parse(scheduleObjectModel.EndTime);
                item.EndTime = new System.DateTime(1970, 1, 1, time.Hour, time.Minute, time.Second);
                if (dayIndex < schedule.m_lstSchedule.Count)
                {
                    schedule.m_lstSchedule[(int)dayIndex].m_lstSchedule.Add(item);
                }
            }
        }
        #endregion


        #region [Layout]
        /// <summary>
        /// Wraps a layout table as a single user-group mapping keyed by the table's Uuid, passing
        /// nOperation through unchanged. All nodes go into one SiteUserGroupMapping, each as a
        /// UID/ParentUID pair in list order.
        /// </summary>
        public static UserGroupMappingListStubModel convert(LayoutTable layoutTable, long nOperation)
        {
            UserGroupMappingListStubModel userGroupMappingListStubModel = new UserGroupMappingListStubModel();
            userGroupMappingListStubModel.UserGroupMapping = new List<UserGroupMappingStubModel>();
            UserGroupMappingStubModel userGroupMappingStubModel = new UserGroupMappingStubModel();
            userGroupMappingStubModel.UserGroupUID = layoutTable.Uuid.ToString();
            userGroupMappingStubModel.Operation = nOperation;
            userGroupMappingStubModel.SiteUserGroupMapping = new List<SiteUserGroupMappingStubModel>();
            SiteUserGroupMappingStubModel siteUserGroupMapping = new SiteUserGroupMappingStubModel();
            siteUserGroupMapping.UserGroupMappingUIDList = new List<UserGroupMappingUIDListStubModel>();
            foreach (LayoutTable.LayoutNode node in layoutTable.List)
            {
                UserGroupMappingUIDListStubModel userGroupMappingUIDList = new UserGroupMappingUIDListStubModel();
                userGroupMappingUIDList.ParentUID = node.m_parentUuid.ToString();
                userGroupMappingUIDList.UID = node.m_Uuid.ToString();
                siteUserGroupMapping.UserGroupMappingUIDList.Add(userGroupMappingUIDList);
            }
            userGroupMappingStubModel.SiteUserGroupMapping.Add(siteUserGroupMapping);
            userGroupMappingListStubModel.UserGroupMapping.Add(userGroupMappingStubModel);
            return userGroupMappingListStubModel;
        }
        #endregion


        #region [EventInfo]

        /// <summary>
        /// Builds one EventTypeStubModel inside a list model. The field mapping is repeated in the
        /// EventTable overload below, so a new field has to be added in both places.
        /// </summary>
        public static EventTypeListStubModel convert(EventInfo eventInfo)
        {
            EventTypeListStubModel eventTypeListModel = new EventTypeListStubModel();
            eventTypeListModel.EventType = new List<EventTypeStubModel>();
            EventTypeStubModel eventTypeModel = new EventTypeStubModel();
            eventTypeModel.MetaInfo = new MetaInfoStubModel();
            eventTypeModel.value = (uint)eventInfo.m_nLogType;
            // Booleans are sent as 1 or 0; ConvertEventInfo treats any nonzero value as true.
            eventTypeModel.type = (eventInfo.m_bExternal == true) ? 1 : 0;
            eventTypeModel.name = eventInfo.m_strName;
            eventTypeModel.extkey = eventInfo.m_strExtKey;
            eventTypeModel.filter = (int)eventInfo.m_nUseType;
            eventTypeModel.description = eventInfo.m_strDescription;
            // ColorTranslator.ToHtml gives a name for named colors and #RRGGBB otherwise.
            // ColorTranslator.FromHtml in ConvertEventInfo reads both forms back.
            eventTypeModel.MetaInfo.color = string.Format("{0}", System.Drawing.ColorTranslator.ToHtml(eventInfo.m_Color));
            eventTypeModel.MetaInfo.display = (eventInfo.m_bDisplay == true) ? 1 : 0;
            eventTypeModel.MetaInfo.used_event_action = (eventInfo.m_bEventAction == true) ? 1 : 0;
            eventTypeModel.MetaInfo.unit_type = (int)eventInfo.m_nUnitType;
            eventTypeModel.MetaInfo.priority = eventInfo.m_nPriority;
            eventTypeModel.MetaInfo.discardTimeSec = eventInfo.DiscardTimeBySecond;
            eventTypeListModel.EventType.Add(eventTypeModel);
            return eventTypeListModel;
        }

        /// <summary>
        /// Emits one entry per event returned by GetList, in that order; an empty table gives an
        /// empty EventType list.
        /// </summary>
        public static EventTypeListStubModel convert(EventTable eventTable)
        {
            EventTypeListStubModel eventTypeListModel = new EventTypeListStubModel();
            eventTypeListModel.EventType = new List<EventTypeStubModel>();
            List<EventInfo> eventInfoList = eventTable.GetList();
            foreach (EventInfo eventInfo in eventInfoList)
            {
                EventTypeStubModel eventTypeModel = new EventTypeStubModel();
                eventTypeModel.MetaInfo = new MetaInfoStubModel();
                eventTypeModel.value = (uint)eventInfo.m_nLogType;
                eventTypeModel.type = (eventInfo.m_bExternal == true) ? 1 : 0;
                eventTypeModel.name = eventInfo.m_strName;
                eventTypeModel.extkey = eventInfo.m_strExtKey;
                eventTypeModel.filter = (int)eventInfo.m_nUseType;
                eventTypeModel.description = eventInfo.m_strDescription;
                eventTypeModel.MetaInfo.color = string.Format("{0}", System.Drawing.ColorTranslator.ToHtml(eventInfo.m_Color));
                eventTypeModel.MetaInfo.display = (eventInfo.m_bDisplay == true) ? 1 : 0;
                eventTypeModel.MetaInfo.used_event_action = (eventInfo.m_bEventAction == true) ? 1 : 0;
                eventTypeModel.MetaInfo.unit_type = (int)eventInfo.m_nUnitType;
                eventTypeModel.MetaInfo.priority = eventInfo.m_nPriority;
                eventTypeModel.MetaInfo.discardTimeSec = eventInfo.DiscardTimeBySecond;
                eventTypeListModel.EventType.Add(eventTypeModel);
            }
            return eventTypeListModel;
        }

        /// <summary>
        /// Builds an EventInfo from one stub. Null strings become "", and the enum casts take the
        /// integers without range checks.
        /// </summary>
        public static EventInfo ConvertEventInfo(EventTypeStubModel eventTypeModel)
        {
            EventInfo eventInfo = new EventInfo();
            eventInfo.m_nLogType = (LOG_TYPE)(uint)(eventTypeModel.value);
            eventInfo.m_nUseType = (EVENT_USE_TYPE)(eventTypeModel.filter);
            eventInfo.m_strName = (null != eventTypeModel.name) ? eventTypeModel.name : "";
            eventInfo.m_strDescription = (null != eventTypeModel.description) ? eventTypeModel.description : "";
            eventInfo.m_bExternal = (0 == eventTypeModel.type) ? false : true;
            eventInfo.m_strExtKey = (null != eventTypeModel.extkey) ? eventTypeModel.extkey : "";
            // Without MetaInfo, the unit type, color, flags, priority and discard time keep the
            // values a new EventInfo starts with.
            if (null != eventTypeModel.MetaInfo)
            {
                eventInfo.m_nUnitType = (UNIT_TYPE)(int)eventTypeModel.MetaInfo.unit_type;
                // A null color leaves m_Color at its constructed value.
                if (null != eventTypeModel.MetaInfo.color)
                {
                    eventInfo.m_Color = System.Drawing.ColorTranslator.FromHtml(eventTypeModel.MetaInfo.color);
                }
                eventInfo.m_bEventAction = (0 == eventTypeModel.MetaInfo.used_event_action) ? false : true;
                eventInfo.m_bDisplay = (0 == eventTypeModel.MetaInfo.display) ? false : true;
                eventInfo.m_nPriority = (int)eventTypeModel.MetaInfo.priority;
                eventInfo.DiscardTimeBySecond = (int)eventTypeModel.MetaInfo.discardTimeSec;
            }
            return eventInfo;
        }

        /// <summary>
        /// A null EventType list yields an empty result; otherwise entries are converted in order
        /// through ConvertEventInfo.
        /// </summary>
        public static List<EventInfo> ConvertEventInfoList(EventTypeListStubModel eventTypeListModel)
        {
            List<EventInfo> list = new List<EventInfo>();
            if (null != eventTypeListModel.EventType)
            {
                foreach (EventTypeStubModel eventTypeModel in eventTypeListModel.EventType)
                {
                    EventInfo eventType = ConvertEventInfo(eventTypeModel);
                    list.Add(eventType);
                }
            }
            return list;
        }

        #endregion

    }
}
