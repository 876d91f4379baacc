/*
 * Holds one domain's configuration as flat scalar members: GUID and parent GUID, naming, retention
 * and password policy numbers, NTP settings and several switches. Numeric settings are long and
 * switches are bool, so each one left unset stays 0 or false.
 */
namespace WebServiceStubDll
{
    public class DomainStubModel
    {
        public string guid { get; set; }
        public string parentGuid { get; set; }
        public long type { get; set; }
        public string name { get; set; }
        public string nameExt { get; set; }
        public string description { get; set; }
        public long autoTransfer { get; set; }
        public long eventDiscardDuration { get; set; }
        public long eventFilter { get; set; }
        public long keepDeviceEvent { get; set; }
        public long lockMaintainTime { get; set; }
        public long logExpireDay { get; set; }
        public long passwordChangePeriod { get; set; }
        public long passwordMissCount { get; set; }
        public string version { get; set; }
        public string googleLicenseKey { get; set; }
        public bool usePriorityColor { get; set; }
        public bool ntpServerEnabled { get; set; }
        /// <summary>
        /// ntpServerEnabled and ntpEnabled are separate flags; setting one leaves the other
        /// unchanged.
        /// </summary>
        public bool ntpEnabled { get; set; } 
        public string ntpHostName { get; set; }
        public long ntpSyncInterval { get; set; }
        /// <summary>
        /// createTime is a plain long; nothing in this model fixes its unit or epoch.
        /// </summary>
        public long createTime { get; set; }
        public bool sslUse { get; set; }
    }
}
