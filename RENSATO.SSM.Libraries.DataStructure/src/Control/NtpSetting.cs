/*
 * Holds NTP server and client switches, a host name, the last sync time as text and a sync
 * interval in minutes; Copy returns a MemberwiseClone.
 */
using System;
using Newtonsoft.Json;
using RENSATO.SSM.Libraries.DataStructure.Common;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable()]
    public class NtpSetting : BaseObj
    {
        public bool ntpServerEnabled;
        public bool ntpEnabled;
        public string ntpHostName;
        public string lastSyncTime;
        public int ntpSyncIntervalMinute;

        public NtpSetting Copy()
        {
            return (NtpSetting)this.MemberwiseClone();
        }
    }
}
