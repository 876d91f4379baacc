/*
 * Describes one LDAP connection entry: host, port, SSL flag and credentials, auto-sync settings, a
 * user info list and sync times.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WebServiceStubDll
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
        /// port is a long, as are type and both sync times below.
        /// </summary>
        public long port { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
        /// <summary>
        /// autoSyncHour and autoSyncMinute are strings, not numbers, and this class does no range
        /// check on them.
        /// </summary>
        public string autoSyncHour { get; set; }
        public string autoSyncMinute { get; set; }
        /// <summary>
        /// userInfo is null until assigned, which differs from an empty list.
        /// </summary>
        public List<string> userInfo { get; set; }
        public long syncRequestTime { get; set; }
        public long lastSyncTime { get; set; }
        public string syncDescription { get; set; }
    }
}
