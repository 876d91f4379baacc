/*
 * Describes one mapped item by UID and parent UID, with integer control level, device type and
 * type.
 */
using System;

namespace WebServiceStubDll
{
    public class UserGroupMappingUIDListStubModel
    {
        public int ControlLevel { get; set; }
        public int DeviceType { get; set; }
        public int Type { get; set; }
        public string UID { get; set; }
        public string ParentUID { get; set; }
    }
}
