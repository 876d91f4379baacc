/*
 * Models per-group access rights and renders them as key=value text. Each UserGroupSetting holds
 * booleans for single actions and string lists for channels and menus. The Add* methods append an
 * enum member's name to the matching list, so menu entries are stored by name rather than by
 * number. ToText walks every group, reads its fields through AttributeUtility.GetFieldWithValue,
 * and writes one line per field prefixed with that group's Index.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class UserGroupSettings : ISunapiResponse
    {
        public override string ToText()
        {
            var strBuilder = new StringBuilder();
            // Groups are written in list order; an empty UserGroups list makes ToText return an
            // empty string.
            foreach(var usergroup in UserGroups)
            {
                
                foreach (var data in SunapiServerWeb.Utility.AttributeUtility.GetFieldWithValue(usergroup.GetType(), usergroup))
                {
                    // Index already appears in each line's prefix, so it is skipped as a key; a
                    // group with Index 2 gives lines such as "Index.2.PTZAccess=" followed by that
                    // field's value.
                    if (data.Key == nameof(UserGroupSetting.Index))
                        continue;
                    strBuilder.AppendFormat("Index.{0}.{1}={2}\r\n", usergroup.Index, data.Key, data.Value);
                }
            }
            return strBuilder.ToString();
        }
        public List<UserGroupSetting> UserGroups = new List<UserGroupSetting>();


        /// <summary>
        /// Rights of one group: the three channel lists and six menu lists start empty, and the
        /// booleans default to false.
        /// </summary>
        public class UserGroupSetting
        {
            public string UserGroupID;
            public int Index;

            public bool PTZAccess;
            public bool RecordStartAccess;
            public bool RecordStopAccess;
            public bool AlarmOutputAccess;
            public bool ShutdownAccess;

            public List<string> LiveChannel = new List<string>();
            public List<string> SearchChannel = new List<string>();
            public List<string> BackupChannel = new List<string>();

            public List<string> MenuAccess = new List<string>();
            public List<string> SystemMenuAccess = new List<string>();
            public List<string> DeviceMenuAccess = new List<string>();
            public List<string> RecordMenuAccess = new List<string>();
            public List<string> EventMenuAccess = new List<string>();
            public List<string> NetworkMenuAccess = new List<string>();

            /// <summary>
            /// Duplicates are not filtered, so adding the same menu twice stores its name twice.
            /// </summary>
            public void AddMenuAccess(MENU menu)
            {
                MenuAccess.Add(menu.ToString());
            }

            public void AddSystemMenuAccess(SYSTEM_MENU menu)
            {
                SystemMenuAccess.Add(menu.ToString());
            }

            public void AddDeviceMenuAccess(DEVICE_MENU menu)
            {
                DeviceMenuAccess.Add(menu.ToString());
            }

            public void AddRecordMenuAccess(RECORD_MENU menu)
            {
                RecordMenuAccess.Add(menu.ToString());
            }

            public void AddEventMenuAccess(EVENT_MENU menu)
            {
                EventMenuAccess.Add(menu.ToString());
            }

            public void AddNetworkMenuAccess(NETWORK_MENU menu)
            {
                // A C# identifier cannot start with a digit, so _802_1x is mapped by hand to
                // "802.1x"; every other member is stored under its own name.
                if(menu == NETWORK_MENU._802_1x)
                {
                    NetworkMenuAccess.Add("802.1x");
                    return;
                }
                NetworkMenuAccess.Add(menu.ToString());
            }
        }

        /// <summary>
        /// Each menu enum starts with None = 0, and the Add* methods do not exclude it, so adding
        /// None stores the text "None".
        /// </summary>
        public enum MENU
        {
            None = 0,
            System,
            Device,
            Record,
            Event,
            Network
        }

        public enum SYSTEM_MENU
        {
            None = 0,
            DateTimeLanguage,
            SystemManagement,
            SystemLog,
            EventLog,
            BackupLog
        }

        public enum DEVICE_MENU
        {
            None = 0,
            CameraRegistration,
            CameraSetup,
            LiveSetup,
            ChannelSetup,
            DeviceFormat,
            iSCSI,
            RAID,
            HDDAlarm,
            Monitor,
            POSConf,
            POSEventConf,
        }

        public enum RECORD_MENU
        {
            None = 0,
            RecordingSchedule,
            NvrRecordSetup,
            NetCamRecordSetup,
            RecordOption,
        }

        public enum EVENT_MENU
        {
            None = 0,
            NvrSensorDetection,
            NetCamSensorDetection,
            NvrEventDetection,
            NetCamEventDetection,
            VideoLossDetection,
            AlarmSchedule,
            Gsensor,
        }

        public enum NETWORK_MENU
        {
            None = 0,
            NetworkInterface,
            NetworkPort,
            DDNS,
            IPFilter,
            SSL,
            _802_1x,
            LiveStreaming,
            SMTP,
            EventMail,
            GroupAndRecipientEmail,
            SNMP,
            DHCPServer,
            MTS
        }
    }
}
