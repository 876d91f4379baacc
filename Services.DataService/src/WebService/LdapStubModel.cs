/*
 * Describes one LDAP directory source: its host, port, SSL flag, account, and auto-sync schedule,
 * plus its sync request time, last sync time and sync description.
 */
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class LdapStubModel
    {
        public string guid { get; set; }
        public long type { get; set; }
        public string parentGuid { get; set; }
        public string name { get; set; }
        public string nameExt { get; set; }
        public string description { get; set; }
        public bool enable { get; set; }
        public bool enableAutoSync { get; set; }
        public bool useSsl { get; set; }
        public string host { get; set; }
        /// <summary>
        /// port is a long.
        /// </summary>
        public long port { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
        /// <summary>
        /// The auto-sync hour and minute are strings, not numbers.
        /// </summary>
        public string autoSyncHour { get; set; }
        public string autoSyncMinute { get; set; }
        /// <summary>
        /// userInfo is a list of strings.
        /// </summary>
        public List<string> userInfo { get; set; }
        public long syncRequestTime { get; set; }
        public long lastSyncTime { get; set; }
        public string syncDescription { get; set; }
    }
}
