/*
 * Describes one discovered service: its name, server and domain guids, version, list of addresses,
 * port and extra string properties.
 */
using System.Collections.Generic;

namespace Services.DataService.WebService
{
    public class ServiceDiscoveryModel
    {
        public string serviceName { get; set; }
        public string serverGuid { get; set; }
        public string domainGuid { get; set; }
        public string ssmVersion { get; set; }
        /// <summary>
        /// address is a list, so one service can list more than one address against a single port.
        /// </summary>
        public List<string> address { get; set; }
        public int port { get; set; }
        public Dictionary<string, string> properties { get; set; } 
    }
}
