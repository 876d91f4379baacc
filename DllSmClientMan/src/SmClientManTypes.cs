using System;
using System.Collections.Generic;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.MediaServer.Library.DataCenter;

// Names the 018 files use that no file of the first commit defines (the other halves of the
// partial JsonMaker/JsonParser and the SNMP status constants), written from their uses.
namespace DllSmClientMan
{
    /// <summary>Index of a recorder's additional passwords in NetworkInfo.m_arrAdditionalPassword.</summary>
    public enum ADDITIONAL_PASSWORD
    {
        WIRELESS_ROUTER = 0,
        FAIL_OVER = 1,
        DDNS = 2,
    }

    /// <summary>Bit fields of an NVR's SNMP unit status (ulong).</summary>
    public enum SM_NVR_SP_LOG_STATUS : ulong { MASK = 0x000F, NORMAL_LOG = 0x0000 }
    public enum SM_NVR_SP_RECORD_STATUS : ulong { MASK = 0x00F0, NO_STATUS = 0x0000 }
    public enum SM_NVR_SP_SENSOR_STATUS : ulong { MASK = 0x0F00, NORMAL_SENSOR = 0x0000 }
    public enum SM_NVR_SP_VIDEO_STATSUS : ulong { MASK = 0xF000, NO_STATUS = 0x0000 }
    public enum SM_NVR_SP_SYSTEM_STATUS : ulong { MASK = 0xF0000, NORMAL_SYSTEM = 0x00000 }

    /// <summary>HDD status and size texts of an NVR's SNMP answer.</summary>
    public static class SM_NVR_SP_HDD_STATUS
    {
        public const string NORMAL_HDD = "normal";
        public const string FAIL_HDD = "fail";
        public const string FULL_HDD = "full";
        public const string NOT_FULL_HDD = "notfull";
        public const string NOT_FULL_HDD_DVR = "not full";
        public const string UNDER_RAID_HDD = "rebuilding";
        public const string UNDER_RAID_HDD_DVR = "raid rebuilding";
        public const string NOT_INSTALLED_HDD = "notinstalled";
        public const string NOT_INSTALLED_HDD_DVR = "not installed";
        public const string NOT_INSTALLED_HDD_SIZE = "0";
        public const string TERA_BYTE = "TB";
        public const string GIGA_BYTE = "GB";
        public const string MEGA_BYTE = "MB";
    }

    /// <summary>Size units of a DVR's SNMP answer.</summary>
    public static class SM_DVR_SP_HDD_STATUS
    {
        public const string TERA_BYTE = "T";
        public const string GIGA_BYTE = "G";
        public const string MEGA_BYTE = "M";
    }

    /// <summary>HDD sizes are reported in GB.</summary>
    public static class HddSizeUnit
    {
        public const double HDD_TERA_BYTE = 1024;
        public const double HDD_MEGA_BYTE = 1.0 / 1024;
        public const int NO_HDD = 0;
    }

    partial class JsonMaker
    {
        /// <summary>The server's UNIT_TYPE code of a gateway unit kind (the reverse of JsonParser.ToChannelType).</summary>
        private static long ToUnitType(CHANNEL_TYPE type)
        {
            switch (type)
            {
                case CHANNEL_TYPE.MEDIAGATEWAY: return (long)UNIT_TYPE.MEDIA_GATEWAY;
                case CHANNEL_TYPE.RECORDER: return (long)UNIT_TYPE.RECORDER;
                case CHANNEL_TYPE.CAMERA: return (long)UNIT_TYPE.CAMERA;
                default: return (long)type;
            }
        }

        /// <summary>The channel fields the SM channel model carries for a gateway channel.</summary>
        private SmChannel ConvertToSmChannel(BaseChannel channel)
        {
            SmChannel sChannel = new SmChannel();
            sChannel.guid = channel.Uuid.ToString();
            sChannel.name = channel.Name;
            sChannel.type = (ulong)channel.ChannelType;
            sChannel.disable = channel.Disable;
            return sChannel;
        }
    }

    partial class JsonParser
    {
        /// <summary>
        /// The server sends UNIT_TYPE codes (MEDIA_GATEWAY 5, CAMERA 8, RECORDER 8199); the gateway's
        /// units carry CHANNEL_TYPE.
        /// </summary>
        private static CHANNEL_TYPE ToChannelType(ulong wireType)
        {
            switch ((UNIT_TYPE)wireType)
            {
                case UNIT_TYPE.MEDIA_GATEWAY: return CHANNEL_TYPE.MEDIAGATEWAY;
                case UNIT_TYPE.RECORDER: return CHANNEL_TYPE.LOCALRECORDER;
                case UNIT_TYPE.CAMERA: return CHANNEL_TYPE.CAMERA;
                default: return (CHANNEL_TYPE)wireType;
            }
        }

        /// <summary>A camera channel of the server as the gateway's camera unit.</summary>
        public CameraEx ConvertCamera(SmChannel smChannel, Guid parentUuid)
        {
            Guid uuid;
            if (smChannel == null || ToChannelType(smChannel.type) != CHANNEL_TYPE.CAMERA || !Guid.TryParse(smChannel.guid, out uuid))
                return null;
            CameraEx camera = new CameraEx(uuid, parentUuid);
            camera.Name = smChannel.name;
            camera.Disable = smChannel.disable;
            camera.ChannelIndex = smChannel.channelIndex;
            camera.m_lstTempParam[TEMP_PARAM_KEY.OID] = smChannel.oid ?? "";
            // What the hub and the device layer read of a camera: its flags, its device id (the
            // channels deleted together), and its address and account (the device connect).
            camera.PtzCapEx = smChannel.ptzCap;
            ulong nCapability;
            if (!string.IsNullOrEmpty(smChannel.capability) && ulong.TryParse(smChannel.capability, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out nCapability))
                camera.Capability = (ENTITY_CAPABILITY)nCapability;
            camera.m_bAudioOn = smChannel.audioOn;
            camera.m_bVideoOn = smChannel.videoOn;
            camera.m_strDeviceID = smChannel.deviceId ?? "";
            if (smChannel.networkInfo != null && smChannel.networkInfo.addressList != null && smChannel.networkInfo.portList != null)
                camera.NetInfo = ConvertNetworkInformation(smChannel.networkInfo);
            if (smChannel.profile != null)
                foreach (var profile in ConvertProfileList(smChannel.profile))
                    camera.SetVideoProfile(profile.Key, profile.Value);
            return camera;
        }

        /// <summary>Adds the date entries of a schedule (holiday dates or day/week/month days).</summary>
        private void ConvertScheduleDateInfo(bool bHoliday, ScheduleInfo scheduleInfo, List<SmScheduleObject> lstObject, ScheduleInfo.TIME_CYCLE nTimeCycle)
        {
            if (lstObject == null) return;
            foreach (SmScheduleObject obj in lstObject)
            {
                ScheduleInfo.ScheduleDateInfo info = new ScheduleInfo.ScheduleDateInfo();
                info.m_nType = (uint)obj.SubType;
                DateTime start;
                if (DateTime.TryParse(obj.StartTime, out start))
                {
                    if (bHoliday || nTimeCycle == ScheduleInfo.TIME_CYCLE.Holiday) info.m_nHolidayDate = start;
                    info.m_nMonth = (uint)start.Month;
                    info.m_nDay = (uint)start.Day;
                    info.m_nDayofWeek = (uint)start.DayOfWeek + 1;
                    info.m_nWeek = (uint)((start.Day - 1) / 7 + 1);
                }
                scheduleInfo.m_lstScheduleDay.Add(info);
            }
        }
    }
}
