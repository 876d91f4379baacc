/*
 * Describes a discovered service by name, server and domain GUIDs and version, with a list of
 * addresses sharing one port.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class ServiceDiscoveryModel
    {
        public string serviceName { get; set; }
        public string serverGuid { get; set; }
        public string domainGuid { get; set; }
        public string ssmVersion { get; set; }
        public List<string> address { get; set; }
        public int port { get; set; }
        /// <summary>
        /// Extra string key and value pairs; null until assigned.
        /// </summary>
        public Dictionary<string, string> properties { get; set; }
        
    }
}
