/*
 * Links SmClientMan to the System Manager's message broker and acts on what arrives there.
 * StartMessageQueue runs after a login: it subscribes OnManagementMessage and OnActionMessage,
 * arranges for the queue to stop when m_StopEvent is signalled, and then loads schedules and user
 * group channel lists. A DB update message makes the named gateway, recorders, channels, schedules
 * or users be read again and compared with the unit table. The differences reach the hub as
 * UPDATE_OBJECT add, update or delete requests. Action messages become PTZ, alarm out, record or
 * talk requests, and SendEventMessage turns selected hub events into JSON event messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using mediaserver.service;
using mediaserver.weldelor.activemq;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.units;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using Services.DataService;
using Services.DataService.WebService;

namespace DllSmClientMan
{
    /// <summary>
    /// SmClientMan's message queue at the System Manager's broker (021 weldelor/activemq
    /// MessageQueue), started after each login: the management messages addressed to this gateway
    /// (DB updates, MqDBUpdateMessage) make it read the named units again and hand them to the hub
    /// as UPDATE_OBJECT / SUB_REQ_DEVICE_*; action messages (ActionRequest) become the hub's
    /// requests their type names; schedules are handed to the recorder (006 RecorderService); the
    /// hub's events for the System Manager go out as event messages (JsonMaker.MakeEventMessage).
    /// </summary>
    public partial class SmClientMan
    {
        /// <summary>
        /// Kept across logins: StartMessageQueue reuses this one object and starts it again each
        /// time.
        /// </summary>
        private MessageQueue m_MessageQueue;
        /// <summary>
        /// Wait registration that stops the queue when m_StopEvent is signalled. It is replaced at
        /// every start, so only one is pending.
        /// </summary>
        private RegisteredWaitHandle m_MessageQueueStop;
        /// <summary>
        /// The last event sent. It is compared by reference, so one object handed over twice goes
        /// out only once.
        /// </summary>
        private EventObj m_LastSentEvent;

        /// <summary>Events the hub sends to the System Manager (SystemMan.DeviceObjects device connect/disconnect,
        /// SystemMan.Camera port/SNMP info, daily counts, audio detect, defocus, audio analytics,
        /// SystemMan.Failover changed objects).</summary>
        private static readonly HashSet<EVENT_TYPE> s_SmEvents = new HashSet<EVENT_TYPE>
        {
            EVENT_TYPE.EVT_DEV_CONNECT, EVENT_TYPE.EVT_DEV_DISCONNECT, EVENT_TYPE.EVT_PORT_INFO,
            EVENT_TYPE.EVT_NVR_SNMP_INFO, EVENT_TYPE.EVT_DVR_SNMP_INFO, EVENT_TYPE.EVT_HSM_INFO,
            EVENT_TYPE.EVT_RTSP_AUDIO_DETECT, EVENT_TYPE.EVT_RTSP_DEFOCUSED,
            EVENT_TYPE.EVT_RTSP_AUDIO_ANALYTICS_OCCUR, EVENT_TYPE.SYS_CHANGED_OBJECT,
        };

        /// <summary>
        /// After a login: connects to the broker (SMAddress, MQPort), subscribes to the management
        /// messages of this gateway (CMS_UID = its uuid, CMS_GROUP_UID of its domain) and to the
        /// action messages, and reads what those messages later update (schedules, user groups'
        /// channel lists). The queue stops with the login loop.
        /// </summary>
        private void StartMessageQueue()
        {
            // Creates the queue only on the first call; later logins restart the same object.
            MessageQueue queue = m_MessageQueue ?? (m_MessageQueue = new MessageQueue());
            string ip = SystemConfig.GetValue("SMAddress", "127.0.0.1");
            int port = SystemConfig.GetValue("MQPort", 61616);
            if (queue.start(ip, port))
            {
                queue.addMgmtTopicConsumer(GlobalValue.MediaGatewayUuid.ToString(), GlobalValue.ManagementServerUuid.ToString(), OnManagementMessage);
                queue.addActionTopicConsumer(OnActionMessage);
                // The previous registration is dropped first. Because executeOnlyOnce is true, the
                // new one fires a single time, and with an infinite timeout it fires only on the
                // stop event.
                m_MessageQueueStop?.Unregister(null);
                m_MessageQueueStop = ThreadPool.RegisterWaitForSingleObject(m_StopEvent, (state, timedOut) => queue.stop(), null, Timeout.Infinite, true);
                log.infof("SmClientMan: message queue at {0}:{1}", ip, port);
            }
            else
            {
                log.errorf("SmClientMan: no message queue at {0}:{1}", ip, port);
            }
            // Schedules and channel lists are loaded whether or not the queue started.
            LoadSchedules();
            LoadChannelAssign();
        }

        // ---- events to the System Manager -------------------------------------------------------

        private int SendEventMessage(EventObj EvtObj)
        {
            // The hub hands a device connect/disconnect to DBMan and SXPMan, both this manager: it goes out once.
            if (!s_SmEvents.Contains(EvtObj.m_nCommand) || ReferenceEquals(EvtObj, m_LastSentEvent)) return 0;
            m_LastSentEvent = EvtObj;

            // Each Unit carried in the event becomes one message. With no units, the unit of
            // m_Uuid is looked up, and if that lookup gives null, the event's own uuids and zero
            // type and status are used.
            List<Unit> units = EvtObj.m_lstData.OfType<Unit>().ToList();
            if (units.Count == 0) units.Add(Units.inst().GetChannel(EvtObj.m_Uuid));
            // An unset time (DateTime.MinValue) means now. Any other time is converted to UTC
            // before it becomes Unix milliseconds.
            DateTime time = EvtObj.m_tEvent == DateTime.MinValue ? DateTime.UtcNow : EvtObj.m_tEvent.ToUniversalTime();
            foreach (Unit unit in units)
            {
                string json = m_JsonMaker.MakeEventMessage(unit != null ? (uint)unit.ChannelType : 0, (uint)EvtObj.m_nCommand,
                    unit != null ? unit.Uuid : EvtObj.m_Uuid, unit != null ? unit.ParentUuid : EvtObj.m_ParentUuid,
                    "Device", "", EvtObj.m_nCommand.ToString(), new DateTimeOffset(time).ToUnixTimeMilliseconds(),
                    unit != null ? (uint)unit.Status : 0, (uint)EvtObj.m_nSubCommand, Guid.Empty, EvtObj.m_lstTempParam, EvtObj.m_nEventContext);
                // A missing or failing queue only logs a warning, and the message is not sent
                // again.
                if (m_MessageQueue == null || !m_MessageQueue.sendEventMessage(json))
                    log.warnf("SmClientMan: event {0} ({1}) not sent, no message queue", EvtObj.m_nCommand, unit != null ? unit.Uuid : EvtObj.m_Uuid);
            }

            // Device connection changes also go to the consoles: the hub hands this event to the Cs sessions.
            if (EvtObj.m_nCommand == EVENT_TYPE.EVT_DEV_CONNECT || EvtObj.m_nCommand == EVENT_TYPE.EVT_DEV_DISCONNECT)
            {
                // The command is changed on the object returned by Copy, not on EvtObj itself.
                EventObj toConsoles = EvtObj.Copy();
                toConsoles.m_nCommand = EVENT_TYPE.CONNECTION_CAMERA;
                OnEventEx(toConsoles);
            }
            return 0;
        }

        // ---- management (DB update) messages ----------------------------------------------------

        private void OnManagementMessage(Dictionary<string, string> properties, string json)
        {
            MqDBUpdateMessage msg = JsonConvert.DeserializeObject<MqDBUpdateMessage>(json, m_JsonParser.m_JsonSerializerSettings);
            if (msg == null || msg.object_type == 0) return;     // not a DB update

            List<Guid> uuids = new List<Guid>();
            // lstUuid is used when it has entries; otherwise the single uuid is used. Strings that
            // are not GUIDs are skipped, so uuids can end up empty.
            foreach (string s in (msg.lstUuid != null && msg.lstUuid.Count > 0) ? msg.lstUuid : new List<string> { msg.uuid })
            {
                Guid g;
                if (Guid.TryParse(s, out g)) uuids.Add(g);
            }
            Guid parent;
            // A missing or unparsable parentUuid leaves parent as Guid.Empty.
            Guid.TryParse(msg.parentUuid, out parent);
            log.infof("SmClientMan: DB update type({0}) operation({1}) uuid({2}) parent({3})", msg.object_type, msg.operation, string.Join(",", uuids), parent);

            switch ((UNIT_TYPE)msg.object_type)
            {
                case UNIT_TYPE.MEDIA_GATEWAY:
                    // Acts only when the update names this gateway.
                    if (uuids.Contains(GlobalValue.MediaGatewayUuid)) UpdateGateway();
                    break;
                case UNIT_TYPE.RECORDER:
                    UpdateComponents(uuids);
                    break;
                case UNIT_TYPE.CAMERA:
                case UNIT_TYPE.RELAY:
                case UNIT_TYPE.SENSOR:
                    // When the message has no parent, the parent of the unit named by the first
                    // uuid is used. If that unit is unknown, Guid.Empty is passed as the recorder.
                    UpdateChannels(parent != Guid.Empty ? parent : (Units.inst().GetChannel(uuids.FirstOrDefault())?.ParentUuid ?? Guid.Empty), uuids);
                    break;
                case UNIT_TYPE.SCHEDULE:
                    // All schedules are reloaded and handed to the recorder. On a delete, each
                    // named schedule is also removed there, with an empty parent.
                    LoadSchedules();
                    if (msg.operation == (ulong)CMS_DB_UPDATE_OPERATION_TYPE.DB_DELETE)
                        foreach (Guid uuid in uuids) Lombok.recorder_service.Delete_Schedule(new ScheduleInfo(uuid, Guid.Empty));
                    break;
                case UNIT_TYPE.RECORD_SCHEDULE:
                    UpdateRecordSchedules(uuids);
                    break;
                case UNIT_TYPE.USER_GROUP:
                case UNIT_TYPE.USER:
                    // Users and every group's channel list are reloaded in full, whichever uuid
                    // changed.
                    LoadUsers();
                    LoadChannelAssign();
                    break;
            }
        }

        /// <summary>Hands changed units to the hub (SystemMan.UpdateObject Req_UpdateObject).</summary>
        private void UpdateObject(SUB_REQ_TYPE nSubCommand, List<BaseObject> objects)
        {
            // Sends nothing for an empty list, so callers can pass all three lists every time.
            if (objects.Count == 0) return;
            RequestObj req = new RequestObj(REQ_TYPE.UPDATE_OBJECT, nSubCommand);
            req.m_nSeqID = GetNextSeqID();
            req.m_lstData.AddRange(objects);
            log.infof("SmClientMan: UPDATE_OBJECT/{0} {1}", nSubCommand, string.Join(",", objects.Select(o => o.Uuid)));
            RequestEx(ref req, MAN_TYPE.MAN_TYPE_DATA_SERVICE);
        }

        private List<BaseObject> ReadCameras(Guid componentUuid, string json)
        {
            List<BaseObject> cameras = new List<BaseObject>();
            // A null reply reads as an empty array, and a null result as an empty list. Channels
            // for which ConvertCamera returns null are left out.
            foreach (SmChannel ch in JsonConvert.DeserializeObject<List<SmChannel>>(json ?? "[]") ?? new List<SmChannel>())
            {
                CameraEx camera = m_JsonParser.ConvertCamera(ch, componentUuid);
                if (camera != null) cameras.Add(camera);
            }
            return cameras;
        }

        /// <summary>
        /// Channels of a recorder named by a DB update: its channel list is read again; a named
        /// channel still listed is added or updated, one no longer listed is deleted.
        /// </summary>
        private void UpdateChannels(Guid componentUuid, List<Guid> uuids)
        {
            // A failed read (null) leaves everything unchanged.
            string json = Get($"/v3/components/{componentUuid}/channels");
            if (json == null) return;
            List<Guid> listed = new List<Guid>();
            // listed holds every uuid in the recorder's channel list, while cameras holds only the
            // channels ConvertCamera accepts.
            m_JsonParser.ConvertChannelList(json, ref listed);
            List<BaseObject> cameras = ReadCameras(componentUuid, json);

            List<BaseObject> added = new List<BaseObject>(), updated = new List<BaseObject>(), deleted = new List<BaseObject>();
            foreach (Guid uuid in uuids)
            {
                Unit known = Units.inst().GetChannel(uuid);
                BaseObject camera = cameras.Find(c => c.Uuid == uuid);
                // A named uuid that is not listed is deleted only if the unit table knows it. A
                // listed uuid with no converted camera is skipped; the others are added when
                // unknown and updated when known. Example: A (listed, known) and B (not listed,
                // known) give one update and one delete.
                if (!listed.Contains(uuid)) { if (known != null) deleted.Add(known); }
                else if (camera != null) (known == null ? added : updated).Add(camera);
            }
            // The requests go out as add, then update, then delete, each as its own request.
            UpdateObject(SUB_REQ_TYPE.SUB_REQ_DEVICE_ADD, added);
            UpdateObject(SUB_REQ_TYPE.SUB_REQ_DEVICE_UPDATE, updated);
            UpdateObject(SUB_REQ_TYPE.SUB_REQ_DEVICE_DELETE, deleted);
        }

        /// <summary>
        /// Recorders named by a DB update: the gateway's component list is read again; a named
        /// recorder still listed is added (with its cameras) or updated, one no longer listed is
        /// deleted with its channels.
        /// </summary>
        private void UpdateComponents(List<Guid> uuids)
        {
            string json = Get($"/v3/servers/{GlobalValue.MediaGatewayUuid}/components");
            if (json == null) return;
            List<Guid> listed = m_JsonParser.ConvertComponentList(json, CHANNEL_TYPE.UNKNOWN) ?? new List<Guid>();
            // If the gateway is not in the unit table, a new MediaGateway with this gateway's and
            // the domain's uuids is made as the parent for ConvertComponents.
            Unit gateway = Units.inst().GetChannel(GlobalValue.MediaGatewayUuid) ?? new MediaGateway(GlobalValue.MediaGatewayUuid, GlobalValue.ManagementServerUuid);
            List<BaseComponent> components = m_JsonParser.ConvertComponents(json, gateway) ?? new List<BaseComponent>();

            List<BaseObject> added = new List<BaseObject>(), updated = new List<BaseObject>(), deleted = new List<BaseObject>();
            foreach (Guid uuid in uuids)
            {
                Unit known = Units.inst().GetChannel(uuid);
                BaseComponent component = components.Find(c => c.Uuid == uuid);
                if (!listed.Contains(uuid)) { if (known != null) deleted.Add(known); }
                else if (known != null) updated.Add(component);
                else
                {
                    added.Add(component);
                    // A new recorder's cameras go into the same add request, read from its own
                    // channel list. A null reply there adds no cameras.
                    added.AddRange(ReadCameras(uuid, Get($"/v3/components/{uuid}/channels")));
                }
            }
            UpdateObject(SUB_REQ_TYPE.SUB_REQ_DEVICE_ADD, added);
            UpdateObject(SUB_REQ_TYPE.SUB_REQ_DEVICE_UPDATE, updated);
            UpdateObject(SUB_REQ_TYPE.SUB_REQ_DEVICE_DELETE, deleted);
        }

        /// <summary>This gateway's own component changed: read again and handed to the hub.</summary>
        private void UpdateGateway()
        {
            string json = Get($"/v3/servers/{GlobalValue.MediaGatewayUuid}");
            if (json == null) return;
            // The domain unit is passed to ConvertComponent as the parent, or a new Domain with
            // the management server uuid if the table has none.
            Unit domain = Units.inst().GetChannel(GlobalValue.ManagementServerUuid) ?? new Domain(GlobalValue.ManagementServerUuid, Guid.Empty);
            UpdateObject(SUB_REQ_TYPE.SUB_REQ_MEDIA_GATEWAY_UPDATE, new List<BaseObject> { m_JsonParser.ConvertComponent(json, domain) });
        }

        // ---- schedules and channel lists ---------------------------------------------------------

        /// <summary>The domain's schedules and recording schedules, handed to the recorder.</summary>
        private void LoadSchedules()
        {
            // Every call hands all schedules to the recorder again with Set_Schedule. A null
            // conversion hands none.
            foreach (ScheduleInfo schedule in m_JsonParser.ConvertSchedule(Get("/V1/Domain/Schedule")) ?? new List<ScheduleInfo>())
            {
                Lombok.recorder_service.Set_Schedule(schedule);
                log.infof("SmClientMan: schedule {0} ({1}) handed to the recorder", schedule.Uuid, schedule.Name);
            }
            RecordScheduleListStubModel list = null;
            // Recording schedules are skipped when the request does not return HTTP_OK or when
            // RecordingSchedule is null.
            if (m_WebService.GET_RECORDING_SCHEDULE_LIST(ref list) != HTTP_STATUS_CODE.HTTP_OK || list?.RecordingSchedule == null) return;
            foreach (RecordSchedule recordSchedule in ObjectConverter.ConvertRecordScheduleList(list))
            {
                Lombok.recorder_service.Set_RecordSchedule(recordSchedule);
                log.infof("SmClientMan: record schedule {0} of {1} handed to the recorder", recordSchedule.Uuid, recordSchedule.ParentUuid);
            }
        }

        private void UpdateRecordSchedules(List<Guid> uuids)
        {
            // Each named schedule is read on its own, and a failed read skips only that uuid. This
            // uses Update_RecordSchedule, while LoadSchedules uses Set_RecordSchedule.
            foreach (Guid uuid in uuids)
            {
                RecordScheduleListStubModel list = null;
                if (m_WebService.GET_RECORDING_SCHEDULE(uuid, ref list) != HTTP_STATUS_CODE.HTTP_OK || list?.RecordingSchedule == null) continue;
                foreach (RecordSchedule recordSchedule in ObjectConverter.ConvertRecordScheduleList(list))
                {
                    Lombok.recorder_service.Update_RecordSchedule(recordSchedule);
                    log.infof("SmClientMan: record schedule {0} of {1} updated in the recorder", recordSchedule.Uuid, recordSchedule.ParentUuid);
                }
            }
        }

        /// <summary>Each user group's channels (its permission list), kept in ChannelAssignInfo.</summary>
        private void LoadChannelAssign()
        {
            UserGroupListStubModel groups = null;
            // A failed group list read leaves the stored assignments as they were.
            if (m_WebService.GET_USERGROUP_LIST(ref groups) != HTTP_STATUS_CODE.HTTP_OK || groups?.USERGROUP == null) return;
            foreach (UserGroupStubModel group in groups.USERGROUP)
            {
                Guid groupUuid;
                // Groups whose UID does not parse are skipped. A group whose permission list
                // converts to null keeps whatever ChannelAssignInfo already holds for it.
                if (!Guid.TryParse(group.UID, out groupUuid)) continue;
                List<Tuple<Guid, Guid, Guid>> channels = m_JsonParser.ConvertUserGroupChannelUuidList(Get($"/V1/Domain/UserGroup/{groupUuid}/Permission"));
                if (channels != null) ChannelAssignInfo.setChannelAssignInfo(groupUuid, channels);
            }
        }

        // ---- action messages -------------------------------------------------------------------

        /// <summary>An action of the System Manager's event rules: the request of the hub its type names.</summary>
        private void OnActionMessage(Dictionary<string, string> properties, string json)
        {
            ActionRequest action = JsonConvert.DeserializeObject<ActionRequest>(json, m_JsonParser.m_JsonSerializerSettings);
            // param must deserialize to a JToken. A null message or a null param drops the action
            // without a log entry.
            JToken param = action?.param as JToken;
            if (param == null) return;

            RequestObj req;
            // action.type is matched against the names of the action classes through nameof.
            switch (action.type)
            {
                case nameof(ActionPtzCtrl):
                    {
                        ActionPtzCtrl a = param.ToObject<ActionPtzCtrl>();
                        // Moves the camera to the preset given by index. Guid.Parse throws if uid
                        // is not a GUID.
                        PtzCtrl ptz = new PtzCtrl { Uuid = Guid.Parse(a.uid), m_nCommand = PTZ_COMMAND.PTZ_CMD_ASSIGN_PRESET, m_nAction = PTZ_ACTION.PTZ_ACT_ASSIGN_PRESET_MOVE };
                        ptz.m_lstItem.Add(new PtzCtrl.ListItem { m_nIndex = (uint)a.index });
                        req = new RequestObj(REQ_TYPE.PTZ_CONTROL);
                        req.m_lstData.Add(ptz);
                        break;
                    }
                case nameof(ActionAlarmOutCtrl):
                case nameof(ActionAlarmOutAutoOff):
                    {
                        // Auto-off: on, and off again after the interval (SystemMan's reserved alarm out control).
                        ActionAlarmOutCtrl on = param.ToObject<ActionAlarmOutCtrl>();
                        // Both shapes are read from the same param, and only the one the type
                        // names is used. Example: ActionAlarmOutAutoOff with interval 10 gives
                        // status 1 and duration 10, while ActionAlarmOutCtrl with status 0 gives
                        // status 0 and duration -1.
                        ActionAlarmOutAutoOff autoOff = param.ToObject<ActionAlarmOutAutoOff>();
                        bool bAutoOff = action.type == nameof(ActionAlarmOutAutoOff);
                        req = new RequestObj(REQ_TYPE.ALARM_OUT_CONTROL);
                        req.m_lstData.Add(new AlarmOutCtrl { Uuid = Guid.Parse(on.uid), m_nStatus = bAutoOff ? 1 : on.status, m_nDuration = bAutoOff ? autoOff.interval : -1 });
                        break;
                    }
                case nameof(ActionMediaCtrl):
                case nameof(ActionEventMediaCtrl):
                    {
                        ActionMediaCtrl media = param.ToObject<ActionMediaCtrl>();
                        ActionEventMediaCtrl eventMedia = param.ToObject<ActionEventMediaCtrl>();
                        bool bEvent = action.type == nameof(ActionEventMediaCtrl);
                        // Both media actions become DEVICE_RECORD_START. The event variant takes
                        // eventId and recTime; the other takes eventType and period.
                        req = new RequestObj(REQ_TYPE.DEVICE_RECORD_START);
                        req.m_lstData.Add(new MediaCtrl
                        {
                            Uuid = Guid.Parse(media.uid),
                            m_nUserDefinedEventType = (uint)(bEvent ? eventMedia.eventId : media.eventType),
                            m_nUserDefinedRecPeriod = (uint)(bEvent ? eventMedia.recTime : media.period),
                        });
                        break;
                    }
                case nameof(ActionTalkInfo):
                    {
                        ActionTalkInfo a = param.ToObject<ActionTalkInfo>();
                        Guid camera = Guid.Parse(a.uid);
                        // index goes into m_nParam. The entry's parent is the camera's parent from
                        // the unit table, or Guid.Empty if the camera is unknown.
                        MediaTalkCtrl talk = new MediaTalkCtrl { Uuid = camera, m_nControl = MEDIA_CONTROL.TALK_START, m_nParam = (uint)a.index };
                        talk.m_lstEntry.Add(new MediaTalkCtrl.TalkEntry(camera, 0, 0, Units.inst().GetChannel(camera)?.ParentUuid ?? Guid.Empty));
                        req = new RequestObj(REQ_TYPE.TALK_ACTION);
                        req.m_lstData.Add(talk);
                        break;
                    }
                default:
                    log.warnf("SmClientMan: action {0} ({1}) has no request", action.type, action.id);
                    return;
            }
            // Every request gets a new sequence id before it is raised to the hub.
            req.m_nSeqID = GetNextSeqID();
            log.infof("SmClientMan: action {0} ({1}) -> {2}", action.type, action.id, req.m_nCommand);
            RequestEx(ref req, MAN_TYPE.MAN_TYPE_DATA_SERVICE);
        }
    }
}
