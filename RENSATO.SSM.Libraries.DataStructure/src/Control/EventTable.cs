/*
 * Builds and maintains an in-memory table of event definitions, one EventInfo per LOG_TYPE, held
 * in a SortedList that is always locked on itself while it is read or changed. Init clears the
 * table and fills it with the built-in defaults through the nine-argument Add, which asks
 * GetDefaultEventName and GetDefaultEventDescription for text from the Language singleton at that
 * moment. After the UI language changes, RefreshLanguage walks a fixed list of types and rewrites
 * each stored name, and each description still flagged as default, so the texts follow the new
 * language. Add refuses a type that is already present, and Update, Delete and the single-type
 * RefreshLanguage return false for a type that is absent, so callers can tell the outcome from the
 * bool without catching exceptions.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    /// <summary>
    /// 이벤트 테이블 정보 클래스.
    /// </summary>
    public class EventTable : BaseObj
    {
        ///<summary>
        /// 이벤트표.
        /// </summary>
        private SortedList<LOG_TYPE, EventInfo> m_lstEventInfo = new SortedList<LOG_TYPE, EventInfo>();

        /// <summary>
        /// 기본 생성자.
        /// </summary>
        public EventTable()
        {
        }


        /// <summary>
        /// Event Table을 초기화 한다.
        /// </summary>
        public void Init()
        {
            // Clear runs first because every Add overload refuses a LOG_TYPE that is already
            // stored; without it, calling Init a second time would make every Add below return
            // false and keep the old entries, including any values changed through Update, instead
            // of restoring the defaults. The Add return values are ignored here, so if a type were
            // ever listed twice in this method the second call would quietly lose and the first
            // settings would stay.
            Clear();
            // Arguments in order are log type, unit type, use type, priority, color, bEventAction,
            // bExternal, bDisplay and discard time in seconds. Every call in this method passes
            // EVENT_USE_TYPE.USE and false for bExternal, so the entries differ only in unit,
            // priority, color, the event-action and display flags and discard time. This USER
            // entry and the SYSTEM and DEVICE entries below it pass bDisplay true, while the
            // individual user actions that follow pass false.
            Add(LOG_TYPE.USER, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, true, 0);
            // Name and description are not passed here: this Add overload looks both up by type,
            // so the log-in entry gets whatever text IDS_CMS_LOG_LOGIN has in the current
            // language, and marks the description as default so RefreshLanguage may replace it
            // later.
            Add(LOG_TYPE.LOG_IN, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.LOG_OUT, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.USER_CHANGE_DISK_SETTING, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.USER_CHANGE_CAMERA_RECORD_SETTING, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.LOGIN_FAIL, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.USER_LOCK, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.USER_NO_PERMISSION, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            // The three USERTYPE entries share the plain user text as their name, because
            // GetDefaultEventName maps all of them to IDS_CMS_USER; only their descriptions, which
            // are fixed English strings, tell them apart.
            Add(LOG_TYPE.USERTYPE_CREATE_OBJECT, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.USERTYPE_UPDATE_OBJECT, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.USERTYPE_DELETE_OBJECT, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.UI_LOCK, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.USER_LIVE_MONITORING_BY_LAYOUT, UNIT_TYPE.USER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);

            // SYSTEM starts the group filed under UNIT_TYPE.MGMT_SERVER. CONFIG_ENTER and
            // CONFIG_EXIT have text in both lookup methods and are listed by RefreshLanguage, but
            // they are not added here, so after Init there is no entry for them.
            Add(LOG_TYPE.SYSTEM, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, true, 0);
            Add(LOG_TYPE.SYSTEM_START, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.SYSTEM_STOP, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.CONFIG_INITIALIZE, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.CONFIG_IMPORT, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.CONFIG_EXPORT, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            // COMPOSITE_EVENT gets a fixed English name and description from the lookup methods,
            // so switching language leaves its text unchanged.
            Add(LOG_TYPE.COMPOSITE_EVENT, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.SYSTEM_MESSAGE_EVENT, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);

            // Server, device and camera registration events are filed under MGMT_SERVER, not
            // DEVICE or CAMERA, so GetList(UNIT_TYPE.CAMERA) does not return CAMERA_REGISTER,
            // CAMERA_MODIFICATION or CAMERA_UNREGISTER; a screen that groups events by unit shows
            // them with the management server entries.
            Add(LOG_TYPE.SERVER_REGISTER, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.SERVER_MODIFICATION, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.SERVER_UNREGISTER, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.DEVICE_REGISTER, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.DEVICE_MODIFICATION, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.DEVICE_UNREGISTER, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.CAMERA_REGISTER, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.CAMERA_MODIFICATION, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.CAMERA_UNREGISTER, UNIT_TYPE.MGMT_SERVER, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);

            // DEVICE starts the largest group. Its description lookup returns an empty string, so
            // the stored description for this entry is empty while its name is the localized
            // device text.
            Add(LOG_TYPE.DEVICE, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, true, 0);
            // CONNECT and DISCONNECT both use priority 4, but only DISCONNECT passes bEventAction
            // true, so only the disconnect entry carries the flag the Add docs describe as
            // allowing an Event Action.
            Add(LOG_TYPE.CONNECT, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 4, Color.White, false, false, true, 0);
			Add(LOG_TYPE.DISCONNECT, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 4, Color.White, true, false, true, 0);
            // DISK_FULL is priority 1 but has the event-action flag set and display off; the
            // priority value and the flags are set independently in this table, so a low priority
            // does not imply the other flags.
            Add(LOG_TYPE.DISK_FULL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, true, false, false, 0);
			// DISK_FAIL, HDD_ERROR and HDD_COUNT_CHANGED all use priority 4 with event action and
			// display on, one of the few device entries given both flags.
			Add(LOG_TYPE.DISK_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 4, Color.White, true, false, true, 0);
            Add(LOG_TYPE.HDD_ERROR, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 4, Color.White, true, false, true, 0);
            Add(LOG_TYPE.HDD_COUNT_CHANGED, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 4, Color.White, true, false, true, 0);
            // The two MS_HDD entries use priority 4 yet leave event action and display off, so
            // priority 4 alone does not mean an entry is shown.
            Add(LOG_TYPE.MS_HDD_ALLOC, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 4, Color.White, false, false, false, 0);
            Add(LOG_TYPE.MS_HDD_DEALLOC, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 4, Color.White, false, false, false, 0);
            // FromArgb takes alpha first, so 220 out of 255 gives a partly transparent fill;
            // recording start uses a red of 255, 90, 90 and recording stop a darker 180, 70, 70,
            // so the pair stays distinguishable when drawn.
            Add(LOG_TYPE.RECORD_START, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 255, 90, 90), false, false, false, 0);
            Add(LOG_TYPE.RECORD_STOP, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 180, 70, 70), false, false, false, 0);
            Add(LOG_TYPE.BACKUP_START, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.BACKUP_STOP, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.MEDIA_COVERT, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
			Add(LOG_TYPE.CAMERA_OFF, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.NO_HDD, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.BEING_UPDATED, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.RECORDING_FILTERING_START, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.RECORDING_FILTERING_END, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            // FAN_STATUS_FAIL carries the event-action flag while its FAN_STATUS_RECOVER partner
            // does not. Its description lookup returns an empty string, so this entry is stored
            // with an empty description.
            Add(LOG_TYPE.FAN_STATUS_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, true, false, false, 0);
            Add(LOG_TYPE.FAN_STATUS_RECOVER, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.BATTERY_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.NETWORK_TRAFFIC_OVERFLOW, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.NETWORK_TRAFFIC_RECOVER, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.OVERWRITE_DECODING, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            // SYSTEM_SHUTDOWN, DEVICE_CONNECT_FAIL and POWER_FAIL are priority 4 with display on.
            // POWER_RECOVERY has texts and is listed by RefreshLanguage, but no entry for it is
            // added here.
            Add(LOG_TYPE.SYSTEM_SHUTDOWN, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 4, Color.White, false, false, true, 0);
            Add(LOG_TYPE.REBOOT_MANUALLY, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.REBOOT_UPGRADE, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.DEVICE_CONNECT_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 4, Color.White, false, false, true, 0);
            Add(LOG_TYPE.POWER_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 4, Color.White, false, false, true, 0);
            // Here the flags run the other way from the fan pair: NETWORK_FAIL has no event-action
            // flag while NETWORK_RECOVERY on the next line has it.
            Add(LOG_TYPE.NETWORK_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.NETWORK_RECOVERY, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, true, false, false, 0);
            Add(LOG_TYPE.SERVER_SERVICE_START, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.SERVER_SERVICE_STOP, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.SYSTEM_TIME_CHANGED, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.SYSTEM_RESTART, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.SYSTEM_RESET, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.PROFILE_CHANGED, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.DISK_ADD, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.DISK_ERASE, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            // RECORD_FAIL gets a localized name, but its description comes from
            // LOG_TYPE.RECORD_FAIL.ToString(), which is the member name itself, so the description
            // stays the same in every language.
            Add(LOG_TYPE.RECORD_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.DISK_THROUGHPUT_EXCEEDED, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            // The ARB_FAILED family differs only by type; ARB_FAILED_DEVICE_DISCONNECT is the one
            // whose texts are built by combining the failure text with the disconnected text in
            // parentheses.
            Add(LOG_TYPE.ARB_FAILED, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.ARB_FAILED_NO_RESPONSE, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.ARB_FAILED_NO_BACKUP_DATA, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.ARB_FAILED_DISK_FULL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.ARB_FAILED_NO_SERVICE, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.ARB_FAILED_DEVICE_DISCONNECT, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            // RAID_MODE_ENABLE, RAID_MODE_DISABLE and RAID_SETUP_CHANGE have texts in both lookup
            // methods but are not added in this list, so the RAID entries stored after Init start
            // at the build-cancel event.
            Add(LOG_TYPE.RAID_BUILD_CANCEL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.RAID_BUILD_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.RAID_REBUILD_START, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            // RAID_REBUILD_END and RAID_DEGRADED are the RAID entries given the event-action flag;
            // the other RAID entries leave it off.
            Add(LOG_TYPE.RAID_REBUILD_END, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, true, false, false, 0);
            Add(LOG_TYPE.RAID_REBUILD_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.RAID_DEGRADED, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, true, false, false, 0);
            Add(LOG_TYPE.RAID_ERROR, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.ISCSI_CONNECTED, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.ISCSI_DISCONNECTED, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.RAID_DEVICE_ADD_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.RAID_DEVICE_ADD, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.RAID_REC_RESTRICTION, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.HDD_FORMAT, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);

            // The dual-power pair is filed under DEVICE; their descriptions come from separate
            // _DESCRIPTION keys, so name and description can read differently.
            Add(LOG_TYPE.DUAL_POWER_STATUS_FAIL, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.DUAL_POWER_STATUS_RECOVERED, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            
            // These two detections sit among the device entries but pass UNIT_TYPE.CAMERA, so
            // filtering by unit puts them in the camera list; the unit argument, not the position
            // in this method, decides grouping.
            Add(LOG_TYPE.TEMPERATURE_CHANGE_DETECTION_OCCUR, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.White, true, false, true, 0);
            Add(LOG_TYPE.SHOCK_DETECTION_OCCUR, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.White, true, false, true, 0);
            // ARB_START and ARB_STOP share the violet color also used by most camera analytics
            // entries further down.
            Add(LOG_TYPE.ARB_START, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.ARB_STOP, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            // The two bandwidth warnings have display on but no event-action flag. Their names use
            // the _EVENTNAME keys and their descriptions the shorter keys, so name and description
            // text differ.
            Add(LOG_TYPE.WARNING_SEND_BW_OVERLOAD, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, true, 0);
            Add(LOG_TYPE.WARNING_RECV_BW_OVERLOAD, UNIT_TYPE.DEVICE, EVENT_USE_TYPE.USE, 1, Color.White, false, false, true, 0);

            // Unlike the USER, SYSTEM and DEVICE entries, the CAMERA entry passes bDisplay false.
            // Its description lookup returns an empty string.
            Add(LOG_TYPE.CAMERA, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            // Motion, audio and the IV analytics use priority 2 with a discard time of 20 seconds,
            // while VIDEO_LOSS on the line below uses priority 4 and a discard time of 0; the
            // discard value is stored as given, in seconds.
            Add(LOG_TYPE.MOTION_DETECT, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 116, 200, 233), true, false, true, 20);
            Add(LOG_TYPE.AUDIO_DETECTION, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 56, 225, 255), true, false, true, 20);
            Add(LOG_TYPE.VIDEO_LOSS, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 4, Color.FromArgb(220, 255, 166, 252), true, false, true, 0);
            Add(LOG_TYPE.IV_DETECT, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.IV_PASSING, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            // IV_ENTERING through IV_FACE_DETECTING repeat the same settings as IV_DETECT and
            // IV_PASSING; only the texts looked up per type differ.
            Add(LOG_TYPE.IV_ENTERING, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.IV_EXITING, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.IV_DISAPPEARING, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.IV_SCENE_CHANGE, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.IV_TRACKING, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.IV_FACE_DETECTING, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            // The three camera connection entries are priority 4. CAMERA_CONNECT_FAIL has display
            // off, while CAMERA_CONNECT and CAMERA_DISCONNECT have it on, and only the disconnect
            // entry has the event-action flag.
            Add(LOG_TYPE.CAMERA_CONNECT_FAIL, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 4, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.CAMERA_CONNECT, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 4, Color.FromArgb(220, 121, 131, 223), false, false, true, 0);
            Add(LOG_TYPE.CAMERA_DISCONNECT, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 4, Color.FromArgb(220, 121, 131, 223), true, false, true, 0);

            // The two VA zone entries pass a discard time of 2 seconds instead of 20. Their names
            // are fixed English strings and the description method has no case for them, so their
            // stored description is empty.
            Add(LOG_TYPE.VA_ZONE_DWELLTIME, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, false, 2);
            Add(LOG_TYPE.VA_ZONE_OCCUPANCY, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, false, 2);

            // The USER_CAMERA entries record user actions on a camera but are filed under
            // UNIT_TYPE.CAMERA, not USER, so they appear in the camera list.
            Add(LOG_TYPE.USER_CAMERA_CAPTURE, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.USER_CAMERA_PRINT, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.USER_CAMERA_BACKUP_START, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.USER_CAMERA_BACKUP_END, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.USER_CAMERA_LOCALRECORDING_START, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.USER_CAMERA_LOCALRECORDING_END, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.USER_CAMERA_PTZ, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.USER_CAMERA_PLAYBACK_START, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.USER_CAMERA_PLAYBACK_STOP, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.USER_CAMERA_PLAYBACK_CONTROL, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);

            Add(LOG_TYPE.BODY_TEMPERATURE_DETECTION_OCCUR, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), true, false, true, 0);
            Add(LOG_TYPE.USER_CAMERA_LIVE_START, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.USER_CAMERA_LIVE_STOP, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);

            // Occupancy over and under get their own colors, a red 240, 26, 57 and a blue 28, 56,
            // 238, both at alpha 220, and priority 2 without the event-action flag.
            Add(LOG_TYPE.OCCUPANCY_MONITORING_OVER, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 240, 26, 57), false, false, false, 0);
            Add(LOG_TYPE.OCCUPANCY_MONITORING_UNDER, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 28, 56, 238), false, false, false, 0);

            // The SD card and NAS entries below are all priority 1 with the shared violet color
            // and both flags off; their texts come from keys that mostly share the IDS_CMS_SD_
            // prefix, including the NAS ones.
            Add(LOG_TYPE.NO_SDCARD, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.SD_CARD_STORAGE_ERR, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.SD_CARD_RECORDING_ERR, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.SD_CARD_ADD, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.SD_CARD_REMOVE, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.SD_CARD_FORMAT, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.SDCARD_FULL, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.SDCARD_FAIL, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);

            Add(LOG_TYPE.NAS_FORMAT, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.NAS_FAIL, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.NAS_FULL, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.NAS_CONNECT, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);
            Add(LOG_TYPE.NAS_DISCONNECT, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.FromArgb(220, 121, 131, 223), false, false, false, 0);

            // LOW_REC_FPS_OCCUR is the one camera entry in this stretch drawn in white; display is
            // on but the event-action flag is off.
            Add(LOG_TYPE.LOW_REC_FPS_OCCUR, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 1, Color.White, false, false, true, 0);

            // DEFOCUSED uses the analytics settings but a discard time of 0, unlike the 20 seconds
            // of the block that follows.
            Add(LOG_TYPE.DEFOCUSED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 0);

            // This block of analytics events all use priority 2, violet, event action and display
            // on and 20 seconds. Their names and descriptions are fixed English strings in both
            // lookup methods, so RefreshLanguage rewrites them with the same English text in any
            // language.
            Add(LOG_TYPE.MOVING_PERSON_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.PERSON_CROSSING_LINE_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.VEHICLE_MOTION_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.VEHICLE_CROSSING_LINE_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.SUSPICIOUS_OBJECT_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.STOPPED_VEHICLE_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.REMOVAL_OF_PROTECTED_ASSET_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.TAILGATING_PERSON_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.TAILGATING_VEHICLE_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.GROUPED_PEOPLE_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.LOITERING_PERSON_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.DENSELY_CROWDED_AREA_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.CAMERA_SCENE_SATURATED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.CAMERA_SCENE_TOO_DARK, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.CAMERA_SCENE_BLOCKED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.COMMUNICATIONS_WITH_VI_AGENT_DOWN, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.VIDEO_TRANSMISSION_TERMINATED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.RULE_FAILED_TO_DETECT_WITHIN_SPECIFIED_TIME, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.LOW_FRAME_RATE, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.TRAFFIC_CONGESTION_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.END_OF_TRAFFIC_CONGESTION, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.OBJECT_LIGHTING_DETECTED, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            // The four object-detection entries and the mask entry share the analytics settings
            // but, unlike the block above, get localized texts.
            Add(LOG_TYPE.OBJECT_DETECTION_OCCUR_FACE, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.OBJECT_DETECTION_OCCUR_LICENSEPLATE, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.OBJECT_DETECTION_OCCUR_PERSON, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.OBJECT_DETECTION_OCCUR_VEHICLE, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);
            Add(LOG_TYPE.MASK_DETECTION_OCCUR, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 20);

            // IV_INTRUSION, IV_LOITERING and FOG_DETECTION keep the analytics settings but pass a
            // discard time of 0.
            Add(LOG_TYPE.IV_INTRUSION, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 0);
            Add(LOG_TYPE.IV_LOITERING, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 0);
            Add(LOG_TYPE.FOG_DETECTION, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, true, 0);

            // The four audio analytics entries have the event-action flag but display off, so they
            // are stored with bDisplay false even though they are priority 2.
            Add(LOG_TYPE.AUDIO_ANALYTICS_SCREAM, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, false, 0);
            Add(LOG_TYPE.AUDIO_ANALYTICS_GUNSHOT, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, false, 0);
            Add(LOG_TYPE.AUDIO_ANALYTICS_EXPLOSION, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, false, 0);
            Add(LOG_TYPE.AUDIO_ANALYTICS_GLASSBREACK, UNIT_TYPE.CAMERA, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, false, 0);

            // SENSOR and ALARM_IN both use UNIT_TYPE.ALARM_IN and priority 3, the only entries
            // here with that priority. GetList(UNIT_TYPE.ALARM_IN) after Init therefore returns
            // exactly these two entries, in LOG_TYPE order, and both show the same name because
            // both map to IDS_CMS_SENSOR.
            Add(LOG_TYPE.SENSOR, UNIT_TYPE.ALARM_IN, EVENT_USE_TYPE.USE, 3, Color.White, false, false, true, 0);
            // ALARM_IN is drawn in an orange 253, 183, 125 and has the event-action flag with
            // display off, the reverse of the SENSOR entry above.
            Add(LOG_TYPE.ALARM_IN, UNIT_TYPE.ALARM_IN, EVENT_USE_TYPE.USE, 3, Color.FromArgb(220, 253, 183, 125), true, false, false, 0);
            // ALARM_OUT and its on and off events form the UNIT_TYPE.ALARM_OUT group, so
            // GetList(UNIT_TYPE.ALARM_OUT) after Init returns these three entries.
            Add(LOG_TYPE.ALARM_OUT, UNIT_TYPE.ALARM_OUT, EVENT_USE_TYPE.USE, 1, Color.White, false, false, true, 0);

            Add(LOG_TYPE.ALARM_OUT_ON, UNIT_TYPE.ALARM_OUT, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);
            Add(LOG_TYPE.ALARM_OUT_OFF, UNIT_TYPE.ALARM_OUT, EVENT_USE_TYPE.USE, 1, Color.White, false, false, false, 0);

            // The failover group uses priority 4 throughout; the group entry has no event-action
            // flag, while the four outcome entries have it.
            Add(LOG_TYPE.ACTIVE_ACTIVE_FAILOVER, UNIT_TYPE.ACTIVE_ACTIVE_FAILOVER, EVENT_USE_TYPE.USE, 4, Color.White, false, false, true, 0);
            Add(LOG_TYPE.FAILOVER_SUCCEEDED, UNIT_TYPE.ACTIVE_ACTIVE_FAILOVER, EVENT_USE_TYPE.USE, 4, Color.White, true, false, true, 0);
            Add(LOG_TYPE.FAILOVER_FAILED, UNIT_TYPE.ACTIVE_ACTIVE_FAILOVER, EVENT_USE_TYPE.USE, 4, Color.White, true, false, true, 0);
            Add(LOG_TYPE.FAILBACK_SUCCEEDED, UNIT_TYPE.ACTIVE_ACTIVE_FAILOVER, EVENT_USE_TYPE.USE, 4, Color.White, true, false, true, 0);
            Add(LOG_TYPE.FAILBACK_FAILED, UNIT_TYPE.ACTIVE_ACTIVE_FAILOVER, EVENT_USE_TYPE.USE, 4, Color.White, true, false, true, 0);

            // Access-control inputs and the WAC device events are filed under UNIT_TYPE.ACS; the
            // door and card events further down are filed under UNIT_TYPE.DOOR even though many
            // share the WAC prefix.
            Add(LOG_TYPE.ACCESS_CONTROL, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, false, false, true, 0);
            Add(LOG_TYPE.AC_INPUT_SIGNAL_OCCURED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_INPUT_SIGNAL_RELEASED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_SYSTEM_SETUP_MODE, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_INPUT_DISCONNECTED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);

            Add(LOG_TYPE.WAC_TAMPERSWITCH_SIGNAL_OCCURED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_TAMPERSWITCH_SIGNAL_RELEASED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_TAMPERSWITCH_ALARM_OCCURED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_TAMPERSWITCH_ALARM_CLEARED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_FAILURE_SIGNAL_OCCURED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_FAILURE_SIGNAL_RELEASED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_FAILURE_ALARM_OCCURED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_FAILURE_ALARM_CLEARED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_BATTERY_FAILURE_SIGNAL_OCCURED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_BATTERY_FAILURE_SIGNAL_RELEASED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_BATTERY_FAILURE_ALARM_OCCURED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_BATTERY_FAILURE_ALARM_CLEARED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_ACESS_CONTROL_DEVICE_CONNECTED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            // From this WAC disconnect entry to the reader tamper pair the priority drops to 1,
            // while the WAC connect entry just above is priority 2; the other flags stay the same.
            Add(LOG_TYPE.WAC_ACESS_CONTROL_DEVICE_DISCONNECTED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 1, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_INPUT_POINT_ALARM_CLEARED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 1, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_READER_TAMPER_OCCURRED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 1, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_READER_TAMPER_RELEASED, UNIT_TYPE.ACS, EVENT_USE_TYPE.USE, 1, Color.White, true, false, true, 0);

            // AC_DOOR starts the door group. Its name is built as access-control text followed by
            // door text in parentheses, and the description method has no case for it, so its
            // stored description is empty.
            Add(LOG_TYPE.AC_DOOR, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, false, false, true, 0);
            Add(LOG_TYPE.AC_ACCESS_GRANTED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_ACCESS_DENIED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_INVALID_TIME_SCHEDULE, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_ANTIPASS_BACK_ENTRY, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_ANTIPASS_BACK_EXIT, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_INVALID_PASSWORD, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_ACCESS_DOOR_ERROR, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_BIOMETRIC_ERROR, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_DURESS_ALARM, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_ARM, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_DISARM, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_OVERTIME_DOOR_OPENED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_OVERTIME_DOOR_CLOSED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_FORCED_DOOR_OPENED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            // AC_2Men_TIME keeps the mixed-case member name; its texts come from
            // IDS_CMS_2MEN_TIMEOUT in both lookup methods.
            Add(LOG_TYPE.AC_2Men_TIME, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_ACCESS_TRIAL_WHILE_ARMED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.AC_IO_STATUS_CHANGE, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);

            // The WAC door entries repeat the door settings exactly; they differ from the AC
            // entries only in type and text.
            Add(LOG_TYPE.WAC_GRANT_ACCESS_EXTENDED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_GRANT_ELEVATOR_ACCESS, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_DENY_ACCESS_UNKNOWN_READER, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_DENY_ACCESS_CARDORPIN_DELETED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_DENY_ACCESS_DOOR_GROUP_OR_SCHEDULE_NOT_CONFIGURED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_DENY_ACCESS_CARD_NOT_ACTIVE, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_ANTIPASSBACK_VIOLATED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_REX_SWITCH_SIGNAL_OCCURED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_REX_SWITCH_SIGNAL_RELEASED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_REX_SWITCH_ALARAM_OCCURED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_REX_SWITCH_ALARAM_CLEARED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_DOOR_SWITCH_SIGNAL_OCCURED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_DOOR_SWITCH_SIGNAL_RELEASED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_DOOR_SWITCH_ALARAM_OCCURED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_DOOR_SWITCH_ALARAM_CLEARED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_DOOR_FORCED_ALARAM_RELEASED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_ACCESS_GRANTED_ROLE_BASED, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_ACCESS_DENIED_ROLE_BASED_ACCESS_RULE, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.WAC_ACCESS_DENIED_ROLE_SEQUENCE_VIOLATION, UNIT_TYPE.DOOR, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);

            // INTRUSION_DETECT has a localized name but no case in the description method, so its
            // stored description is empty; ID_BURGLARY_ALARM has both texts.
            Add(LOG_TYPE.INTRUSION_DETECT, UNIT_TYPE.INTRUSION_DETECTION_SYSTEM, EVENT_USE_TYPE.USE, 2, Color.White, false, false, true, 0);
            Add(LOG_TYPE.ID_BURGLARY_ALARM, UNIT_TYPE.INTRUSION_DETECTION_SYSTEM, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);

            // The intercom entries all use priority 2 with event action and display on. Their
            // names and descriptions are fixed English strings, so they read the same in every
            // language.
            Add(LOG_TYPE.STENTOFON, UNIT_TYPE.INTERCOM, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.STNT_STATION_FREE, UNIT_TYPE.INTERCOM, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.STNT_STATION_BUSY, UNIT_TYPE.INTERCOM, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.STNT_CALL_REQUEST, UNIT_TYPE.INTERCOM, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.STNT_CALL_CONNECT, UNIT_TYPE.INTERCOM, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.STNT_CALL_DISCONNECT, UNIT_TYPE.INTERCOM, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);
            Add(LOG_TYPE.STNT_IO_STATUS_CHANGE, UNIT_TYPE.INTERCOM, EVENT_USE_TYPE.USE, 2, Color.White, true, false, true, 0);

            // EPOS and EPOS_OCCUR both get the name EPOS; only the descriptions differ, with
            // EPOS_OCCUR stored as Receipt Printed.
            Add(LOG_TYPE.EPOS, UNIT_TYPE.EPOS, EVENT_USE_TYPE.USE, 2, Color.White, false, false, true, 0);
            Add(LOG_TYPE.EPOS_OCCUR, UNIT_TYPE.EPOS, EVENT_USE_TYPE.USE, 2, Color.FromArgb(220, 121, 131, 223), true, false, false, 0);

            // The ANPR entries use priority 5, the highest value passed anywhere in this method.
            // ANPR_EVENT has no case in the name method, so its stored name is empty while its
            // description is ANPR Event.
            Add(LOG_TYPE.ANPR_EVENT, UNIT_TYPE.ANPR_EVENT, EVENT_USE_TYPE.USE, 5, Color.White, true, false, true, 0);
            Add(LOG_TYPE.ANPR_NR, UNIT_TYPE.ANPR_EVENT, EVENT_USE_TYPE.USE, 5, Color.White, true, false, true, 0);
            Add(LOG_TYPE.ANPR_WL, UNIT_TYPE.ANPR_EVENT, EVENT_USE_TYPE.USE, 5, Color.White, true, false, true, 0);
            Add(LOG_TYPE.ANPR_BL, UNIT_TYPE.ANPR_EVENT, EVENT_USE_TYPE.USE, 5, Color.White, true, false, true, 0);
            Add(LOG_TYPE.ANPR_TP, UNIT_TYPE.ANPR_EVENT, EVENT_USE_TYPE.USE, 5, Color.White, true, false, true, 0);
        }

        /// <summary>
        /// Maps a log type to its display name at the moment of the call, either by asking the
        /// Language singleton for a resource key or by returning a fixed string. The result is not
        /// cached here; stored names change only when Add or RefreshLanguage call this again.
        /// </summary>
        public string GetDefaultEventName(LOG_TYPE nLogType)
        {
            // Any type without a case, such as ANPR_EVENT, falls through the switch to the empty
            // string at the end, so callers always get a non-null string from the switch itself.
            switch (nLogType)
            {
                case LOG_TYPE.USER: return Language.GetInstance().GetText("IDS_CMS_USER");
                case LOG_TYPE.LOG_IN: return Language.GetInstance().GetText("IDS_CMS_LOG_LOGIN");
                case LOG_TYPE.LOG_OUT: return Language.GetInstance().GetText("IDS_CMS_LOG_LOGOUT");
                case LOG_TYPE.USER_CHANGE_DISK_SETTING: return Language.GetInstance().GetText("IDS_CMS_USER_CHANGE_DISK_SETTING");
                case LOG_TYPE.USER_CHANGE_CAMERA_RECORD_SETTING: return Language.GetInstance().GetText("IDS_CMS_USER_CHANGE_CAMERA_RECORD_SETTING");
                case LOG_TYPE.LOGIN_FAIL: return Language.GetInstance().GetText("IDS_CMS_LOG_LOGIN_FAIL");
                case LOG_TYPE.USER_LOCK: return Language.GetInstance().GetText("IDS_CMS_LOG_LOGIN_LOCK");
                case LOG_TYPE.USER_NO_PERMISSION: return Language.GetInstance().GetText("IDS_CMS_NONE_PERMISSION");
                // The three USERTYPE cases reuse IDS_CMS_USER, the same key as USER, so these four
                // types show identical names and cannot be told apart by name alone.
                case LOG_TYPE.USERTYPE_CREATE_OBJECT : return Language.GetInstance().GetText("IDS_CMS_USER"); 
                case LOG_TYPE.USERTYPE_UPDATE_OBJECT : return Language.GetInstance().GetText("IDS_CMS_USER");
                case LOG_TYPE.USERTYPE_DELETE_OBJECT : return Language.GetInstance().GetText("IDS_CMS_USER"); 
                case LOG_TYPE.UI_LOCK : return Language.GetInstance().GetText("IDS_CMS_UILOCK"); 
                case LOG_TYPE.USER_LIVE_MONITORING_BY_LAYOUT: return Language.GetInstance().GetText("IDS_CMS_USER_LIVE_MONITORING_BY_LAYOUT"); 
                case LOG_TYPE.SYSTEM: return Language.GetInstance().GetText("IDS_CMS_SYSTEM");
                case LOG_TYPE.SYSTEM_START: return Language.GetInstance().GetText("IDS_CMS_LOG_SYSTEM_START");
                case LOG_TYPE.SYSTEM_STOP: return Language.GetInstance().GetText("IDS_CMS_LOG_SYSTEM_STOP");
                // CONFIG_ENTER and CONFIG_EXIT have names here although Init adds no entry for
                // them; the text is used only if an entry for them is added through another Add
                // call.
                case LOG_TYPE.CONFIG_ENTER: return Language.GetInstance().GetText("IDS_CMS_LOG_SYSTEM_ENTER");
                case LOG_TYPE.CONFIG_EXIT: return Language.GetInstance().GetText("IDS_CMS_LOG_SYSTEM_LEAVE");
                // The name uses IDS_CMS_RESTORE_THE_DEFAULT while the description method uses a
                // different key for the same type, so the two texts can differ.
                case LOG_TYPE.CONFIG_INITIALIZE: return Language.GetInstance().GetText("IDS_CMS_RESTORE_THE_DEFAULT");
                case LOG_TYPE.CONFIG_IMPORT: return Language.GetInstance().GetText("IDS_CMS_IMPORT");
                case LOG_TYPE.CONFIG_EXPORT: return Language.GetInstance().GetText("IDS_CMS_EXPORT"); 
                case LOG_TYPE.COMPOSITE_EVENT : return "COMPOSITE_EVENT";
                // SYSTEM_MESSAGE_EVENT returns the same text as SYSTEM, so both entries carry the
                // same name.
                case LOG_TYPE.SYSTEM_MESSAGE_EVENT : return Language.GetInstance().GetText("IDS_CMS_SYSTEM"); 
                case LOG_TYPE.CHANNEL_EXPIRATION : return Language.GetInstance().GetText("IDS_CMS_LOG_TYPE_CHANNEL_EXPIRATIOIN"); 
                case LOG_TYPE.SERVER_REGISTER: return Language.GetInstance().GetText("IDS_CMS_GIS_SERVER_REGISTER");
                case LOG_TYPE.SERVER_MODIFICATION: return Language.GetInstance().GetText("IDS_CMS_SERVER_MODIFY");
                case LOG_TYPE.SERVER_UNREGISTER: return Language.GetInstance().GetText("IDS_CMS_SERVER_UNREGISTER");
                case LOG_TYPE.DEVICE_REGISTER: return Language.GetInstance().GetText("IDS_CMS_DEVICE_REGISTER");
                case LOG_TYPE.DEVICE_MODIFICATION: return Language.GetInstance().GetText("IDS_CMS_DEVICE_MODIFY");
                case LOG_TYPE.DEVICE_UNREGISTER: return Language.GetInstance().GetText("IDS_CMS_DEVICE_DELETE");
                case LOG_TYPE.CAMERA_REGISTER: return Language.GetInstance().GetText("IDS_CMS_CAMERA_REGISTER");
                case LOG_TYPE.CAMERA_MODIFICATION: return Language.GetInstance().GetText("IDS_CMS_CAMERA_MODIFY");
                case LOG_TYPE.CAMERA_UNREGISTER: return Language.GetInstance().GetText("IDS_CMS_DELETE_CAMERA");
                case LOG_TYPE.DEVICE: return Language.GetInstance().GetText("IDS_CMS_DEVICE");
                case LOG_TYPE.CONNECT: return Language.GetInstance().GetText("IDS_CMS_LOG_CONNECT");
                case LOG_TYPE.DISCONNECT: return Language.GetInstance().GetText("IDS_CMS_LOG_DISCONNECT");
                case LOG_TYPE.DISK_FULL: return Language.GetInstance().GetText("IDS_CMS_DISK_FULL");
                case LOG_TYPE.DISK_FAIL: return Language.GetInstance().GetText("IDS_CMS_DISK_FAIL");
                case LOG_TYPE.HDD_ERROR: return Language.GetInstance().GetText("IDS_CMS_EVENT_HDD_ERROR");
                case LOG_TYPE.HDD_COUNT_CHANGED: return Language.GetInstance().GetText("IDS_CMS_EVENT_HDD_COUNT_CHANGE");
                case LOG_TYPE.MS_HDD_ALLOC: return Language.GetInstance().GetText("IDS_CMS_LOG_REC_HDD_ALLOC");
                case LOG_TYPE.MS_HDD_DEALLOC: return Language.GetInstance().GetText("IDS_CMS_LOG_REC_HDD_DEALLOC");
                case LOG_TYPE.RECORD_START: return Language.GetInstance().GetText("IDS_CMS_LOG_RECORDINGSTART");
                case LOG_TYPE.RECORD_STOP: return Language.GetInstance().GetText("IDS_CMS_LOG_RECORDINGEND");
                // The two texts are joined with one space, so for example a video-export text and
                // a start text give a name of the form export-text start-text; the word order is
                // fixed by this format and does not follow the language.
                case LOG_TYPE.BACKUP_START: return string.Format("{0} {1}", Language.GetInstance().GetText("IDS_CMS_VIDEO_EXPORT"), Language.GetInstance().GetText("IDS_CMS_START"));
                // BACKUP_STOP pairs the export text with the succeed text, not a stop text, so its
                // name reads as a successful export.
                case LOG_TYPE.BACKUP_STOP: return string.Format("{0} {1}", Language.GetInstance().GetText("IDS_CMS_VIDEO_EXPORT"), Language.GetInstance().GetText("IDS_CMS_SUCCEED"));
                case LOG_TYPE.MEDIA_COVERT: return Language.GetInstance().GetText("IDS_CMS_COVERT");
                case LOG_TYPE.CAMERA_OFF: return Language.GetInstance().GetText("IDS_CMS_CAMEAR_OFF");
                case LOG_TYPE.NO_HDD: return Language.GetInstance().GetText("IDS_CMS_NO_HDD");
                case LOG_TYPE.BEING_UPDATED: return Language.GetInstance().GetText("IDS_CMS_BEING_UPDATE");
                // The recording-filter pair builds start and stop names from a shared filtering
                // text plus a start or stop word, joined by one space.
                case LOG_TYPE.RECORDING_FILTERING_START: return string.Format("{0} {1}", Language.GetInstance().GetText("IDS_CMS_RECORD_FILTERING"), Language.GetInstance().GetText("IDS_CMS_START"));
                case LOG_TYPE.RECORDING_FILTERING_END: return string.Format("{0} {1}", Language.GetInstance().GetText("IDS_CMS_RECORD_FILTERING"), Language.GetInstance().GetText("IDS_CMS_STOP"));
                case LOG_TYPE.FAN_STATUS_FAIL: return Language.GetInstance().GetText("IDS_CMS_FAN_FAIL");
                // This case returns a fixed English string, while FAN_STATUS_FAIL above is
                // localized.
                case LOG_TYPE.FAN_STATUS_RECOVER: return "Fan Status Recovery";
                case LOG_TYPE.BATTERY_FAIL: return Language.GetInstance().GetText("IDS_CMS_BATTERY_FAIL");
                case LOG_TYPE.NETWORK_TRAFFIC_OVERFLOW: return Language.GetInstance().GetText("IDS_CMS_NETWORK_TRAFFIC_OVERFLOW");
                case LOG_TYPE.NETWORK_TRAFFIC_RECOVER: return Language.GetInstance().GetText("IDS_CMS_NETWORK_TRAFFIC_RECOVERED");
                case LOG_TYPE.OVERWRITE_DECODING: return Language.GetInstance().GetText("IDS_CMS_OVERWRITE_DECODING");
                case LOG_TYPE.SYSTEM_SHUTDOWN: return Language.GetInstance().GetText("IDS_CMS_SYSTEM_SHUTDOWN");
                case LOG_TYPE.REBOOT_MANUALLY: return Language.GetInstance().GetText("IDS_CMS_REBOOT_MANUALLY");
                case LOG_TYPE.REBOOT_UPGRADE: return Language.GetInstance().GetText("IDS_CMS_REBOOT_UPGRADE");
                // DEVICE_CONNECT_FAIL and CAMERA_CONNECT_FAIL both use
                // IDS_CMS_MSG_FAIL_CONNECTION, so their names match; the description method
                // appends device or camera in parentheses to separate them.
                case LOG_TYPE.DEVICE_CONNECT_FAIL: return Language.GetInstance().GetText("IDS_CMS_MSG_FAIL_CONNECTION");
                case LOG_TYPE.POWER_FAIL: return Language.GetInstance().GetText("IDS_CMS_POWER_FAIL");
                case LOG_TYPE.POWER_RECOVERY: return Language.GetInstance().GetText("IDS_CMS_POWER_RECOVER");
                case LOG_TYPE.NETWORK_FAIL: return Language.GetInstance().GetText("IDS_CMS_NETWORK_ERROR");
                case LOG_TYPE.NETWORK_RECOVERY: return Language.GetInstance().GetText("IDS_CMS_NW_RECOVER");
                case LOG_TYPE.SERVER_SERVICE_START: return Language.GetInstance().GetText("IDS_CMS_SERVICE_START");
                case LOG_TYPE.SERVER_SERVICE_STOP: return Language.GetInstance().GetText("IDS_CMS_SERVICE_STOP");
                case LOG_TYPE.SYSTEM_TIME_CHANGED: return Language.GetInstance().GetText("IDS_CMS_LOG_TIMECHANGE_EVENTNAME");
                case LOG_TYPE.SYSTEM_RESTART: return Language.GetInstance().GetText("IDS_CMS_SCHEDULE_SYSTEM_RESTART");
                case LOG_TYPE.SYSTEM_RESET: return Language.GetInstance().GetText("IDS_CMS_SYSTEM_RESET");
                // PROFILE_CHANGED, DISK_ADD and DISK_ERASE return their member names as fixed
                // strings, while the description method gives each of them a localized text.
                case LOG_TYPE.PROFILE_CHANGED: return "PROFILE_CHANGED";
                case LOG_TYPE.DISK_ADD: return "DISK_ADD";
                case LOG_TYPE.DISK_ERASE: return "DISK_ERASE";
                case LOG_TYPE.RECORD_FAIL: return Language.GetInstance().GetText("IDS_CMS_RECORD_ERR");
                case LOG_TYPE.DISK_THROUGHPUT_EXCEEDED: return Language.GetInstance().GetText("IDS_CMS_DISK_THROUGHPUT_EXCEEDED");
                case LOG_TYPE.ARB_FAILED: return Language.GetInstance().GetText("IDS_CMS_ARB_FAILED");
                case LOG_TYPE.ARB_FAILED_NO_RESPONSE: return Language.GetInstance().GetText("IDS_CMS_ARB_FAILED_NO_RESPONSE");
                case LOG_TYPE.ARB_FAILED_NO_BACKUP_DATA: return Language.GetInstance().GetText("IDS_CMS_ARB_FAILED_NO_BACKUP_DATA");
                case LOG_TYPE.ARB_FAILED_DISK_FULL: return Language.GetInstance().GetText("IDS_CMS_ARB_FAILED_DISK_FULL");
                case LOG_TYPE.ARB_FAILED_NO_SERVICE: return Language.GetInstance().GetText("IDS_CMS_ARB_FAILED_NO_SERVICE");
                // The failure text is followed by the disconnected text in parentheses with no
                // space, so the name has the form failure-text(disconnected-text).
                case LOG_TYPE.ARB_FAILED_DEVICE_DISCONNECT: return string.Format("{0}({1})", Language.GetInstance().GetText("IDS_CMS_ARB_FAILED"), Language.GetInstance().GetText("IDS_CMS_DISCONNECTED"));                
                // The three RAID mode and setup cases have text although Init adds no entries for
                // those types.
                case LOG_TYPE.RAID_MODE_ENABLE: return Language.GetInstance().GetText("IDS_CMS_RAID_MODE_ENABLE");
                case LOG_TYPE.RAID_MODE_DISABLE: return Language.GetInstance().GetText("IDS_CMS_RAID_MODE_DISABLE");
                case LOG_TYPE.RAID_SETUP_CHANGE: return Language.GetInstance().GetText("IDS_CMS_RAID_SETUP_CHANGE");
                case LOG_TYPE.RAID_BUILD_CANCEL: return Language.GetInstance().GetText("IDS_CMS_RAID_BUILD_CANCEL");
                case LOG_TYPE.RAID_BUILD_FAIL: return Language.GetInstance().GetText("IDS_CMS_RAID_BUILD_FAIL");
                case LOG_TYPE.RAID_REBUILD_START: return Language.GetInstance().GetText("IDS_CMS_RAID_REBUILD_STRART");
                case LOG_TYPE.RAID_REBUILD_END: return Language.GetInstance().GetText("IDS_CMS_RAID_REBUILD_END");
                case LOG_TYPE.RAID_REBUILD_FAIL: return Language.GetInstance().GetText("IDS_CMS_RAID_REBUILD_FAIL");
                case LOG_TYPE.RAID_DEGRADED: return Language.GetInstance().GetText("IDS_CMS_RAID_DEGRADED");
                case LOG_TYPE.RAID_ERROR: return Language.GetInstance().GetText("IDS_CMS_RAID_ERR");
                case LOG_TYPE.ISCSI_CONNECTED: return Language.GetInstance().GetText("IDS_CMS_ISCSI_CONNECTED");
                case LOG_TYPE.ISCSI_DISCONNECTED: return Language.GetInstance().GetText("IDS_CMS_ISCSI_DISCONNECTED");
                case LOG_TYPE.RAID_DEVICE_ADD_FAIL: return Language.GetInstance().GetText("IDS_CMS_RAID_DEVICE_ADD_FAIL");
                case LOG_TYPE.RAID_DEVICE_ADD: return Language.GetInstance().GetText("IDS_CMS_RAID_DEVICE_ADD");
                case LOG_TYPE.RAID_REC_RESTRICTION: return Language.GetInstance().GetText("IDS_CMS_RAID_REC_RESTRICTION");
                case LOG_TYPE.HDD_FORMAT: return Language.GetInstance().GetText("IDS_CMS_HDD_FORMAT");
                case LOG_TYPE.DUAL_POWER_STATUS_FAIL: return Language.GetInstance().GetText("IDS_CMS_DUAL_POWER_FAIL");
                case LOG_TYPE.DUAL_POWER_STATUS_RECOVERED: return Language.GetInstance().GetText("IDS_CMS_DUAL_POWER_RECOVER");
                case LOG_TYPE.TEMPERATURE_CHANGE_DETECTION_OCCUR: return Language.GetInstance().GetText("IDS_CMS_TEMPERATURE_CHANGE_DETECTION");
                case LOG_TYPE.SHOCK_DETECTION_OCCUR: return Language.GetInstance().GetText("IDS_CMS_SHOCK_DETECTION");
                case LOG_TYPE.WARNING_RECV_BW_OVERLOAD: return Language.GetInstance().GetText("IDS_CMS_RECV_BW_OVERLOAD_EVENTNAME");
                case LOG_TYPE.WARNING_SEND_BW_OVERLOAD: return Language.GetInstance().GetText("IDS_CMS_WARNING_SEND_BW_OVERLOAD_EVENTNAME");
                case LOG_TYPE.CAMERA: return Language.GetInstance().GetText("IDS_CMS_CAMERA");
                case LOG_TYPE.MOTION_DETECT: return Language.GetInstance().GetText("IDS_CMS_LOG_MOTION");
                case LOG_TYPE.AUDIO_DETECTION: return Language.GetInstance().GetText("IDS_CMS_AUDIO_DETECT");
                case LOG_TYPE.VIDEO_LOSS: return Language.GetInstance().GetText("IDS_CMS_VIDEO_LOSS");
                case LOG_TYPE.IV_DETECT: return Language.GetInstance().GetText("IDS_CMS_IV");
                case LOG_TYPE.IV_PASSING: return Language.GetInstance().GetText("IDS_CMS_PASSING");
                case LOG_TYPE.IV_ENTERING: return Language.GetInstance().GetText("IDS_CMS_ENTERING");
                case LOG_TYPE.IV_EXITING: return Language.GetInstance().GetText("IDS_CMS_EXTING");
                // Appearing and disappearing texts are joined with a slash, so one type carries a
                // name that covers both directions.
                case LOG_TYPE.IV_DISAPPEARING: return string.Format("{0}/{1}", Language.GetInstance().GetText("IDS_CMS_APPEARING"), Language.GetInstance().GetText("IDS_CMS_DISAPPEARING"));
                case LOG_TYPE.IV_SCENE_CHANGE: return Language.GetInstance().GetText("IDS_CMS_SCENE_CHANGE");
                case LOG_TYPE.IV_TRACKING: return Language.GetInstance().GetText("IDS_CMS_AUTOTRACKING");
                case LOG_TYPE.IV_FACE_DETECTING: return Language.GetInstance().GetText("IDS_CMS_FACE_DETECTING");
                // Same key as DEVICE_CONNECT_FAIL, so both connection-failure entries share this
                // name.
                case LOG_TYPE.CAMERA_CONNECT_FAIL: return Language.GetInstance().GetText("IDS_CMS_MSG_FAIL_CONNECTION");
                case LOG_TYPE.CAMERA_CONNECT: return Language.GetInstance().GetText("IDS_CMS_CAMERA_CONNECT");
                case LOG_TYPE.CAMERA_DISCONNECT: return Language.GetInstance().GetText("IDS_CMS_CAMERA_DISCONNECT");
                // The auto-recovery backup names combine the backup text with start or succeed,
                // the same pattern as the video-export pair above.
                case LOG_TYPE.ARB_START: return string.Format("{0} {1}", Language.GetInstance().GetText("IDS_CMS_AUTO_RECOVERY_BACKUP"), Language.GetInstance().GetText("IDS_CMS_START"));
                case LOG_TYPE.ARB_STOP: return string.Format("{0} {1}", Language.GetInstance().GetText("IDS_CMS_AUTO_RECOVERY_BACKUP"), Language.GetInstance().GetText("IDS_CMS_SUCCEED"));
                case LOG_TYPE.LOW_REC_FPS_OCCUR: return Language.GetInstance().GetText("IDS_CMS_LOW_REC_FPS_OCCUR_EVENTNAME");
                case LOG_TYPE.USER_CAMERA_CAPTURE: return Language.GetInstance().GetText("IDS_CMS_CAMERA_SAVE");
                case LOG_TYPE.USER_CAMERA_PRINT: return Language.GetInstance().GetText("IDS_CMS_CAMERA_PRINTLOG");
                case LOG_TYPE.USER_CAMERA_BACKUP_START: return Language.GetInstance().GetText("IDS_CMS_CAMERA_BACKUP_START");
                case LOG_TYPE.USER_CAMERA_BACKUP_END: return Language.GetInstance().GetText("IDS_CMS_CAMERA_BACKUP_END");
                case LOG_TYPE.USER_CAMERA_LOCALRECORDING_START: return Language.GetInstance().GetText("IDS_CMS_LOCAL_RECORDING_START");
                case LOG_TYPE.USER_CAMERA_LOCALRECORDING_END: return Language.GetInstance().GetText("IDS_CMS_LOCAL_RECORDING_END");
                case LOG_TYPE.USER_CAMERA_PTZ: return Language.GetInstance().GetText("IDS_CMS_PTZ_CONTROLLOG");
                case LOG_TYPE.NO_SDCARD: return Language.GetInstance().GetText("IDS_CMS_NO_SDCARD");
                case LOG_TYPE.SD_CARD_STORAGE_ERR: return Language.GetInstance().GetText("IDS_CMS_SD_CARD_STORAGE_ERR");
                case LOG_TYPE.SD_CARD_RECORDING_ERR: return Language.GetInstance().GetText("IDS_CMS_SD_CARD_RECORDING_ERR");
                case LOG_TYPE.SD_CARD_ADD: return Language.GetInstance().GetText("IDS_CMS_SD_CARD_ADD");
                case LOG_TYPE.SD_CARD_REMOVE: return Language.GetInstance().GetText("IDS_CMS_SD_CARD_REMOVE");
                case LOG_TYPE.SD_CARD_FORMAT: return Language.GetInstance().GetText("IDS_CMS_SD_CARD_FORMAT");
                case LOG_TYPE.NAS_FORMAT: return Language.GetInstance().GetText("IDS_CMS_SD_NAS_FORMAT");
                case LOG_TYPE.NAS_FAIL: return Language.GetInstance().GetText("IDS_CMS_SD_NAS_FAIL");
                case LOG_TYPE.NAS_FULL: return Language.GetInstance().GetText("IDS_CMS_SD_NAS_FULL");
                case LOG_TYPE.NAS_CONNECT: return Language.GetInstance().GetText("IDS_CMS_SD_NAS_CONNECT");
                case LOG_TYPE.NAS_DISCONNECT: return Language.GetInstance().GetText("IDS_CMS_SD_NAS_DISCONNECT");
                case LOG_TYPE.SDCARD_FAIL: return Language.GetInstance().GetText("IDS_CMS_SDCARD_FAIL");
                case LOG_TYPE.SDCARD_FULL: return Language.GetInstance().GetText("IDS_CMS_SDCARD_FULL");
                case LOG_TYPE.DEFOCUSED: return Language.GetInstance().GetText("IDS_CMS_DEFOCUSED");
                case LOG_TYPE.USER_CAMERA_PLAYBACK_START: return Language.GetInstance().GetText("IDS_CMS_PLAYBACK_START");
                case LOG_TYPE.USER_CAMERA_PLAYBACK_STOP: return Language.GetInstance().GetText("IDS_CMS_PLAYBACK_STOP");
                case LOG_TYPE.USER_CAMERA_PLAYBACK_CONTROL: return Language.GetInstance().GetText("IDS_CMS_PLAYBACK_CONTROL");
                case LOG_TYPE.BODY_TEMPERATURE_DETECTION_OCCUR: return Language.GetInstance().GetText("IDS_CMS_BODY_TEMPERATURE_DETECTION");
                case LOG_TYPE.USER_CAMERA_LIVE_START: return Language.GetInstance().GetText("IDS_CMS_USER_CAMERA_LIVE_START");
                case LOG_TYPE.USER_CAMERA_LIVE_STOP: return Language.GetInstance().GetText("IDS_CMS_USER_CAMERA_LIVE_STOP");
                case LOG_TYPE.OCCUPANCY_MONITORING_OVER: return Language.GetInstance().GetText("IDS_CMS_OCCUPANCY_MONITORING_OVER");
                case LOG_TYPE.OCCUPANCY_MONITORING_UNDER: return Language.GetInstance().GetText("IDS_CMS_OCCUPANCY_MONITORING_UNDER");
                case LOG_TYPE.OBJECT_DETECTION_OCCUR_PERSON: return Language.GetInstance().GetText("IDS_CMS_OBJECT_DETECTION_OCCUR_PERSON");
                case LOG_TYPE.OBJECT_DETECTION_OCCUR_VEHICLE: return Language.GetInstance().GetText("IDS_CMS_OBJECT_DETECTION_OCCUR_VEHICLE");
                case LOG_TYPE.OBJECT_DETECTION_OCCUR_FACE: return Language.GetInstance().GetText("IDS_CMS_OBJECT_DETECTION_OCCUR_FACE");
                case LOG_TYPE.OBJECT_DETECTION_OCCUR_LICENSEPLATE: return Language.GetInstance().GetText("IDS_CMS_OBJECT_DETECTION_OCCUR_LICENSEPLATE");
                case LOG_TYPE.MASK_DETECTION_OCCUR: return Language.GetInstance().GetText("IDS_CMS_MASK_DETECTION_OCCUR");
                // These analytics names are fixed English strings with a source tag in
                // parentheses; the description method returns the same phrases without most of
                // these tags.
                case LOG_TYPE.MOVING_PERSON_DETECTED: return "Moving person detected(Agent Vi)";
                case LOG_TYPE.PERSON_CROSSING_LINE_DETECTED: return "Person crossing line detected(Agent Vi)";
                case LOG_TYPE.VEHICLE_MOTION_DETECTED: return "Vehicle motion detected(Agent Vi)";
                case LOG_TYPE.VEHICLE_CROSSING_LINE_DETECTED: return "Vehicle crossing line detected(Agent Vi)";
                case LOG_TYPE.SUSPICIOUS_OBJECT_DETECTED: return "Suspicious object detected(Agent Vi)";
                case LOG_TYPE.STOPPED_VEHICLE_DETECTED: return "Stopped vehicle detected(Agent Vi)";
                case LOG_TYPE.REMOVAL_OF_PROTECTED_ASSET_DETECTED: return "Removal of protected asset detected(Agent Vi)";
                case LOG_TYPE.TAILGATING_PERSON_DETECTED: return "Tailgating person detected(Agent Vi)";
                case LOG_TYPE.TAILGATING_VEHICLE_DETECTED: return "Tailgating vehicle detected(Agent Vi)";
                // The grouped-people name carries a combined Occupancy/Agent Vi tag, while its
                // description keeps only the Occupancy tag.
                case LOG_TYPE.GROUPED_PEOPLE_DETECTED: return "Grouped people detected(Occupancy/Agent Vi)";
                case LOG_TYPE.LOITERING_PERSON_DETECTED: return "Loitering person detected(Agent Vi)";
                case LOG_TYPE.DENSELY_CROWDED_AREA_DETECTED: return "Densely crowded area detected(Agent Vi)";
                // The scene-quality names carry a VQM/Agent Vi tag; their descriptions keep only
                // the VQM tag.
                case LOG_TYPE.CAMERA_SCENE_SATURATED: return "Camera scene saturated(VQM/Agent Vi)";
                case LOG_TYPE.CAMERA_SCENE_TOO_DARK: return "Camera scene too dark(VQM/Agent Vi)";
                case LOG_TYPE.CAMERA_SCENE_BLOCKED: return "Camera scene blocked(VQM/Agent Vi)";
                case LOG_TYPE.COMMUNICATIONS_WITH_VI_AGENT_DOWN: return "Communications with Vi-Agent down(VQM/Agent Vi)";
                case LOG_TYPE.VIDEO_TRANSMISSION_TERMINATED: return "Video transmission terminated(VQM/Agent Vi)";
                case LOG_TYPE.RULE_FAILED_TO_DETECT_WITHIN_SPECIFIED_TIME: return "Rule failed to detect within specified time(Agent Vi)";
                case LOG_TYPE.LOW_FRAME_RATE: return "Low frame rate(VQM/Agent Vi)";
                case LOG_TYPE.TRAFFIC_CONGESTION_DETECTED: return "Traffic congestion detected(Agent Vi)";
                case LOG_TYPE.END_OF_TRAFFIC_CONGESTION: return "End of traffic congestion(Agent Vi)";
                case LOG_TYPE.OBJECT_LIGHTING_DETECTED: return "Object lighting detected(Agent Vi)";
                case LOG_TYPE.IV_INTRUSION: return Language.GetInstance().GetText("IDS_CMS_INTRUSION");
                case LOG_TYPE.IV_LOITERING: return Language.GetInstance().GetText("IDS_CMS_LOITERING");
                case LOG_TYPE.FOG_DETECTION: return Language.GetInstance().GetText("IDS_CMS_FOG_DETECTION");
                // A format string with a single placeholder returns the looked-up text as it is,
                // so these four audio names equal the plain GetText results.
                case LOG_TYPE.AUDIO_ANALYTICS_SCREAM: return string.Format("{0}", Language.GetInstance().GetText("IDS_CMS_SCREAM"));
                case LOG_TYPE.AUDIO_ANALYTICS_GUNSHOT: return string.Format("{0}", Language.GetInstance().GetText("IDS_CMS_GUNSHOT"));
                case LOG_TYPE.AUDIO_ANALYTICS_EXPLOSION: return string.Format("{0}", Language.GetInstance().GetText("IDS_CMS_EXPLOSION"));
                case LOG_TYPE.AUDIO_ANALYTICS_GLASSBREACK: return string.Format("{0}", Language.GetInstance().GetText("IDS_CMS_GLASSBREAK"));

                // SENSOR and ALARM_IN both return IDS_CMS_SENSOR, so the two alarm-input entries
                // share one name.
                case LOG_TYPE.SENSOR: return Language.GetInstance().GetText("IDS_CMS_SENSOR");
                case LOG_TYPE.ALARM_IN: return Language.GetInstance().GetText("IDS_CMS_SENSOR");
                case LOG_TYPE.ALARM_OUT: return Language.GetInstance().GetText("IDS_CMS_ALARM_OUT");
                case LOG_TYPE.ALARM_OUT_ON: return Language.GetInstance().GetText("IDS_CMS_ALARM_OUT_ON");
                case LOG_TYPE.ALARM_OUT_OFF: return Language.GetInstance().GetText("IDS_CMS_ALARM_OUT_OFF");
                // The failover group entry uses IDS_CMS_HA rather than a failover key.
                case LOG_TYPE.ACTIVE_ACTIVE_FAILOVER: return Language.GetInstance().GetText("IDS_CMS_HA");
                case LOG_TYPE.FAILOVER_SUCCEEDED: return Language.GetInstance().GetText("IDS_CMS_FAILOVER_SUCCEEDED");
                case LOG_TYPE.FAILOVER_FAILED: return Language.GetInstance().GetText("IDS_CMS_FAILOVER_FAILED");
                case LOG_TYPE.FAILBACK_SUCCEEDED: return Language.GetInstance().GetText("IDS_CMS_FAILBACK_SUCCEEDED");
                case LOG_TYPE.FAILBACK_FAILED: return Language.GetInstance().GetText("IDS_CMS_FAILBACK_FAILED");
                case LOG_TYPE.ACCESS_CONTROL: return Language.GetInstance().GetText("IDS_CMS_ACCESS_CONTROL");
                case LOG_TYPE.AC_INPUT_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_INPUT_SIGNAL_OCCURED");
                case LOG_TYPE.AC_INPUT_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_INPUT_SIGNAL_RELEASED");
                case LOG_TYPE.AC_SYSTEM_SETUP_MODE: return Language.GetInstance().GetText("IDS_CMS_SYSTEM_SETUP_MODE");
                case LOG_TYPE.AC_INPUT_DISCONNECTED: return Language.GetInstance().GetText("IDS_CMS_INPUT_DISCONNECT");

                case LOG_TYPE.WAC_TAMPERSWITCH_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_TAMPERSWITCH_SIGNAL_OCCURRED");
                case LOG_TYPE.WAC_TAMPERSWITCH_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_TAMPERSWITCH_SIGNAL_RELEASED");
                case LOG_TYPE.WAC_TAMPERSWITCH_ALARM_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_TAMPERSWITCH_ALARM_OCCURRED");
                case LOG_TYPE.WAC_TAMPERSWITCH_ALARM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_TAMPERSWITCH_ALARM_CLEARED");
                case LOG_TYPE.WAC_FAILURE_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_FAILURE_SIGNAL_OCCURRED");
                case LOG_TYPE.WAC_FAILURE_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_FAILURE_SIGNAL_RELEASED");
                case LOG_TYPE.WAC_FAILURE_ALARM_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_FAILURE_ALARM_OCCURRED");
                case LOG_TYPE.WAC_FAILURE_ALARM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_FAILURE_ALARM_CLEARED");
                case LOG_TYPE.WAC_BATTERY_FAILURE_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_BATTERY_FAILURE_SIGNAL_OCCURRED");
                case LOG_TYPE.WAC_BATTERY_FAILURE_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_BATTERY_FAILURE_SIGNAL_RELEASED");
                case LOG_TYPE.WAC_BATTERY_FAILURE_ALARM_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_BATTERY_FAILURE_ALARM_OCCURRED");
                case LOG_TYPE.WAC_BATTERY_FAILURE_ALARM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_BATTERY_FAILURE_ALARM_CLEARED");
                case LOG_TYPE.WAC_ACESS_CONTROL_DEVICE_CONNECTED: return Language.GetInstance().GetText("IDS_CMS_WAC_ACESS_CONTROL_DEVICE_CONNECTED");
                case LOG_TYPE.WAC_ACESS_CONTROL_DEVICE_DISCONNECTED: return Language.GetInstance().GetText("IDS_CMS_WAC_ACESS_CONTROL_DEVICE_DISCONNECTED");
                case LOG_TYPE.WAC_INPUT_POINT_ALARM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_INPUT_POINT_ALARM_CLEARED");
                case LOG_TYPE.WAC_READER_TAMPER_OCCURRED: return Language.GetInstance().GetText("IDS_CMS_WACS_READER_TAMPER_OCCURRED");
                case LOG_TYPE.WAC_READER_TAMPER_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WACS_READER_TAMPER_RELEASED");

                // The door group name is built as access-control text followed by door text in
                // parentheses.
                case LOG_TYPE.AC_DOOR: return string.Format("{0}({1})", Language.GetInstance().GetText("IDS_CMS_ACCESS_CONTROL"), Language.GetInstance().GetText("IDS_CMS_DOOR"));
                case LOG_TYPE.AC_ACCESS_GRANTED: return Language.GetInstance().GetText("IDS_CMS_ACCESS_GRANTED");
                case LOG_TYPE.AC_ACCESS_DENIED: return Language.GetInstance().GetText("IDS_CMS_ACCESS_DENIED");
                case LOG_TYPE.AC_INVALID_TIME_SCHEDULE: return Language.GetInstance().GetText("IDS_CMS_INVALID_TIME_SHCEDULE");
                case LOG_TYPE.AC_ANTIPASS_BACK_ENTRY: return Language.GetInstance().GetText("IDS_CMS_ANTIPASSBACK_ENTRY");
                case LOG_TYPE.AC_ANTIPASS_BACK_EXIT: return Language.GetInstance().GetText("IDS_CMS_ANTIPASSBACK_EXIT");
                case LOG_TYPE.AC_INVALID_PASSWORD: return Language.GetInstance().GetText("IDS_CMS_INVALID_PASSWORD");
                case LOG_TYPE.AC_ACCESS_DOOR_ERROR: return Language.GetInstance().GetText("IDS_CMS_ACCESS_DOOR_ERROR");
                case LOG_TYPE.AC_BIOMETRIC_ERROR: return Language.GetInstance().GetText("IDS_CMS_BIO_ERROR");
                case LOG_TYPE.AC_DURESS_ALARM: return Language.GetInstance().GetText("IDS_CMS_DURESS_ALARM");
                case LOG_TYPE.AC_ARM: return Language.GetInstance().GetText("IDS_CMS_ACCESS_ARM");
                case LOG_TYPE.AC_DISARM: return Language.GetInstance().GetText("IDS_CMS_ACCESS_DISARM");
                case LOG_TYPE.AC_OVERTIME_DOOR_OPENED: return Language.GetInstance().GetText("IDS_CMS_OVERTIME_DOOR_OPENED");
                case LOG_TYPE.AC_OVERTIME_DOOR_CLOSED: return Language.GetInstance().GetText("IDS_CMS_OVERTIME_DOOR_CLOSED");
                case LOG_TYPE.AC_FORCED_DOOR_OPENED: return Language.GetInstance().GetText("IDS_CMS_FORCED_DOOR_OPENED");
                case LOG_TYPE.AC_2Men_TIME: return Language.GetInstance().GetText("IDS_CMS_2MEN_TIMEOUT");
                case LOG_TYPE.AC_ACCESS_TRIAL_WHILE_ARMED: return Language.GetInstance().GetText("IDS_CMS_ACCESS_TRIAL_WHILE_ARMED");
                case LOG_TYPE.AC_IO_STATUS_CHANGE: return Language.GetInstance().GetText("IDS_CMS_AC_IO_STATUS_CHANGE");

                case LOG_TYPE.WAC_GRANT_ACCESS_EXTENDED: return Language.GetInstance().GetText("IDS_CMS_WAC_GRANT_ACCESS_EXTENDED");
                case LOG_TYPE.WAC_GRANT_ELEVATOR_ACCESS: return Language.GetInstance().GetText("IDS_CMS_WAC_GRANT_ELEVATOR_ACCESS");                
                case LOG_TYPE.WAC_DENY_ACCESS_UNKNOWN_READER: return Language.GetInstance().GetText("IDS_CMS_WAC_DENY_ACCESS_UNKNOWN_READER");                
                case LOG_TYPE.WAC_DENY_ACCESS_CARDORPIN_DELETED: return Language.GetInstance().GetText("IDS_CMS_WAC_DENY_ACCESS_CARDORPIN_DELETED");                
                case LOG_TYPE.WAC_DENY_ACCESS_DOOR_GROUP_OR_SCHEDULE_NOT_CONFIGURED: return Language.GetInstance().GetText("IDS_CMS_WAC_DENY_ACCESS_DOOR_GROUP_OR_SCHEDULE_NOT_CONFIGURED");
                case LOG_TYPE.WAC_DENY_ACCESS_CARD_NOT_ACTIVE: return Language.GetInstance().GetText("IDS_CMS_WAC_DENY_ACCESS_CARD_NOT_ACTIVE");                
                case LOG_TYPE.WAC_ANTIPASSBACK_VIOLATED: return Language.GetInstance().GetText("IDS_CMS_WAC_ANTIPASSBACK_VIOLATED");                
                case LOG_TYPE.WAC_REX_SWITCH_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_REX_SWITCH_SIGNAL_OCCURED");                
                case LOG_TYPE.WAC_REX_SWITCH_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_REX_SWITCH_SIGNAL_RELEASED");                
                case LOG_TYPE.WAC_REX_SWITCH_ALARAM_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_REX_SWITCH_ALARAM_OCCURED");                
                case LOG_TYPE.WAC_REX_SWITCH_ALARAM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_REX_SWITCH_ALARAM_CLEARED");                
                case LOG_TYPE.WAC_DOOR_SWITCH_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_DOOR_SWITCH_SIGNAL_OCCURED");                
                case LOG_TYPE.WAC_DOOR_SWITCH_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_DOOR_SWITCH_SIGNAL_RELEASED");                
                case LOG_TYPE.WAC_DOOR_SWITCH_ALARAM_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_DOOR_SWITCH_ALARAM_OCCURED");                
                case LOG_TYPE.WAC_DOOR_SWITCH_ALARAM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_DOOR_SWITCH_ALARAM_CLEARED");                
                case LOG_TYPE.WAC_DOOR_FORCED_ALARAM_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_DOOR_FORCED_ALARAM_RELEASED");                
                case LOG_TYPE.WAC_ACCESS_GRANTED_ROLE_BASED: return Language.GetInstance().GetText("IDS_CMS_WACS_ACCESS_GRANTED_ROLE_BASED");
                case LOG_TYPE.WAC_ACCESS_DENIED_ROLE_BASED_ACCESS_RULE: return Language.GetInstance().GetText("IDS_CMS_WACS_ACCESS_DENIED_ROLE_BASED_ACCESS_RULE");
                case LOG_TYPE.WAC_ACCESS_DENIED_ROLE_SEQUENCE_VIOLATION: return Language.GetInstance().GetText("IDS_CMS_WACS_ACCESS_DENIED_ROLE_SEQUENCE_VIOLATION");

                case LOG_TYPE.ID_BURGLARY_ALARM: return Language.GetInstance().GetText("IDS_CMS_BURGLARY_ALARM");
                // INTRUSION_DETECT returns IDS_CMS_ID_SYSTEM here; the description method has no
                // case for it.
                case LOG_TYPE.INTRUSION_DETECT: return Language.GetInstance().GetText("IDS_CMS_ID_SYSTEM");

                // The intercom names are fixed strings; STENTOFON gets Stentofon here but INTERCOM
                // as its description.
                case LOG_TYPE.STENTOFON: return "Stentofon";
                case LOG_TYPE.STNT_STATION_FREE: return "INTERCOM FREE";
                case LOG_TYPE.STNT_STATION_BUSY: return "INTERCOM BUSY";
                case LOG_TYPE.STNT_CALL_REQUEST: return "INTERCOM CALL REQUEST";
                case LOG_TYPE.STNT_CALL_CONNECT: return "INTERCOM CONNECT";
                case LOG_TYPE.STNT_CALL_DISCONNECT: return "INTERCOM DISCONNECT";
                case LOG_TYPE.STNT_IO_STATUS_CHANGE: return "INTERCOM STATUS CHANGE";

                // The two VA zone names are fixed English strings and the description method has
                // no case for them.
                case LOG_TYPE.VA_ZONE_DWELLTIME: return "VA Dwell Time";
                case LOG_TYPE.VA_ZONE_OCCUPANCY: return "VA Occupancy";

                // Both EPOS types return the same name, so only their descriptions differ.
                case LOG_TYPE.EPOS: return "EPOS";
                case LOG_TYPE.EPOS_OCCUR: return "EPOS";

                // Only four of the five ANPR types have a case here; ANPR_EVENT falls through and
                // gets the empty name.
                case LOG_TYPE.ANPR_NR: return Language.GetInstance().GetText("IDS_CMS_ANPR_UNREGISTERED");
                case LOG_TYPE.ANPR_WL: return Language.GetInstance().GetText("IDS_CMS_ANPR_REGISTERED");
                case LOG_TYPE.ANPR_BL: return Language.GetInstance().GetText("IDS_CMS_ANPR_RESTRICTED_VEHICLE");
                case LOG_TYPE.ANPR_TP: return Language.GetInstance().GetText("IDS_CMS_ANPR_TEMP_REGISTERED_CAR");
            }

            // Reached for any type without a case above; the empty string, not null, is what gets
            // stored as the name.
            return "";
        }

        /// <summary>
        /// Maps a log type to its default description text, built the same way as the names but
        /// often from different keys or with extra detail. The result is stored by the
        /// nine-argument Add and by RefreshLanguage only while the entry's default-description flag
        /// is true.
        /// </summary>
        public string GetDefaultEventDescription(LOG_TYPE nLogType)
        {
            // Types without a case, among them AC_DOOR, INTRUSION_DETECT and the VA zone types,
            // fall through to the empty string.
            switch (nLogType)
            {
                case LOG_TYPE.USER: return Language.GetInstance().GetText("IDS_CMS_USER");
                case LOG_TYPE.LOG_IN: return Language.GetInstance().GetText("IDS_CMS_LOG_LOGIN");
                case LOG_TYPE.LOG_OUT: return Language.GetInstance().GetText("IDS_CMS_LOG_LOGOUT");
                case LOG_TYPE.USER_CHANGE_DISK_SETTING: return  Language.GetInstance().GetText("IDS_CMS_USER_CHANGE_DISK_SETTING");
                case LOG_TYPE.USER_CHANGE_CAMERA_RECORD_SETTING: return Language.GetInstance().GetText("IDS_CMS_USER_CHANGE_CAMERA_RECORD_SETTING");
                case LOG_TYPE.LOGIN_FAIL: return Language.GetInstance().GetText("IDS_CMS_LOG_LOGIN_FAIL");
                case LOG_TYPE.USER_LOCK: return Language.GetInstance().GetText("IDS_CMS_LOG_LOGIN_LOCK");
                // The permission and USERTYPE cases return their member names as fixed strings,
                // while their names come from localized keys.
                case LOG_TYPE.USER_NO_PERMISSION: return "USER_NO_PERMISSION";
                case LOG_TYPE.USERTYPE_CREATE_OBJECT: return "USERTYPE_CREATE_OBJECT";
                case LOG_TYPE.USERTYPE_UPDATE_OBJECT: return "USERTYPE_UPDATE_OBJECT";
                case LOG_TYPE.USERTYPE_DELETE_OBJECT: return "USERTYPE_DELETE_OBJECT";
                case LOG_TYPE.UI_LOCK: return Language.GetInstance().GetText("IDS_CMS_UILOCK");
                case LOG_TYPE.USER_LIVE_MONITORING_BY_LAYOUT: return Language.GetInstance().GetText("IDS_CMS_USER_LIVE_MONITORING_BY_LAYOUT");
                case LOG_TYPE.SYSTEM: return Language.GetInstance().GetText("IDS_CMS_SYSTEM");
                case LOG_TYPE.SYSTEM_START: return Language.GetInstance().GetText("IDS_CMS_LOG_SYSTEM_START");
                case LOG_TYPE.SYSTEM_STOP: return Language.GetInstance().GetText("IDS_CMS_LOG_SYSTEM_STOP");
                case LOG_TYPE.CONFIG_ENTER: return Language.GetInstance().GetText("IDS_CMS_LOG_SYSTEM_ENTER");
                case LOG_TYPE.CONFIG_EXIT: return Language.GetInstance().GetText("IDS_CMS_LOG_SYSTEM_LEAVE");
                // This key differs from the one the name method uses for CONFIG_INITIALIZE, so the
                // name and description for the same type can read differently.
                case LOG_TYPE.CONFIG_INITIALIZE: return Language.GetInstance().GetText("IDS_CMS_LOG_SYTEM_INIT");
                case LOG_TYPE.CONFIG_IMPORT: return Language.GetInstance().GetText("IDS_CMS_LOG_SYSTEM_CONFIG_IMPORT");
                case LOG_TYPE.CONFIG_EXPORT: return Language.GetInstance().GetText("IDS_CMS_LOG_SYSTEM_CONFIG_EXPORT");
                // Fixed English text, unaffected by the current language.
                case LOG_TYPE.COMPOSITE_EVENT: return "Composite Event";
                case LOG_TYPE.SYSTEM_MESSAGE_EVENT: return Language.GetInstance().GetText("IDS_CMS_SYSTEM");
                case LOG_TYPE.CHANNEL_EXPIRATION: return Language.GetInstance().GetText("IDS_CMS_LOG_TYPE_CHANNEL_EXPIRATIOIN");
                case LOG_TYPE.SERVER_REGISTER: return Language.GetInstance().GetText("IDS_CMS_GIS_SERVER_REGISTER");
                case LOG_TYPE.SERVER_MODIFICATION: return Language.GetInstance().GetText("IDS_CMS_SERVER_MODIFY");
                case LOG_TYPE.SERVER_UNREGISTER: return Language.GetInstance().GetText("IDS_CMS_SERVER_UNREGISTER");
                case LOG_TYPE.DEVICE_REGISTER: return Language.GetInstance().GetText("IDS_CMS_DEVICE_REGISTER");
                case LOG_TYPE.DEVICE_MODIFICATION: return Language.GetInstance().GetText("IDS_CMS_DEVICE_MODIFY");
                case LOG_TYPE.DEVICE_UNREGISTER: return Language.GetInstance().GetText("IDS_CMS_DEVICE_DELETE");
                case LOG_TYPE.CAMERA_REGISTER: return Language.GetInstance().GetText("IDS_CMS_CAMERA_REGISTER");
                case LOG_TYPE.CAMERA_MODIFICATION: return Language.GetInstance().GetText("IDS_CMS_CAMERA_MODIFY");
                case LOG_TYPE.CAMERA_UNREGISTER: return Language.GetInstance().GetText("IDS_CMS_DELETE_CAMERA");
                // The device group entry returns an explicit empty description, the same result as
                // the fall-through at the end.
                case LOG_TYPE.DEVICE: return "";
                case LOG_TYPE.CONNECT: return Language.GetInstance().GetText("IDS_CMS_LOG_CONNECT");
                case LOG_TYPE.DISCONNECT: return Language.GetInstance().GetText("IDS_CMS_LOG_DISCONNECT");
                // Disk full and disk fail descriptions come from IDS_CMS_LOG_ keys, not the keys
                // the name method uses.
                case LOG_TYPE.DISK_FULL: return Language.GetInstance().GetText("IDS_CMS_LOG_DISKFULL");
                case LOG_TYPE.DISK_FAIL: return Language.GetInstance().GetText("IDS_CMS_LOG_DISKFAIL");
                // HDD error and count change use separate _DESCRIPTION keys, so the description
                // can carry longer text than the name.
                case LOG_TYPE.HDD_ERROR: return Language.GetInstance().GetText("IDS_CMS_EVENT_HDD_ERROR_DESCRIPTION");
                case LOG_TYPE.HDD_COUNT_CHANGED: return Language.GetInstance().GetText("IDS_CMS_EVENT_HDD_COUNT_CHANGE_DESCRIPTION");
                case LOG_TYPE.MS_HDD_ALLOC: return Language.GetInstance().GetText("IDS_CMS_LOG_REC_HDD_ALLOC");
                case LOG_TYPE.MS_HDD_DEALLOC: return Language.GetInstance().GetText("IDS_CMS_LOG_REC_HDD_DEALLOC");
                case LOG_TYPE.RECORD_START: return Language.GetInstance().GetText("IDS_CMS_LOG_RECORDINGSTART");
                case LOG_TYPE.RECORD_STOP: return Language.GetInstance().GetText("IDS_CMS_LOG_RECORDINGEND");
                // Backup start and stop descriptions each come from a single key, while the names
                // are built by joining two texts.
                case LOG_TYPE.BACKUP_START: return Language.GetInstance().GetText("IDS_CMS_LOG_BACKUPSTART");
                case LOG_TYPE.BACKUP_STOP: return Language.GetInstance().GetText("IDS_CMS_LOG_BACKUPEND");
                case LOG_TYPE.MEDIA_COVERT: return Language.GetInstance().GetText("IDS_CMS_COVERT");
                case LOG_TYPE.CAMERA_OFF: return Language.GetInstance().GetText("IDS_CMS_CAMEAR_OFF");
                case LOG_TYPE.NO_HDD: return Language.GetInstance().GetText("IDS_CMS_NO_HDD");
                case LOG_TYPE.BEING_UPDATED: return Language.GetInstance().GetText("IDS_CMS_BEING_UPDATE");
                case LOG_TYPE.RECORDING_FILTERING_START: return string.Format("{0} {1}", Language.GetInstance().GetText("IDS_CMS_RECORD_FILTERING"), Language.GetInstance().GetText("IDS_CMS_START"));
                case LOG_TYPE.RECORDING_FILTERING_END: return string.Format("{0} {1}", Language.GetInstance().GetText("IDS_CMS_RECORD_FILTERING"), Language.GetInstance().GetText("IDS_CMS_STOP"));
                // Both fan cases return explicit empty descriptions.
                case LOG_TYPE.FAN_STATUS_FAIL: return "";
                case LOG_TYPE.FAN_STATUS_RECOVER: return "";
                case LOG_TYPE.BATTERY_FAIL: return Language.GetInstance().GetText("IDS_CMS_BATTERY_FAIL");
                case LOG_TYPE.NETWORK_TRAFFIC_OVERFLOW: return Language.GetInstance().GetText("IDS_CMS_NETWORK_TRAFFIC_OVERFLOW");
                case LOG_TYPE.NETWORK_TRAFFIC_RECOVER: return Language.GetInstance().GetText("IDS_CMS_NETWORK_TRAFFIC_RECOVERED");
                case LOG_TYPE.OVERWRITE_DECODING: return Language.GetInstance().GetText("IDS_CMS_OVERWRITE_DECODING");
                case LOG_TYPE.SYSTEM_SHUTDOWN: return Language.GetInstance().GetText("IDS_CMS_SYSTEM_SHUTDOWN");
                case LOG_TYPE.REBOOT_MANUALLY: return Language.GetInstance().GetText("IDS_CMS_REBOOT_MANUALLY");
                case LOG_TYPE.REBOOT_UPGRADE: return Language.GetInstance().GetText("IDS_CMS_REBOOT_UPGRADE");
                // The failure text is followed by the device text in parentheses, which separates
                // this entry from CAMERA_CONNECT_FAIL, whose description ends with camera text.
                case LOG_TYPE.DEVICE_CONNECT_FAIL: return string.Format("{0}({1})", Language.GetInstance().GetText("IDS_CMS_MSG_FAIL_CONNECTION"), Language.GetInstance().GetText("IDS_CMS_DEVICE"));
                case LOG_TYPE.POWER_FAIL: return Language.GetInstance().GetText("IDS_CMS_POWER_FAIL");
                case LOG_TYPE.POWER_RECOVERY: return Language.GetInstance().GetText("IDS_CMS_POWER_RECOVER");
                case LOG_TYPE.NETWORK_FAIL: return Language.GetInstance().GetText("IDS_CMS_NETWORK_ERROR");
                case LOG_TYPE.NETWORK_RECOVERY: return Language.GetInstance().GetText("IDS_CMS_NW_RECOVER");
                case LOG_TYPE.SERVER_SERVICE_START: return Language.GetInstance().GetText("IDS_CMS_SERVICE_START");
                case LOG_TYPE.SERVER_SERVICE_STOP: return Language.GetInstance().GetText("IDS_CMS_SERVICE_STOP");
                // SYSTEM_TIME_CHANGED uses a different key here than in the name method.
                case LOG_TYPE.SYSTEM_TIME_CHANGED: return Language.GetInstance().GetText("IDS_CMS_SYSTEM_TIME_CHANGED");
                case LOG_TYPE.SYSTEM_RESTART: return Language.GetInstance().GetText("IDS_CMS_SCHEDULE_SYSTEM_RESTART");
                case LOG_TYPE.SYSTEM_RESET: return Language.GetInstance().GetText("IDS_CMS_SYSTEM_RESET");
                // PROFILE_CHANGED, DISK_ADD and DISK_ERASE get localized descriptions here
                // although their names are fixed member-name strings.
                case LOG_TYPE.PROFILE_CHANGED: return Language.GetInstance().GetText("IDS_CMS_VIDEO_PROFILE_CHANGED_VIDEO_SOURCE");
                case LOG_TYPE.DISK_ADD: return Language.GetInstance().GetText("IDS_CMS_ADD_DISK");
                case LOG_TYPE.DISK_ERASE: return Language.GetInstance().GetText("IDS_CMS_REMOVE_DISK");
                // Enum ToString returns the member name, so the description is the fixed string
                // RECORD_FAIL in every language.
                case LOG_TYPE.RECORD_FAIL: return LOG_TYPE.RECORD_FAIL.ToString();
                // The throughput description comes from an IDS_CMS_HA_ key, while the name uses
                // IDS_CMS_DISK_THROUGHPUT_EXCEEDED.
                case LOG_TYPE.DISK_THROUGHPUT_EXCEEDED: return Language.GetInstance().GetText("IDS_CMS_HA_DISK_THROUGHPUT_EXCEEDED");
                case LOG_TYPE.ARB_FAILED: return Language.GetInstance().GetText("IDS_CMS_ARB_FAILED");
                case LOG_TYPE.ARB_FAILED_NO_RESPONSE: return Language.GetInstance().GetText("IDS_CMS_ARB_FAILED_NO_RESPONSE");
                case LOG_TYPE.ARB_FAILED_NO_BACKUP_DATA: return Language.GetInstance().GetText("IDS_CMS_ARB_FAILED_NO_BACKUP_DATA");
                case LOG_TYPE.ARB_FAILED_DISK_FULL: return Language.GetInstance().GetText("IDS_CMS_ARB_FAILED_DISK_FULL");
                case LOG_TYPE.ARB_FAILED_NO_SERVICE: return Language.GetInstance().GetText("IDS_CMS_ARB_FAILED_NO_SERVICE");
                case LOG_TYPE.ARB_FAILED_DEVICE_DISCONNECT: return string.Format("{0}({1})", Language.GetInstance().GetText("IDS_CMS_ARB_FAILED"), Language.GetInstance().GetText("IDS_CMS_DISCONNECTED"));
                case LOG_TYPE.RAID_MODE_ENABLE: return Language.GetInstance().GetText("IDS_CMS_RAID_MODE_ENABLE");
                case LOG_TYPE.RAID_MODE_DISABLE: return Language.GetInstance().GetText("IDS_CMS_RAID_MODE_DISABLE");
                case LOG_TYPE.RAID_SETUP_CHANGE: return Language.GetInstance().GetText("IDS_CMS_RAID_SETUP_CHANGE");
                case LOG_TYPE.RAID_BUILD_CANCEL: return Language.GetInstance().GetText("IDS_CMS_RAID_BUILD_CANCEL");
                case LOG_TYPE.RAID_BUILD_FAIL: return Language.GetInstance().GetText("IDS_CMS_RAID_BUILD_FAIL");
                case LOG_TYPE.RAID_REBUILD_START: return Language.GetInstance().GetText("IDS_CMS_RAID_REBUILD_STRART");
                case LOG_TYPE.RAID_REBUILD_END: return Language.GetInstance().GetText("IDS_CMS_RAID_REBUILD_END");
                case LOG_TYPE.RAID_REBUILD_FAIL: return Language.GetInstance().GetText("IDS_CMS_RAID_REBUILD_FAIL");
                case LOG_TYPE.RAID_DEGRADED: return Language.GetInstance().GetText("IDS_CMS_RAID_DEGRADED");
                case LOG_TYPE.RAID_ERROR: return Language.GetInstance().GetText("IDS_CMS_RAID_ERR");
                case LOG_TYPE.ISCSI_CONNECTED: return Language.GetInstance().GetText("IDS_CMS_ISCSI_CONNECTED");
                case LOG_TYPE.ISCSI_DISCONNECTED: return Language.GetInstance().GetText("IDS_CMS_ISCSI_DISCONNECTED");
                case LOG_TYPE.RAID_DEVICE_ADD_FAIL: return Language.GetInstance().GetText("IDS_CMS_RAID_DEVICE_ADD_FAIL");
                case LOG_TYPE.RAID_DEVICE_ADD: return Language.GetInstance().GetText("IDS_CMS_RAID_DEVICE_ADD");
                case LOG_TYPE.RAID_REC_RESTRICTION: return Language.GetInstance().GetText("IDS_CMS_RAID_REC_RESTRICTION");
                case LOG_TYPE.HDD_FORMAT: return Language.GetInstance().GetText("IDS_CMS_HDD_FORMAT");
                // The dual-power descriptions use _DESCRIPTION keys, separate from the name keys.
                case LOG_TYPE.DUAL_POWER_STATUS_FAIL: return Language.GetInstance().GetText("IDS_CMS_DUAL_POWER_FAIL_DESCRIPTION");
                case LOG_TYPE.DUAL_POWER_STATUS_RECOVERED: return Language.GetInstance().GetText("IDS_CMS_DUAL_POWER_RECOVER_DESCRIPTION");
                case LOG_TYPE.TEMPERATURE_CHANGE_DETECTION_OCCUR: return Language.GetInstance().GetText("IDS_CMS_TEMPERATURE_CHANGE_DETECTION");
                case LOG_TYPE.SHOCK_DETECTION_OCCUR: return Language.GetInstance().GetText("IDS_CMS_SHOCK_DETECTION");
                // The bandwidth descriptions drop the _EVENTNAME suffix the name keys carry, so
                // name and description read differently.
                case LOG_TYPE.WARNING_RECV_BW_OVERLOAD: return Language.GetInstance().GetText("IDS_CMS_RECV_BW_OVERLOAD");
                case LOG_TYPE.WARNING_SEND_BW_OVERLOAD: return Language.GetInstance().GetText("IDS_CMS_WARNING_SEND_BW_OVERLOAD");
                // The camera group entry returns an explicit empty description.
                case LOG_TYPE.CAMERA: return "";
                case LOG_TYPE.MOTION_DETECT: return Language.GetInstance().GetText("IDS_CMS_LOG_MOTION");
                case LOG_TYPE.AUDIO_DETECTION: return Language.GetInstance().GetText("IDS_CMS_AUDIO_DETECT");
                case LOG_TYPE.VIDEO_LOSS: return Language.GetInstance().GetText("IDS_CMS_VIDEO_LOSS");
                case LOG_TYPE.IV_DETECT: return Language.GetInstance().GetText("IDS_CMS_IV");
                case LOG_TYPE.IV_PASSING: return Language.GetInstance().GetText("IDS_CMS_PASSING");
                case LOG_TYPE.IV_ENTERING: return Language.GetInstance().GetText("IDS_CMS_ENTERING");
                case LOG_TYPE.IV_EXITING: return Language.GetInstance().GetText("IDS_CMS_EXTING");
                case LOG_TYPE.IV_DISAPPEARING: return string.Format("{0}/{1}", Language.GetInstance().GetText("IDS_CMS_APPEARING"), Language.GetInstance().GetText("IDS_CMS_DISAPPEARING"));
                case LOG_TYPE.IV_SCENE_CHANGE: return Language.GetInstance().GetText("IDS_CMS_SCENE_CHANGE");
                case LOG_TYPE.IV_TRACKING: return Language.GetInstance().GetText("IDS_CMS_AUTOTRACKING");
                case LOG_TYPE.IV_FACE_DETECTING: return Language.GetInstance().GetText("IDS_CMS_FACE_DETECTING");
                // Failure text followed by camera text in parentheses, the counterpart of the
                // device version above.
                case LOG_TYPE.CAMERA_CONNECT_FAIL: return string.Format("{0}({1})", Language.GetInstance().GetText("IDS_CMS_MSG_FAIL_CONNECTION"), Language.GetInstance().GetText("IDS_CMS_CAMERA"));
                case LOG_TYPE.CAMERA_CONNECT: return Language.GetInstance().GetText("IDS_CMS_CAMERA_CONNECT");
                case LOG_TYPE.CAMERA_DISCONNECT: return Language.GetInstance().GetText("IDS_CMS_CAMERA_DISCONNECT");
                case LOG_TYPE.ARB_START: return string.Format("{0} {1}", Language.GetInstance().GetText("IDS_CMS_AUTO_RECOVERY_BACKUP"), Language.GetInstance().GetText("IDS_CMS_START"));
                case LOG_TYPE.ARB_STOP: return string.Format("{0} {1}", Language.GetInstance().GetText("IDS_CMS_AUTO_RECOVERY_BACKUP"), Language.GetInstance().GetText("IDS_CMS_SUCCEED"));
                // LOW_REC_FPS_OCCUR uses the key without _EVENTNAME, unlike its name.
                case LOG_TYPE.LOW_REC_FPS_OCCUR: return Language.GetInstance().GetText("IDS_CMS_LOW_REC_FPS_OCCUR");
                case LOG_TYPE.USER_CAMERA_CAPTURE: return Language.GetInstance().GetText("IDS_CMS_CAMERA_SAVE");
                case LOG_TYPE.USER_CAMERA_PRINT: return Language.GetInstance().GetText("IDS_CMS_CAMERA_PRINTLOG");
                case LOG_TYPE.USER_CAMERA_BACKUP_START: return Language.GetInstance().GetText("IDS_CMS_CAMERA_BACKUP_START");
                case LOG_TYPE.USER_CAMERA_BACKUP_END: return Language.GetInstance().GetText("IDS_CMS_CAMERA_BACKUP_END");
                case LOG_TYPE.USER_CAMERA_LOCALRECORDING_START: return Language.GetInstance().GetText("IDS_CMS_LOCAL_RECORDING_START");
                case LOG_TYPE.USER_CAMERA_LOCALRECORDING_END: return Language.GetInstance().GetText("IDS_CMS_LOCAL_RECORDING_END");
                case LOG_TYPE.USER_CAMERA_PTZ: return Language.GetInstance().GetText("IDS_CMS_PTZ_CONTROLLOG");
                case LOG_TYPE.NO_SDCARD: return Language.GetInstance().GetText("IDS_CMS_NO_SDCARD");
                case LOG_TYPE.SD_CARD_STORAGE_ERR: return Language.GetInstance().GetText("IDS_CMS_SD_CARD_STORAGE_ERR");
                case LOG_TYPE.SD_CARD_RECORDING_ERR: return Language.GetInstance().GetText("IDS_CMS_SD_CARD_RECORDING_ERR");
                case LOG_TYPE.SD_CARD_ADD: return Language.GetInstance().GetText("IDS_CMS_SD_CARD_ADD");
                case LOG_TYPE.SD_CARD_REMOVE: return Language.GetInstance().GetText("IDS_CMS_SD_CARD_REMOVE");
                case LOG_TYPE.SD_CARD_FORMAT: return Language.GetInstance().GetText("IDS_CMS_SD_CARD_FORMAT");
                case LOG_TYPE.NAS_FORMAT: return Language.GetInstance().GetText("IDS_CMS_SD_NAS_FORMAT");
                case LOG_TYPE.NAS_FAIL: return Language.GetInstance().GetText("IDS_CMS_SD_NAS_FAIL");
                case LOG_TYPE.NAS_FULL: return Language.GetInstance().GetText("IDS_CMS_SD_NAS_FULL");
                case LOG_TYPE.NAS_CONNECT: return Language.GetInstance().GetText("IDS_CMS_SD_NAS_CONNECT");
                case LOG_TYPE.NAS_DISCONNECT: return Language.GetInstance().GetText("IDS_CMS_SD_NAS_DISCONNECT");
                case LOG_TYPE.SDCARD_FAIL: return Language.GetInstance().GetText("IDS_CMS_SDCARD_FAIL");
                case LOG_TYPE.SDCARD_FULL: return Language.GetInstance().GetText("IDS_CMS_SDCARD_FULL");
                case LOG_TYPE.DEFOCUSED: return Language.GetInstance().GetText("IDS_CMS_DEFOCUSED");
                // These analytics descriptions are fixed English phrases without the Agent Vi tag
                // the names carry.
                case LOG_TYPE.MOVING_PERSON_DETECTED: return "Moving person detected";
                case LOG_TYPE.PERSON_CROSSING_LINE_DETECTED: return "Person crossing line detected";
                case LOG_TYPE.VEHICLE_MOTION_DETECTED: return "Vehicle motion detected";
                case LOG_TYPE.VEHICLE_CROSSING_LINE_DETECTED: return "Vehicle crossing line detected";
                case LOG_TYPE.SUSPICIOUS_OBJECT_DETECTED: return "Suspicious object detected";
                case LOG_TYPE.STOPPED_VEHICLE_DETECTED: return "Stopped vehicle detected";
                case LOG_TYPE.REMOVAL_OF_PROTECTED_ASSET_DETECTED: return "Removal of protected asset detected";
                case LOG_TYPE.TAILGATING_PERSON_DETECTED: return "Tailgating person detected";
                case LOG_TYPE.TAILGATING_VEHICLE_DETECTED: return "Tailgating vehicle detected";
                // Grouped people keeps only the Occupancy tag here.
                case LOG_TYPE.GROUPED_PEOPLE_DETECTED: return "Grouped people detected(Occupancy)";
                case LOG_TYPE.LOITERING_PERSON_DETECTED: return "Loitering person detected";
                case LOG_TYPE.DENSELY_CROWDED_AREA_DETECTED: return "Densely crowded area detected";
                // Scene-quality descriptions keep only the VQM tag.
                case LOG_TYPE.CAMERA_SCENE_SATURATED: return "Camera scene saturated(VQM)";
                case LOG_TYPE.CAMERA_SCENE_TOO_DARK: return "Camera scene too dark(VQM)";
                case LOG_TYPE.CAMERA_SCENE_BLOCKED: return "Camera scene blocked(VQM)";
                case LOG_TYPE.COMMUNICATIONS_WITH_VI_AGENT_DOWN: return "Communications with Vi-Agent down(VQM)";
                case LOG_TYPE.VIDEO_TRANSMISSION_TERMINATED: return "Video transmission terminated(VQM)";
                case LOG_TYPE.RULE_FAILED_TO_DETECT_WITHIN_SPECIFIED_TIME: return "Rule failed to detect within specified time";
                case LOG_TYPE.LOW_FRAME_RATE: return "Low frame rate(VQM)";
                case LOG_TYPE.TRAFFIC_CONGESTION_DETECTED: return "Traffic congestion detected";
                case LOG_TYPE.END_OF_TRAFFIC_CONGESTION: return "End of traffic congestion";
                case LOG_TYPE.OBJECT_LIGHTING_DETECTED: return "Object lighting detected";
                case LOG_TYPE.IV_INTRUSION: return Language.GetInstance().GetText("IDS_CMS_INTRUSION");
                case LOG_TYPE.IV_LOITERING: return Language.GetInstance().GetText("IDS_CMS_LOITERING");
                case LOG_TYPE.FOG_DETECTION: return Language.GetInstance().GetText("IDS_CMS_FOG_DETECTION");
                case LOG_TYPE.AUDIO_ANALYTICS_SCREAM: return string.Format("{0}", Language.GetInstance().GetText("IDS_CMS_SCREAM"));
                case LOG_TYPE.AUDIO_ANALYTICS_GUNSHOT: return string.Format("{0}", Language.GetInstance().GetText("IDS_CMS_GUNSHOT"));
                case LOG_TYPE.AUDIO_ANALYTICS_EXPLOSION: return string.Format("{0}", Language.GetInstance().GetText("IDS_CMS_EXPLOSION"));
                case LOG_TYPE.AUDIO_ANALYTICS_GLASSBREACK: return string.Format("{0}", Language.GetInstance().GetText("IDS_CMS_GLASSBREAK"));

                case LOG_TYPE.USER_CAMERA_PLAYBACK_START: return Language.GetInstance().GetText("IDS_CMS_PLAYBACK_START");
                case LOG_TYPE.USER_CAMERA_PLAYBACK_STOP: return Language.GetInstance().GetText("IDS_CMS_PLAYBACK_STOP");
                case LOG_TYPE.USER_CAMERA_PLAYBACK_CONTROL: return Language.GetInstance().GetText("IDS_CMS_PLAYBACK_CONTROL");
                case LOG_TYPE.BODY_TEMPERATURE_DETECTION_OCCUR: return Language.GetInstance().GetText("IDS_CMS_BODY_TEMPERATURE_DETECTION");
                case LOG_TYPE.USER_CAMERA_LIVE_START: return Language.GetInstance().GetText("IDS_CMS_USER_CAMERA_LIVE_START");
                case LOG_TYPE.USER_CAMERA_LIVE_STOP: return Language.GetInstance().GetText("IDS_CMS_USER_CAMERA_LIVE_STOP");
                case LOG_TYPE.OCCUPANCY_MONITORING_OVER: return Language.GetInstance().GetText("IDS_CMS_OCCUPANCY_MONITORING_OVER");
                case LOG_TYPE.OCCUPANCY_MONITORING_UNDER: return Language.GetInstance().GetText("IDS_CMS_OCCUPANCY_MONITORING_UNDER");
                case LOG_TYPE.OBJECT_DETECTION_OCCUR_PERSON: return Language.GetInstance().GetText("IDS_CMS_OBJECT_DETECTION_OCCUR_PERSON");
                case LOG_TYPE.OBJECT_DETECTION_OCCUR_VEHICLE: return Language.GetInstance().GetText("IDS_CMS_OBJECT_DETECTION_OCCUR_VEHICLE");
                case LOG_TYPE.OBJECT_DETECTION_OCCUR_FACE: return Language.GetInstance().GetText("IDS_CMS_OBJECT_DETECTION_OCCUR_FACE");
                case LOG_TYPE.OBJECT_DETECTION_OCCUR_LICENSEPLATE: return Language.GetInstance().GetText("IDS_CMS_OBJECT_DETECTION_OCCUR_LICENSEPLATE");
                case LOG_TYPE.MASK_DETECTION_OCCUR: return Language.GetInstance().GetText("IDS_CMS_MASK_DETECTION_OCCUR");

                // SENSOR and ALARM_IN share IDS_CMS_SENSOR for the description as well as the
                // name.
                case LOG_TYPE.SENSOR: return Language.GetInstance().GetText("IDS_CMS_SENSOR");
                case LOG_TYPE.ALARM_IN: return Language.GetInstance().GetText("IDS_CMS_SENSOR");
                case LOG_TYPE.ALARM_OUT: return Language.GetInstance().GetText("IDS_CMS_ALARM_OUT");
                case LOG_TYPE.ALARM_OUT_ON: return Language.GetInstance().GetText("IDS_CMS_ALARM_OUT_ON");
                case LOG_TYPE.ALARM_OUT_OFF: return Language.GetInstance().GetText("IDS_CMS_ALARM_OUT_OFF");
                case LOG_TYPE.ACTIVE_ACTIVE_FAILOVER: return Language.GetInstance().GetText("IDS_CMS_HA");
                case LOG_TYPE.FAILOVER_SUCCEEDED: return Language.GetInstance().GetText("IDS_CMS_FAILOVER_SUCCEEDED");
                case LOG_TYPE.FAILOVER_FAILED: return Language.GetInstance().GetText("IDS_CMS_FAILOVER_FAILED");
                case LOG_TYPE.FAILBACK_SUCCEEDED: return Language.GetInstance().GetText("IDS_CMS_FAILBACK_SUCCEEDED");
                case LOG_TYPE.FAILBACK_FAILED: return Language.GetInstance().GetText("IDS_CMS_FAILBACK_FAILED");
                case LOG_TYPE.ACCESS_CONTROL: return Language.GetInstance().GetText("IDS_CMS_ACCESS_CONTROL");
                case LOG_TYPE.AC_INPUT_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_INPUT_SIGNAL_OCCURED");
                case LOG_TYPE.AC_INPUT_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_INPUT_SIGNAL_RELEASED");
                case LOG_TYPE.AC_SYSTEM_SETUP_MODE: return Language.GetInstance().GetText("IDS_CMS_SYSTEM_SETUP_MODE");
                case LOG_TYPE.AC_INPUT_DISCONNECTED: return Language.GetInstance().GetText("IDS_CMS_INPUT_DISCONNECT");
                // The access-control door cases follow directly; there is no case for AC_DOOR
                // itself, so its description is empty.
                case LOG_TYPE.AC_ACCESS_GRANTED: return Language.GetInstance().GetText("IDS_CMS_ACCESS_GRANTED");
                case LOG_TYPE.AC_ACCESS_DENIED: return Language.GetInstance().GetText("IDS_CMS_ACCESS_DENIED");
                case LOG_TYPE.AC_INVALID_TIME_SCHEDULE: return Language.GetInstance().GetText("IDS_CMS_INVALID_TIME_SHCEDULE");
                case LOG_TYPE.AC_ANTIPASS_BACK_ENTRY: return Language.GetInstance().GetText("IDS_CMS_ANTIPASSBACK_ENTRY");
                case LOG_TYPE.AC_ANTIPASS_BACK_EXIT: return Language.GetInstance().GetText("IDS_CMS_ANTIPASSBACK_EXIT");
                case LOG_TYPE.AC_INVALID_PASSWORD: return Language.GetInstance().GetText("IDS_CMS_INVALID_PASSWORD");
                case LOG_TYPE.AC_ACCESS_DOOR_ERROR: return Language.GetInstance().GetText("IDS_CMS_ACCESS_DOOR_ERROR");
                case LOG_TYPE.AC_BIOMETRIC_ERROR: return Language.GetInstance().GetText("IDS_CMS_BIO_ERROR");
                case LOG_TYPE.AC_DURESS_ALARM: return Language.GetInstance().GetText("IDS_CMS_DURESS_ALARM");
                case LOG_TYPE.AC_ARM: return Language.GetInstance().GetText("IDS_CMS_ACCESS_ARM");
                case LOG_TYPE.AC_DISARM: return Language.GetInstance().GetText("IDS_CMS_ACCESS_DISARM");
                case LOG_TYPE.AC_OVERTIME_DOOR_OPENED: return Language.GetInstance().GetText("IDS_CMS_OVERTIME_DOOR_OPENED");
                case LOG_TYPE.AC_OVERTIME_DOOR_CLOSED: return Language.GetInstance().GetText("IDS_CMS_OVERTIME_DOOR_CLOSED");
                case LOG_TYPE.AC_FORCED_DOOR_OPENED: return Language.GetInstance().GetText("IDS_CMS_FORCED_DOOR_OPENED");
                case LOG_TYPE.AC_2Men_TIME: return Language.GetInstance().GetText("IDS_CMS_2MEN_TIMEOUT");
                case LOG_TYPE.AC_ACCESS_TRIAL_WHILE_ARMED: return Language.GetInstance().GetText("IDS_CMS_ACCESS_TRIAL_WHILE_ARMED");
                case LOG_TYPE.AC_IO_STATUS_CHANGE: return Language.GetInstance().GetText("IDS_CMS_AC_IO_STATUS_CHANGE");

                case LOG_TYPE.WAC_TAMPERSWITCH_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_TAMPERSWITCH_SIGNAL_OCCURRED");
                case LOG_TYPE.WAC_TAMPERSWITCH_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_TAMPERSWITCH_SIGNAL_RELEASED");
                case LOG_TYPE.WAC_TAMPERSWITCH_ALARM_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_TAMPERSWITCH_ALARM_OCCURRED");
                case LOG_TYPE.WAC_TAMPERSWITCH_ALARM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_TAMPERSWITCH_ALARM_CLEARED");
                case LOG_TYPE.WAC_FAILURE_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_FAILURE_SIGNAL_OCCURRED");
                case LOG_TYPE.WAC_FAILURE_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_FAILURE_SIGNAL_RELEASED");
                case LOG_TYPE.WAC_FAILURE_ALARM_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_FAILURE_ALARM_OCCURRED");
                case LOG_TYPE.WAC_FAILURE_ALARM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_FAILURE_ALARM_CLEARED");
                case LOG_TYPE.WAC_BATTERY_FAILURE_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_BATTERY_FAILURE_SIGNAL_OCCURRED");
                case LOG_TYPE.WAC_BATTERY_FAILURE_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_BATTERY_FAILURE_SIGNAL_RELEASED");
                case LOG_TYPE.WAC_BATTERY_FAILURE_ALARM_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_BATTERY_FAILURE_ALARM_OCCURRED");
                case LOG_TYPE.WAC_BATTERY_FAILURE_ALARM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_BATTERY_FAILURE_ALARM_CLEARED");
                case LOG_TYPE.WAC_ACESS_CONTROL_DEVICE_CONNECTED: return Language.GetInstance().GetText("IDS_CMS_WAC_ACESS_CONTROL_DEVICE_CONNECTED");
                case LOG_TYPE.WAC_ACESS_CONTROL_DEVICE_DISCONNECTED: return Language.GetInstance().GetText("IDS_CMS_WAC_ACESS_CONTROL_DEVICE_DISCONNECTED");
                case LOG_TYPE.WAC_INPUT_POINT_ALARM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_INPUT_POINT_ALARM_CLEARED");
                case LOG_TYPE.WAC_READER_TAMPER_OCCURRED: return Language.GetInstance().GetText("IDS_CMS_WACS_READER_TAMPER_OCCURRED");
                case LOG_TYPE.WAC_READER_TAMPER_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WACS_READER_TAMPER_RELEASED");

                case LOG_TYPE.WAC_GRANT_ACCESS_EXTENDED: return Language.GetInstance().GetText("IDS_CMS_WAC_GRANT_ACCESS_EXTENDED");
                case LOG_TYPE.WAC_GRANT_ELEVATOR_ACCESS: return Language.GetInstance().GetText("IDS_CMS_WAC_GRANT_ELEVATOR_ACCESS");
                case LOG_TYPE.WAC_DENY_ACCESS_UNKNOWN_READER: return Language.GetInstance().GetText("IDS_CMS_WAC_DENY_ACCESS_UNKNOWN_READER");
                case LOG_TYPE.WAC_DENY_ACCESS_CARDORPIN_DELETED: return Language.GetInstance().GetText("IDS_CMS_WAC_DENY_ACCESS_CARDORPIN_DELETED");
                case LOG_TYPE.WAC_DENY_ACCESS_DOOR_GROUP_OR_SCHEDULE_NOT_CONFIGURED: return Language.GetInstance().GetText("IDS_CMS_WAC_DENY_ACCESS_DOOR_GROUP_OR_SCHEDULE_NOT_CONFIGURED");
                case LOG_TYPE.WAC_DENY_ACCESS_CARD_NOT_ACTIVE: return Language.GetInstance().GetText("IDS_CMS_WAC_DENY_ACCESS_CARD_NOT_ACTIVE");
                case LOG_TYPE.WAC_ANTIPASSBACK_VIOLATED: return Language.GetInstance().GetText("IDS_CMS_WAC_ANTIPASSBACK_VIOLATED");
                case LOG_TYPE.WAC_REX_SWITCH_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_REX_SWITCH_SIGNAL_OCCURED");
                case LOG_TYPE.WAC_REX_SWITCH_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_REX_SWITCH_SIGNAL_RELEASED");
                case LOG_TYPE.WAC_REX_SWITCH_ALARAM_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_REX_SWITCH_ALARAM_OCCURED");
                case LOG_TYPE.WAC_REX_SWITCH_ALARAM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_REX_SWITCH_ALARAM_CLEARED");
                case LOG_TYPE.WAC_DOOR_SWITCH_SIGNAL_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_DOOR_SWITCH_SIGNAL_OCCURED");
                case LOG_TYPE.WAC_DOOR_SWITCH_SIGNAL_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_DOOR_SWITCH_SIGNAL_RELEASED");
                case LOG_TYPE.WAC_DOOR_SWITCH_ALARAM_OCCURED: return Language.GetInstance().GetText("IDS_CMS_WAC_DOOR_SWITCH_ALARAM_OCCURED");
                case LOG_TYPE.WAC_DOOR_SWITCH_ALARAM_CLEARED: return Language.GetInstance().GetText("IDS_CMS_WAC_DOOR_SWITCH_ALARAM_CLEARED");
                case LOG_TYPE.WAC_DOOR_FORCED_ALARAM_RELEASED: return Language.GetInstance().GetText("IDS_CMS_WAC_DOOR_FORCED_ALARAM_RELEASED");
                case LOG_TYPE.WAC_ACCESS_GRANTED_ROLE_BASED: return Language.GetInstance().GetText("IDS_CMS_WACS_ACCESS_GRANTED_ROLE_BASED");
                case LOG_TYPE.WAC_ACCESS_DENIED_ROLE_BASED_ACCESS_RULE: return Language.GetInstance().GetText("IDS_CMS_WACS_ACCESS_DENIED_ROLE_BASED_ACCESS_RULE");
                case LOG_TYPE.WAC_ACCESS_DENIED_ROLE_SEQUENCE_VIOLATION: return Language.GetInstance().GetText("IDS_CMS_WACS_ACCESS_DENIED_ROLE_SEQUENCE_VIOLATION");

                // Only the burglary alarm has a description; INTRUSION_DETECT falls through to the
                // empty string.
                case LOG_TYPE.ID_BURGLARY_ALARM: return Language.GetInstance().GetText("IDS_CMS_BURGLARY_ALARM");

                case LOG_TYPE.EPOS: return "EPOS";
                // EPOS_OCCUR has a fixed English description distinct from the EPOS group entry.
                case LOG_TYPE.EPOS_OCCUR: return "Receipt Printed";

                // STENTOFON gets INTERCOM here, while its name is Stentofon.
                case LOG_TYPE.STENTOFON: return "INTERCOM";
                case LOG_TYPE.STNT_STATION_FREE: return "INTERCOM FREE";
                case LOG_TYPE.STNT_STATION_BUSY: return "INTERCOM BUSY";
                case LOG_TYPE.STNT_CALL_REQUEST: return "INTERCOM CALL REQUEST";
                case LOG_TYPE.STNT_CALL_CONNECT: return "INTERCOM CONNECT";
                case LOG_TYPE.STNT_CALL_DISCONNECT: return "INTERCOM DISCONNECT";
                // The intercom IO description says STENTOFON IO STATUS CHANGE, while the name says
                // INTERCOM STATUS CHANGE.
                case LOG_TYPE.STNT_IO_STATUS_CHANGE: return "STENTOFON IO STATUS CHANGE";

                // ANPR_EVENT has a description here even though the name method has no case for
                // it.
                case LOG_TYPE.ANPR_EVENT: return "ANPR Event";
                // The ANPR descriptions use different keys from the ANPR names, so name and
                // description can read differently.
                case LOG_TYPE.ANPR_NR: return Language.GetInstance().GetText("IDS_CMS_UNREGISTERED_CAR");
                case LOG_TYPE.ANPR_WL: return Language.GetInstance().GetText("IDS_CMS_REGISTERED_CAR");
                case LOG_TYPE.ANPR_BL: return Language.GetInstance().GetText("IDS_CMS_BLACKLIST_CAR");
                case LOG_TYPE.ANPR_TP: return Language.GetInstance().GetText("IDS_CMS_TEMP_REGISTERED_CAR");
            }

            // Reached for any type without a case; this empty string is stored as the description
            // when the default-description flag is set.
            return "";
        }

        /// <summary>
        /// Event Table의 Language를 Event 종류별로 새로 읽어서 반영한다. (언어 변경시)
        /// </summary>
        public void RefreshLanguage()
        {
            // Each call below locks, updates and unlocks one entry on its own, so another thread
            // may see some entries already in the new language and others still in the old one
            // until the last call. Besides the types Init adds, the list names CONFIG_ENTER,
            // CONFIG_EXIT, CHANNEL_EXPIRATION, POWER_RECOVERY, RAID_MODE_ENABLE, RAID_MODE_DISABLE
            // and RAID_SETUP_CHANGE; for those the call returns false and changes nothing unless
            // an entry was added another way. A type that is not listed here keeps its old texts
            // after a language change.
            RefreshLanguage(LOG_TYPE.USER);
            RefreshLanguage(LOG_TYPE.LOG_IN);
            RefreshLanguage(LOG_TYPE.LOG_OUT);
            RefreshLanguage(LOG_TYPE.USER_CHANGE_DISK_SETTING);
            RefreshLanguage(LOG_TYPE.USER_CHANGE_CAMERA_RECORD_SETTING);
            RefreshLanguage(LOG_TYPE.LOGIN_FAIL);
            RefreshLanguage(LOG_TYPE.USER_LOCK);
            RefreshLanguage(LOG_TYPE.USER_NO_PERMISSION);
            RefreshLanguage(LOG_TYPE.USERTYPE_CREATE_OBJECT);
            RefreshLanguage(LOG_TYPE.USERTYPE_UPDATE_OBJECT);
            RefreshLanguage(LOG_TYPE.USERTYPE_DELETE_OBJECT);
            RefreshLanguage(LOG_TYPE.UI_LOCK);
            RefreshLanguage(LOG_TYPE.USER_LIVE_MONITORING_BY_LAYOUT);

            RefreshLanguage(LOG_TYPE.SYSTEM);
            RefreshLanguage(LOG_TYPE.SYSTEM_START);
            RefreshLanguage(LOG_TYPE.SYSTEM_STOP);
            // CONFIG_ENTER and CONFIG_EXIT are not added by Init, so after Init these two calls
            // return false and do nothing.
            RefreshLanguage(LOG_TYPE.CONFIG_ENTER);
            RefreshLanguage(LOG_TYPE.CONFIG_EXIT);
            RefreshLanguage(LOG_TYPE.CONFIG_INITIALIZE);
            RefreshLanguage(LOG_TYPE.CONFIG_IMPORT);
            RefreshLanguage(LOG_TYPE.CONFIG_EXPORT);
            RefreshLanguage(LOG_TYPE.COMPOSITE_EVENT);
            RefreshLanguage(LOG_TYPE.SYSTEM_MESSAGE_EVENT);
            // CHANNEL_EXPIRATION is likewise refreshed only if some caller added it; the bool
            // result of each call is ignored here.
            RefreshLanguage(LOG_TYPE.CHANNEL_EXPIRATION);

            RefreshLanguage(LOG_TYPE.SERVER_REGISTER);
            RefreshLanguage(LOG_TYPE.SERVER_MODIFICATION);
            RefreshLanguage(LOG_TYPE.SERVER_UNREGISTER);
            RefreshLanguage(LOG_TYPE.DEVICE_REGISTER);
            RefreshLanguage(LOG_TYPE.DEVICE_MODIFICATION);
            RefreshLanguage(LOG_TYPE.DEVICE_UNREGISTER);
            RefreshLanguage(LOG_TYPE.CAMERA_REGISTER);
            RefreshLanguage(LOG_TYPE.CAMERA_MODIFICATION);
            RefreshLanguage(LOG_TYPE.CAMERA_UNREGISTER);


            RefreshLanguage(LOG_TYPE.DEVICE);
            RefreshLanguage(LOG_TYPE.CONNECT);
            RefreshLanguage(LOG_TYPE.DISCONNECT);
            RefreshLanguage(LOG_TYPE.DISK_FULL);
            RefreshLanguage(LOG_TYPE.DISK_FAIL);
            RefreshLanguage(LOG_TYPE.HDD_ERROR);
            RefreshLanguage(LOG_TYPE.HDD_COUNT_CHANGED);
            RefreshLanguage(LOG_TYPE.MS_HDD_ALLOC);
            RefreshLanguage(LOG_TYPE.MS_HDD_DEALLOC);
            RefreshLanguage(LOG_TYPE.RECORD_START);
            RefreshLanguage(LOG_TYPE.RECORD_STOP);
            RefreshLanguage(LOG_TYPE.BACKUP_START);
            RefreshLanguage(LOG_TYPE.BACKUP_STOP);
            RefreshLanguage(LOG_TYPE.MEDIA_COVERT);
            RefreshLanguage(LOG_TYPE.CAMERA_OFF);
            RefreshLanguage(LOG_TYPE.NO_HDD);
            RefreshLanguage(LOG_TYPE.BEING_UPDATED);
            RefreshLanguage(LOG_TYPE.RECORDING_FILTERING_START);
            RefreshLanguage(LOG_TYPE.RECORDING_FILTERING_END);
            RefreshLanguage(LOG_TYPE.FAN_STATUS_FAIL);
            RefreshLanguage(LOG_TYPE.FAN_STATUS_RECOVER);
            RefreshLanguage(LOG_TYPE.BATTERY_FAIL);
            RefreshLanguage(LOG_TYPE.NETWORK_TRAFFIC_OVERFLOW);
            RefreshLanguage(LOG_TYPE.NETWORK_TRAFFIC_RECOVER);
            RefreshLanguage(LOG_TYPE.OVERWRITE_DECODING);
            RefreshLanguage(LOG_TYPE.SYSTEM_SHUTDOWN);
            RefreshLanguage(LOG_TYPE.REBOOT_MANUALLY);
            RefreshLanguage(LOG_TYPE.REBOOT_UPGRADE);
            RefreshLanguage(LOG_TYPE.DEVICE_CONNECT_FAIL);
            RefreshLanguage(LOG_TYPE.POWER_FAIL);
            // POWER_RECOVERY has no default entry from Init, so this call changes nothing unless
            // it was added later.
            RefreshLanguage(LOG_TYPE.POWER_RECOVERY);
            RefreshLanguage(LOG_TYPE.NETWORK_FAIL);
            RefreshLanguage(LOG_TYPE.NETWORK_RECOVERY);
            RefreshLanguage(LOG_TYPE.SERVER_SERVICE_START);
            RefreshLanguage(LOG_TYPE.SERVER_SERVICE_STOP);
            RefreshLanguage(LOG_TYPE.SYSTEM_TIME_CHANGED);
            RefreshLanguage(LOG_TYPE.SYSTEM_RESTART);
            RefreshLanguage(LOG_TYPE.SYSTEM_RESET);
            RefreshLanguage(LOG_TYPE.PROFILE_CHANGED);
            RefreshLanguage(LOG_TYPE.DISK_ADD);
            RefreshLanguage(LOG_TYPE.DISK_ERASE);
            RefreshLanguage(LOG_TYPE.RECORD_FAIL);
            RefreshLanguage(LOG_TYPE.DISK_THROUGHPUT_EXCEEDED);
            RefreshLanguage(LOG_TYPE.ARB_FAILED);
            RefreshLanguage(LOG_TYPE.ARB_FAILED_NO_RESPONSE);
            RefreshLanguage(LOG_TYPE.ARB_FAILED_NO_BACKUP_DATA);
            RefreshLanguage(LOG_TYPE.ARB_FAILED_DISK_FULL);
            RefreshLanguage(LOG_TYPE.ARB_FAILED_NO_SERVICE);
            RefreshLanguage(LOG_TYPE.ARB_FAILED_DEVICE_DISCONNECT);            
            // The three RAID mode and setup calls find no entry after a plain Init and return
            // false.
            RefreshLanguage(LOG_TYPE.RAID_MODE_ENABLE);
            RefreshLanguage(LOG_TYPE.RAID_MODE_DISABLE);
            RefreshLanguage(LOG_TYPE.RAID_SETUP_CHANGE);
            RefreshLanguage(LOG_TYPE.RAID_BUILD_CANCEL);
            RefreshLanguage(LOG_TYPE.RAID_BUILD_FAIL);
            RefreshLanguage(LOG_TYPE.RAID_REBUILD_START);
            RefreshLanguage(LOG_TYPE.RAID_REBUILD_END);
            RefreshLanguage(LOG_TYPE.RAID_REBUILD_FAIL);
            RefreshLanguage(LOG_TYPE.RAID_DEGRADED);
            RefreshLanguage(LOG_TYPE.RAID_ERROR);
            RefreshLanguage(LOG_TYPE.ISCSI_CONNECTED);
            RefreshLanguage(LOG_TYPE.ISCSI_DISCONNECTED);
            RefreshLanguage(LOG_TYPE.RAID_DEVICE_ADD_FAIL);
            RefreshLanguage(LOG_TYPE.RAID_DEVICE_ADD);
            RefreshLanguage(LOG_TYPE.RAID_REC_RESTRICTION);
            RefreshLanguage(LOG_TYPE.HDD_FORMAT);
            RefreshLanguage(LOG_TYPE.DUAL_POWER_STATUS_FAIL);
            RefreshLanguage(LOG_TYPE.DUAL_POWER_STATUS_RECOVERED);
            RefreshLanguage(LOG_TYPE.TEMPERATURE_CHANGE_DETECTION_OCCUR);
            RefreshLanguage(LOG_TYPE.SHOCK_DETECTION_OCCUR);
            RefreshLanguage(LOG_TYPE.WARNING_RECV_BW_OVERLOAD);
            RefreshLanguage(LOG_TYPE.WARNING_SEND_BW_OVERLOAD);
            // For the camera group entry the name is refreshed but the description stays empty,
            // because the description method returns the empty string for this type.
            RefreshLanguage(LOG_TYPE.CAMERA);
            RefreshLanguage(LOG_TYPE.MOTION_DETECT);
            RefreshLanguage(LOG_TYPE.AUDIO_DETECTION);
            RefreshLanguage(LOG_TYPE.VIDEO_LOSS);
            RefreshLanguage(LOG_TYPE.IV_DETECT);
            RefreshLanguage(LOG_TYPE.IV_PASSING);
            RefreshLanguage(LOG_TYPE.IV_ENTERING);
            RefreshLanguage(LOG_TYPE.IV_EXITING);
            RefreshLanguage(LOG_TYPE.IV_DISAPPEARING);
            RefreshLanguage(LOG_TYPE.IV_SCENE_CHANGE);
            RefreshLanguage(LOG_TYPE.IV_TRACKING);
            RefreshLanguage(LOG_TYPE.IV_FACE_DETECTING);
            RefreshLanguage(LOG_TYPE.CAMERA_CONNECT_FAIL);
            RefreshLanguage(LOG_TYPE.CAMERA_CONNECT);
            RefreshLanguage(LOG_TYPE.CAMERA_DISCONNECT);
            RefreshLanguage(LOG_TYPE.ARB_START);
            RefreshLanguage(LOG_TYPE.ARB_STOP);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_CAPTURE);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_PRINT);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_BACKUP_START);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_BACKUP_END);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_LOCALRECORDING_START);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_LOCALRECORDING_END);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_PTZ);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_PLAYBACK_START);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_PLAYBACK_STOP);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_PLAYBACK_CONTROL);
            RefreshLanguage(LOG_TYPE.BODY_TEMPERATURE_DETECTION_OCCUR);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_LIVE_START);
            RefreshLanguage(LOG_TYPE.USER_CAMERA_LIVE_STOP);
            RefreshLanguage(LOG_TYPE.OCCUPANCY_MONITORING_OVER);
            RefreshLanguage(LOG_TYPE.OCCUPANCY_MONITORING_UNDER);
            RefreshLanguage(LOG_TYPE.NO_SDCARD);
            RefreshLanguage(LOG_TYPE.SD_CARD_STORAGE_ERR);
            RefreshLanguage(LOG_TYPE.SD_CARD_RECORDING_ERR);
            RefreshLanguage(LOG_TYPE.SD_CARD_ADD);
            RefreshLanguage(LOG_TYPE.SD_CARD_REMOVE);
            RefreshLanguage(LOG_TYPE.SD_CARD_FORMAT);
            RefreshLanguage(LOG_TYPE.SDCARD_FULL);
            RefreshLanguage(LOG_TYPE.SDCARD_FAIL);
            RefreshLanguage(LOG_TYPE.NAS_FORMAT);
            RefreshLanguage(LOG_TYPE.NAS_FAIL);
            RefreshLanguage(LOG_TYPE.NAS_FULL);
            RefreshLanguage(LOG_TYPE.NAS_CONNECT);
            RefreshLanguage(LOG_TYPE.NAS_DISCONNECT);
            RefreshLanguage(LOG_TYPE.DEFOCUSED);

            // These analytics types get fixed English texts from both lookup methods, so
            // refreshing them rewrites the same strings; the calls still run so any entry whose
            // name was changed through Update is reset to that default name.
            RefreshLanguage(LOG_TYPE.MOVING_PERSON_DETECTED);
            RefreshLanguage(LOG_TYPE.PERSON_CROSSING_LINE_DETECTED);
            RefreshLanguage(LOG_TYPE.VEHICLE_MOTION_DETECTED);
            RefreshLanguage(LOG_TYPE.VEHICLE_CROSSING_LINE_DETECTED);
            RefreshLanguage(LOG_TYPE.SUSPICIOUS_OBJECT_DETECTED);
            RefreshLanguage(LOG_TYPE.STOPPED_VEHICLE_DETECTED);
            RefreshLanguage(LOG_TYPE.REMOVAL_OF_PROTECTED_ASSET_DETECTED);
            RefreshLanguage(LOG_TYPE.TAILGATING_PERSON_DETECTED);
            RefreshLanguage(LOG_TYPE.TAILGATING_VEHICLE_DETECTED);
            RefreshLanguage(LOG_TYPE.GROUPED_PEOPLE_DETECTED);
            RefreshLanguage(LOG_TYPE.LOITERING_PERSON_DETECTED);
            RefreshLanguage(LOG_TYPE.DENSELY_CROWDED_AREA_DETECTED);
            RefreshLanguage(LOG_TYPE.CAMERA_SCENE_SATURATED);
            RefreshLanguage(LOG_TYPE.CAMERA_SCENE_TOO_DARK);
            RefreshLanguage(LOG_TYPE.CAMERA_SCENE_BLOCKED);
            RefreshLanguage(LOG_TYPE.COMMUNICATIONS_WITH_VI_AGENT_DOWN);
            RefreshLanguage(LOG_TYPE.VIDEO_TRANSMISSION_TERMINATED);
            RefreshLanguage(LOG_TYPE.RULE_FAILED_TO_DETECT_WITHIN_SPECIFIED_TIME);
            RefreshLanguage(LOG_TYPE.LOW_FRAME_RATE);
            RefreshLanguage(LOG_TYPE.TRAFFIC_CONGESTION_DETECTED);
            RefreshLanguage(LOG_TYPE.END_OF_TRAFFIC_CONGESTION);
            RefreshLanguage(LOG_TYPE.OBJECT_LIGHTING_DETECTED);
            RefreshLanguage(LOG_TYPE.IV_INTRUSION);
            RefreshLanguage(LOG_TYPE.IV_LOITERING);
            RefreshLanguage(LOG_TYPE.AUDIO_ANALYTICS_EXPLOSION);
            RefreshLanguage(LOG_TYPE.AUDIO_ANALYTICS_GLASSBREACK);
            RefreshLanguage(LOG_TYPE.AUDIO_ANALYTICS_GUNSHOT);
            RefreshLanguage(LOG_TYPE.AUDIO_ANALYTICS_SCREAM);
            RefreshLanguage(LOG_TYPE.FOG_DETECTION);
            RefreshLanguage(LOG_TYPE.LOW_REC_FPS_OCCUR);
            RefreshLanguage(LOG_TYPE.OBJECT_DETECTION_OCCUR_FACE);
            RefreshLanguage(LOG_TYPE.OBJECT_DETECTION_OCCUR_LICENSEPLATE);
            RefreshLanguage(LOG_TYPE.OBJECT_DETECTION_OCCUR_PERSON);
            RefreshLanguage(LOG_TYPE.OBJECT_DETECTION_OCCUR_VEHICLE);
            RefreshLanguage(LOG_TYPE.MASK_DETECTION_OCCUR);

            // Each alarm type is refreshed separately; SENSOR and ALARM_IN end up with the same
            // name again because both map to one key.
            RefreshLanguage(LOG_TYPE.SENSOR);
            RefreshLanguage(LOG_TYPE.ALARM_IN);
            RefreshLanguage(LOG_TYPE.ALARM_OUT);
            RefreshLanguage(LOG_TYPE.ALARM_OUT_ON);
            RefreshLanguage(LOG_TYPE.ALARM_OUT_OFF);

            RefreshLanguage(LOG_TYPE.ACTIVE_ACTIVE_FAILOVER);
            RefreshLanguage(LOG_TYPE.FAILOVER_SUCCEEDED);
            RefreshLanguage(LOG_TYPE.FAILOVER_FAILED);
            RefreshLanguage(LOG_TYPE.FAILBACK_SUCCEEDED);
            RefreshLanguage(LOG_TYPE.FAILBACK_FAILED);

            RefreshLanguage(LOG_TYPE.ACCESS_CONTROL);
            RefreshLanguage(LOG_TYPE.AC_INPUT_SIGNAL_OCCURED);
            RefreshLanguage(LOG_TYPE.AC_INPUT_SIGNAL_RELEASED);
            RefreshLanguage(LOG_TYPE.AC_SYSTEM_SETUP_MODE);
            RefreshLanguage(LOG_TYPE.AC_INPUT_DISCONNECTED);
            RefreshLanguage(LOG_TYPE.AC_ACCESS_GRANTED);
            RefreshLanguage(LOG_TYPE.AC_ACCESS_DENIED);
            RefreshLanguage(LOG_TYPE.AC_INVALID_TIME_SCHEDULE);
            RefreshLanguage(LOG_TYPE.AC_ANTIPASS_BACK_ENTRY);
            RefreshLanguage(LOG_TYPE.AC_ANTIPASS_BACK_EXIT);
            RefreshLanguage(LOG_TYPE.AC_INVALID_PASSWORD);
            RefreshLanguage(LOG_TYPE.AC_ACCESS_DOOR_ERROR);
            RefreshLanguage(LOG_TYPE.AC_BIOMETRIC_ERROR);
            RefreshLanguage(LOG_TYPE.AC_DURESS_ALARM);
            RefreshLanguage(LOG_TYPE.AC_ARM);
            RefreshLanguage(LOG_TYPE.AC_DISARM);
            RefreshLanguage(LOG_TYPE.AC_OVERTIME_DOOR_OPENED);
            RefreshLanguage(LOG_TYPE.AC_OVERTIME_DOOR_CLOSED);
            RefreshLanguage(LOG_TYPE.AC_FORCED_DOOR_OPENED);
            RefreshLanguage(LOG_TYPE.AC_2Men_TIME);
            RefreshLanguage(LOG_TYPE.AC_ACCESS_TRIAL_WHILE_ARMED);
            RefreshLanguage(LOG_TYPE.AC_IO_STATUS_CHANGE);

            RefreshLanguage(LOG_TYPE.WAC_TAMPERSWITCH_SIGNAL_OCCURED);
            RefreshLanguage(LOG_TYPE.WAC_TAMPERSWITCH_SIGNAL_RELEASED);
            RefreshLanguage(LOG_TYPE.WAC_TAMPERSWITCH_ALARM_OCCURED);
            RefreshLanguage(LOG_TYPE.WAC_TAMPERSWITCH_ALARM_CLEARED);
            RefreshLanguage(LOG_TYPE.WAC_FAILURE_SIGNAL_OCCURED);
            RefreshLanguage(LOG_TYPE.WAC_FAILURE_SIGNAL_RELEASED);
            RefreshLanguage(LOG_TYPE.WAC_FAILURE_ALARM_OCCURED);
            RefreshLanguage(LOG_TYPE.WAC_FAILURE_ALARM_CLEARED);
            RefreshLanguage(LOG_TYPE.WAC_BATTERY_FAILURE_SIGNAL_OCCURED);
            RefreshLanguage(LOG_TYPE.WAC_BATTERY_FAILURE_SIGNAL_RELEASED);
            RefreshLanguage(LOG_TYPE.WAC_BATTERY_FAILURE_ALARM_OCCURED);
            RefreshLanguage(LOG_TYPE.WAC_BATTERY_FAILURE_ALARM_CLEARED);
            RefreshLanguage(LOG_TYPE.WAC_ACESS_CONTROL_DEVICE_CONNECTED);
            RefreshLanguage(LOG_TYPE.WAC_ACESS_CONTROL_DEVICE_DISCONNECTED);
            RefreshLanguage(LOG_TYPE.WAC_INPUT_POINT_ALARM_CLEARED);
            RefreshLanguage(LOG_TYPE.WAC_READER_TAMPER_OCCURRED);
            RefreshLanguage(LOG_TYPE.WAC_READER_TAMPER_RELEASED);

            RefreshLanguage(LOG_TYPE.WAC_GRANT_ACCESS_EXTENDED);
            RefreshLanguage(LOG_TYPE.WAC_GRANT_ELEVATOR_ACCESS);
            RefreshLanguage(LOG_TYPE.WAC_DENY_ACCESS_UNKNOWN_READER);
            RefreshLanguage(LOG_TYPE.WAC_DENY_ACCESS_CARDORPIN_DELETED);
            RefreshLanguage(LOG_TYPE.WAC_DENY_ACCESS_DOOR_GROUP_OR_SCHEDULE_NOT_CONFIGURED);
            RefreshLanguage(LOG_TYPE.WAC_DENY_ACCESS_CARD_NOT_ACTIVE);
            RefreshLanguage(LOG_TYPE.WAC_ANTIPASSBACK_VIOLATED);
            RefreshLanguage(LOG_TYPE.WAC_REX_SWITCH_SIGNAL_OCCURED);
            RefreshLanguage(LOG_TYPE.WAC_REX_SWITCH_SIGNAL_RELEASED);
            RefreshLanguage(LOG_TYPE.WAC_REX_SWITCH_ALARAM_OCCURED);
            RefreshLanguage(LOG_TYPE.WAC_REX_SWITCH_ALARAM_CLEARED);
            RefreshLanguage(LOG_TYPE.WAC_DOOR_SWITCH_SIGNAL_OCCURED);
            RefreshLanguage(LOG_TYPE.WAC_DOOR_SWITCH_SIGNAL_RELEASED);
            RefreshLanguage(LOG_TYPE.WAC_DOOR_SWITCH_ALARAM_OCCURED);
            RefreshLanguage(LOG_TYPE.WAC_DOOR_SWITCH_ALARAM_CLEARED);
            RefreshLanguage(LOG_TYPE.WAC_DOOR_FORCED_ALARAM_RELEASED);
            RefreshLanguage(LOG_TYPE.WAC_ACCESS_GRANTED_ROLE_BASED);
            RefreshLanguage(LOG_TYPE.WAC_ACCESS_DENIED_ROLE_BASED_ACCESS_RULE);
            RefreshLanguage(LOG_TYPE.WAC_ACCESS_DENIED_ROLE_SEQUENCE_VIOLATION);

            // AC_DOOR is refreshed after the WAC door events rather than with the other AC types;
            // the order has no effect because each call touches only its own entry.
            RefreshLanguage(LOG_TYPE.AC_DOOR);

            RefreshLanguage(LOG_TYPE.INTRUSION_DETECT);

            RefreshLanguage(LOG_TYPE.ID_BURGLARY_ALARM);

            // The intercom types are refreshed in a different order than Init adds them; each call
            // is independent, so the order has no effect.
            RefreshLanguage(LOG_TYPE.STENTOFON);
            RefreshLanguage(LOG_TYPE.STNT_STATION_BUSY);
            RefreshLanguage(LOG_TYPE.STNT_CALL_REQUEST);
            RefreshLanguage(LOG_TYPE.STNT_CALL_CONNECT);
            RefreshLanguage(LOG_TYPE.STNT_CALL_DISCONNECT);
            RefreshLanguage(LOG_TYPE.STNT_STATION_FREE);
            RefreshLanguage(LOG_TYPE.STNT_IO_STATUS_CHANGE);

            RefreshLanguage(LOG_TYPE.VA_ZONE_DWELLTIME);
            RefreshLanguage(LOG_TYPE.VA_ZONE_OCCUPANCY);

            RefreshLanguage(LOG_TYPE.EPOS);
            RefreshLanguage(LOG_TYPE.EPOS_OCCUR);

            // ANPR_EVENT is refreshed like the others, but the name method returns the empty
            // string for it, so its name is set to empty again.
            RefreshLanguage(LOG_TYPE.ANPR_EVENT);
            RefreshLanguage(LOG_TYPE.ANPR_NR);
            RefreshLanguage(LOG_TYPE.ANPR_WL);
            RefreshLanguage(LOG_TYPE.ANPR_BL);
            RefreshLanguage(LOG_TYPE.ANPR_TP);
        }

        /// <summary>
        /// Event Info의 Language 항목(Name, Description)을 type에 따라서 다시 반영한다.  (언어 변경시)
        /// </summary>
        /// <param name="nLogType">이벤트 종류</param>
        public bool RefreshLanguage(LOG_TYPE nLogType)
        {
            // Rewrites one entry's texts in the current language: the name always, the description
            // only while the entry's default-description flag is set. Returns false when the type
            // has no entry.
            EventInfo evtInfo = null;

            // The lookup and both writes happen under the one lock every other method uses, so a
            // reader that also locks sees either the old pair of texts or the new pair for this
            // entry.
            lock (m_lstEventInfo)
            {
                // TryGetValue leaves evtInfo null when the key is missing, which is what the next
                // check relies on.
                m_lstEventInfo.TryGetValue(nLogType, out evtInfo);
                if (evtInfo == null) return false;

                // The name is replaced even when the entry was added or updated with a custom
                // name: an entry named Gate A through Update is renamed to the default text for
                // its type, or to the empty string for a type without a case such as ANPR_EVENT.
                evtInfo.m_strName = GetDefaultEventName(nLogType);
                // A description set through Update or the thirteen-argument Add with the flag
                // false, for example Lobby door, survives the refresh; with the flag true it is
                // replaced by the default description.
                if (evtInfo.m_bDefaultDescription) evtInfo.m_strDescription = GetDefaultEventDescription(nLogType);
            }
            
            // True means the entry existed and was rewritten, not that the text actually changed.
            return true;
        }

        /// <summary>
        /// Event Table의 내용을 초기화 한다.
        /// </summary>
        public void Clear()
        {
            // Locks on the same list instance that Clear empties; because Clear keeps the instance
            // rather than replacing it, every later lock still targets the same object.
            lock (m_lstEventInfo)
            {
                m_lstEventInfo.Clear();
            }
        }

        /// <summary>
        /// Event Table에서 특정 Event를 얻는다.
        /// </summary>
        /// <param name="nLogType">이벤트 종류</param>
        /// <returns></returns>
        public EventInfo Get(LOG_TYPE nLogType)
        {
            // Returns the stored EventInfo itself, not a copy, so changes a caller makes to the
            // returned object change the table's entry directly, outside this class's lock.
            EventInfo evtInfo = null;

            lock (m_lstEventInfo)
            {
                // TryGetValue sets evtInfo to null when the type is absent, so the method returns
                // null for a missing type instead of throwing.
                m_lstEventInfo.TryGetValue(nLogType, out evtInfo);
                if (evtInfo != null) return evtInfo;
            }

            // Reached only when no entry exists for the type.
            return null;
        }        

        /// <summary>
        /// 등록된 모든 Event List를 얻는다.
        /// </summary>
        /// <returns>Event List</returns>
        public List<EventInfo> GetList()
        {
            // Builds the list while holding the lock; ToList runs the query immediately, so
            // enumeration finishes before the lock is released and cannot overlap an Add, Delete
            // or Clear on another thread.
            lock (m_lstEventInfo)
            {
                // SortedList keeps its keys in ascending LOG_TYPE order, so the returned list
                // follows the enum's values, not the order of the Add calls in Init. The list is
                // new, but its elements are the stored EventInfo objects.
                return m_lstEventInfo.Select(kv => kv.Value).ToList();
            }
        }

        /// <summary>
        /// 등록된 모든 Event List를 얻는다.
        /// </summary>
        /// <param name="nUnitType">UNIT 종류 </param>
        /// <returns>Event List</returns>
        public List<EventInfo> GetList(UNIT_TYPE nUnitType)
        {
            // Same snapshot approach as GetList, filtered by each entry's m_nUnitType.
            lock (m_lstEventInfo)
            {
                // For example, after Init a call with UNIT_TYPE.INTRUSION_DETECTION_SYSTEM returns
                // the INTRUSION_DETECT and ID_BURGLARY_ALARM entries in LOG_TYPE order. The result
                // reflects the unit passed when each entry was added, so
                // TEMPERATURE_CHANGE_DETECTION_OCCUR, added among the device entries with
                // UNIT_TYPE.CAMERA, comes back for CAMERA. A unit with no entries gives an empty
                // list, not null.
                return m_lstEventInfo.Where(kv => kv.Value.m_nUnitType == nUnitType).Select(kv => kv.Value).ToList();
            }
        }

        /// <summary>
        /// Event Table에 Event를 추가한다.
        /// </summary>
        /// <param name="nLogType">이벤트 종류</param>
        /// <param name="nUnitType">유닛 종류</param>
        /// <param name="bEventAction">옵션. Event Action에 대한 허용 여부(Default: false)</param>
        /// <param name="nPriority">우선순위(Low~High, 1~4)</param>
        /// <param name="color">이벤트 항목 Color</param>
        /// <param name="bExternal">External 이벤트 여부</param>
        /// <param name="bDisplay">이벤트 로그 디스플레이 여부</param>
        /// <param name="discardTimeBySec">이벤트 DiscardTime. 단위: Second</param>
        /// <returns></returns>
        public bool Add(LOG_TYPE nLogType, UNIT_TYPE nUnitType, EVENT_USE_TYPE nUseType, int nPriority, Color color, bool bEventAction, bool bExternal, bool bDisplay, int discardTimeBySec)
        {
            // Used by Init: creates an entry whose name and description come from the two lookup
            // methods at call time. Returns false without changes when the type is already
            // present.
            EventInfo evtInfo = null;

            lock (m_lstEventInfo)
            {
                // The existence check and the insert run inside one lock, so two threads adding
                // the same type cannot both pass the check.
                m_lstEventInfo.TryGetValue(nLogType, out evtInfo);
                // Returning false here keeps the existing entry and its settings; the new
                // arguments are discarded.
                if (evtInfo != null) return false;

                // Both texts are looked up while the lock is held, so they reflect the language
                // loaded at this moment; they change later only through RefreshLanguage or Update.
                string strName = GetDefaultEventName(nLogType);
                string strDescription = GetDefaultEventDescription(nLogType);

                // The entry is created with the default-description flag true and an empty
                // extension key, so a later RefreshLanguage will also replace its description.
                evtInfo = new EventInfo(nLogType, nUnitType, nUseType, nPriority, color, strName, strDescription, true, "", bEventAction, bExternal, bDisplay, discardTimeBySec);
                m_lstEventInfo.Add(nLogType, evtInfo);
            }

            // True means a new entry was stored.
            return true;
        }

        /// <summary>
        /// Event Action 타입을 정의한  Event Table에 Event를 추가한다.
        /// </summary>
        /// <param name="nLogType">이벤트 종류</param>
        /// <param name="nUnitType">유닛 종류</param>
        /// <param name="nUseType">Event Action으로 등록 용도</param>
        /// <param name="nPriority">우선순위(Low~High, 1~4)</param>
        /// <param name="color">이벤트 항목 Color</param>
        /// <param name="strName">이벤트 이름</param>
        /// <param name="strDescription">이벤트 설명</param>
        /// <param name="bDefaultDescription">디폴트 이벤트인 경우 "true"</param>
        /// <param name="strExtKey">Key</param>
        /// <param name="bEventAction">옵션. Event Action에 대한 허용 여부(Default: false)</param>
        /// <param name="bExternal">External 이벤트 여부</param>
        /// <param name="bDisplay">이벤트 로그 디스플레이 여부</param>
        /// <param name="discardTimeBySec">이벤트 DiscardTime. 단위: Second</param>
        /// <returns></returns>
        public bool Add(LOG_TYPE nLogType, UNIT_TYPE nUnitType, EVENT_USE_TYPE nUseType, int nPriority, Color color,
            string strName, string strDescription, bool bDefaultDescription, string strExtKey, bool bEventAction, bool bExternal, bool bDisplay, int discardTimeBySec)
        {
            // Same duplicate rule as the other Add overloads, but the caller supplies name,
            // description, the default-description flag and the extension key. Passing the flag
            // false keeps the description through later RefreshLanguage calls, while the name is
            // still replaced by the default there.
            EventInfo evtInfo = null;

            lock (m_lstEventInfo)
            {
                m_lstEventInfo.TryGetValue(nLogType, out evtInfo);
                if (evtInfo != null) return false;

                // The strings are stored exactly as given; no lookup in the Language singleton
                // happens in this overload.
                evtInfo = new EventInfo(nLogType, nUnitType, nUseType, nPriority, color, strName, strDescription, bDefaultDescription, strExtKey, bEventAction, bExternal, bDisplay, discardTimeBySec);
                m_lstEventInfo.Add(nLogType, evtInfo);
            }

            return true;
        }

        /// <summary>
        /// Event Table에 Event를 추가한다.
        /// </summary>
        /// <param name="evtInfo">이벤트 정보</param>
        /// <returns></returns>
        public bool Add(EventInfo evtInfo)
        {
            // Stores a caller-built EventInfo under its own m_nLogType. A null argument throws
            // NullReferenceException when m_nLogType is read, and the lock is released as the
            // exception leaves the block.
            EventInfo tmpEvtInfo = null;

            lock (m_lstEventInfo)
            {
                // The key comes from the object itself, so the entry's type and its key in the
                // table always match for entries added this way.
                m_lstEventInfo.TryGetValue(evtInfo.m_nLogType, out tmpEvtInfo);
                if (tmpEvtInfo != null) return false;

                // The caller's instance is stored, not a copy, so the caller still holds a
                // reference to the live entry.
                m_lstEventInfo.Add(evtInfo.m_nLogType, evtInfo);
            }

            return true;
        }

        /// <summary>
        /// Event Table의 특정 Event를 수정한다.
        /// </summary>
        /// <param name="nLogType">이벤트 종류</param>
        /// <param name="nPriority">우선순위(Low~High, 1~4)</param>
        /// <param name="color">이벤트 항목 Color</param>
        /// <param name="strName">이벤트 이름</param>
        /// <param name="strDescription">이벤트 설명</param>
        /// <param name="bDefaultDescription">디폴트 이벤트인 경우 "true"</param>
        /// <param name="strExtKey">Key</param>
        /// <param name="discardTimeBySec">이벤트 DiscardTime. 단위: Second</param>
        /// <returns></returns>
        public bool Update(LOG_TYPE nLogType, EVENT_USE_TYPE nUseType, int nPriority, Color color, 
            string strName, string strDescription, bool bDefaultDescription, string strExtKey, int discardTimeBySec)
        {
            // Changes an existing entry in place; unit type, the event-action, external and
            // display flags stay as they were when the entry was added. Returns false when the
            // type has no entry, and never creates one.
            EventInfo evtInfo = null;

            lock (m_lstEventInfo)
            {
                m_lstEventInfo.TryGetValue(nLogType, out evtInfo);
                if (evtInfo == null) return false;

                // All eight assignments run under the lock, so another locked reader sees either
                // all old values or all new ones.
                evtInfo.m_nUseType = nUseType;
                evtInfo.m_nPriority = nPriority;
                evtInfo.m_Color = color;
                // The name set here lasts only until the next RefreshLanguage, which always
                // rewrites the name with the default text.
                evtInfo.m_strName = strName;
                evtInfo.m_strDescription = strDescription;
                // Setting this flag true lets the next RefreshLanguage replace the description
                // just set above with the default text; false keeps it.
                evtInfo.m_bDefaultDescription = bDefaultDescription;
                evtInfo.m_strExtKey = strExtKey;
                // Discard time goes through the DiscardTimeBySecond property rather than a field,
                // in seconds as in the Add calls.
                evtInfo.DiscardTimeBySecond = discardTimeBySec;
            }

            return true;
        }

        /// <summary>
        /// Event Table에서 특정 Event를 제거한다.
        /// </summary>
        /// <param name="nLogType">이벤트 종류</param>
        /// <returns></returns>
        public bool Delete(LOG_TYPE nLogType)
        {
            // Removes one type from the table. Returns false when the type has no entry, so
            // deleting twice gives true then false.
            EventInfo evtInfo = null;

            lock (m_lstEventInfo)
            {
                // The lookup and the removal share one lock, so no other thread can remove or
                // re-add the type between them.
                m_lstEventInfo.TryGetValue(nLogType, out evtInfo);
                if (evtInfo == null) return false;

                // Only the table's reference is dropped; a caller still holding the EventInfo from
                // Get or GetList keeps a working object that is no longer in the table.
                m_lstEventInfo.Remove(nLogType);
            }

            return true;
        }	// public bool Delete(LOG_TYPE nLogType)
    }	// public class EventTable : BaseObj
}
