/*
 * Holds a channel's name, GUID, type string, temporary GUID, external id and a list of entity
 * strings.
 */
using System.Collections.Generic;

namespace WebServiceStubDll
{
    public class RegisterChannelResStubModel
    {
        public string name { get; set; }
        public string guid { get; set; }
        public string type { get; set; }
        public string tempGuid { get; set; }
        public string externalId { get; set; }
        public List<string> entities { get; set; }
    }
}
